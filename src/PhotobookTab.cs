using UnityEngine;

/// <summary>
/// A category tab of the photo book: "normal", "guest" or "shop".
/// </summary>
public class PhotobookTab : MonoBehaviour {
	public string category;

	void OnClick () {
		AudioController.Play("button_select");
		EventsManager.OnPhotobookSelection(category);
	}
}
