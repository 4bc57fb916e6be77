using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs coroutines that belong to no object, on scaled time, so that they all stop together. A
/// hidden object kept across levels ticks them.
/// </summary>
public static class CoroutineManager {
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	class Routine {
		public IEnumerator body;
		public float wait;
	}

	class Runner : MonoBehaviour {
		void Update () {
			foreach (Routine routine in routines.ToArray()) {
				routine.wait -= Time.deltaTime;
				if (routine.wait <= 0f && routines.Contains(routine)) {
					Advance(routine);
				}
			}
		}

		void OnDestroy () {
			routines.Clear();
		}
	}

	static List<Routine> routines = new List<Routine>();
	static Runner runner;

	/// <summary>
	/// Runs the routine at once up to its first yield.
	/// </summary>
	public static void StartCoroutine (IEnumerator body) {
		if (!runner) {
			GameObject runnerObject = new GameObject("CoroutineManager");
			Object.DontDestroyOnLoad(runnerObject);
			runner = runnerObject.AddComponent<Runner>();
		}
		Routine routine = new Routine();
		routine.body = body;
		routines.Add(routine);
		Advance(routine);
	}

	static void Advance (Routine routine) {
		if (!routine.body.MoveNext()) {
			routines.Remove(routine);
		} else {
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wait = wait != null ? wait.seconds : 0f;
		}
	}

	public static void DestroyAllCoroutines () {
		routines.Clear();
	}
}
