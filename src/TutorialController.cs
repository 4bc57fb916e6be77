using UnityEngine;

/// <summary>
/// The first level (index 0) is a tutorial: it starts at once and ends when the first drink has been
/// brewed, which starts the shift.
/// </summary>
public class TutorialController : SingletonMonoBehaviour<TutorialController> {
	public bool drinkHasCreated;
	bool tutorialIsRunning;

	void Start () {
		if (LevelData.Instance.levelIndex == 0) {
			tutorialIsRunning = true;
			LevelController.Instance.gameIsPaused = false;
			EventsManager.OnTutorialStart();
		}
	}

	void Update () {
		if (tutorialIsRunning && drinkHasCreated) {
			tutorialIsRunning = false;
			EventsManager.OnTutorialEnd();
		}
	}
}
