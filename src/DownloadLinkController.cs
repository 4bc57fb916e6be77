using UnityEngine;

/// <summary>
/// The gallery's download button; its name picks the partner game whose store page it opens.
/// </summary>
public class DownloadLinkController : MonoBehaviour {
	void OnClick () {
		Application.OpenURL("market://search?q=" + name);
	}
}
