using UnityEngine;

/// <summary>
/// The three profile slots of the main menu.
/// </summary>
public class ProfileController : SingletonMonoBehaviour<ProfileController> {
	public GameObject[] slotTexts;

	/// <summary>
	/// Shows each slot with whether it holds a save.
	/// </summary>
	public void InitializeProfiles () {
		for (int i = 0; i < slotTexts.Length; i++) {
			slotTexts[i].GetComponent<tk2dTextMesh>().text = "PROFILE " + (i + 1) + (GameData.Instance.HasSave(i) ? "" : " - NEW");
			slotTexts[i].GetComponent<tk2dTextMesh>().Commit();
		}
	}

	void OnProfile1 () {
		EventsManager.OnChooseProfile(0);
	}

	void OnProfile2 () {
		EventsManager.OnChooseProfile(1);
	}

	void OnProfile3 () {
		EventsManager.OnChooseProfile(2);
	}
}
