using UnityEngine;

/// <summary>
/// The newspaper that opens some levels; a tap starts the shift and removes it.
/// </summary>
public class NewspaperController : MonoBehaviour {
	void OnClick () {
		EventsManager.OnStartGame();
		Destroy(gameObject);
	}
}
