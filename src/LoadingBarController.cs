using UnityEngine;

/// <summary>
/// A bar whose x scale fills from 0 to 1 over the given scaled seconds; it then removes itself.
/// </summary>
public class LoadingBarController : MonoBehaviour {
	float duration;
	float elapsed;
	bool isLoading;

	public void StartLoading (float seconds) {
		duration = seconds;
		elapsed = 0f;
		isLoading = true;
		transform.localScale = new Vector3(0f, 1f, 1f);
	}

	void Update () {
		if (isLoading) {
			elapsed += Time.deltaTime;
			transform.localScale = new Vector3(Mathf.Clamp01(elapsed / duration), 1f, 1f);
			if (elapsed >= duration) {
				isLoading = false;
				Destroy(gameObject);
			}
		}
	}
}
