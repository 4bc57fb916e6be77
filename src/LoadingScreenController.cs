/*
 * The loading screen picks a random hint, loads the "RCGame" scene asynchronously, and scales the
 * loading bar's x axis to the load progress on each physics step.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenController : MonoBehaviour {
	public GameObject LoadingBar;
	public GameObject HintText;
	private float progress;
	private AsyncOperation async;

	private IEnumerator Start () {
		EventsManager.OnAnalyticsCheckCurrentScene();
		// The upper bound is exclusive for integers, so this picks a value from 1 to 20, giving
		// keys "hint1" to "hint20".
		int hintNumber = Random.Range (1, 21);
		HintText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("hint" + hintNumber).Replace("\\n", "\n");
		HintText.GetComponent<tk2dTextMesh>().Commit();
		Application.backgroundLoadingPriority = ThreadPriority.High;
		async = Application.LoadLevelAsync("RCGame");
		yield return async;
	}

	/// <summary>
	/// The async operation is assigned in Start before its first yield, so it already exists here.
	/// A progress of 0.5 gives a bar at half its full width.
	/// </summary>
	void FixedUpdate(){
		progress = async.progress;
		Vector3 progressBar = new Vector3 (progress, 1, 1);
		LoadingBar.transform.localScale = progressBar;
		}
}
