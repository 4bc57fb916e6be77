// Part of the engine stand-in, for hosts only (not Unity API): the player loop that steps frames,
// and the reset that clears everything for the next run.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerLoop {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Exceptions thrown by the game's messages and coroutines, printed as Unity logs them.
		/// </summary>
		public static List<Exception> errors = new List<Exception>();

		internal static void Fail (Exception e) {
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		/// <summary>
		/// One frame of the given unscaled seconds: Start, FixedUpdate, triggers, Update, coroutines,
		/// tweens, then the end-of-frame destroys and level loads.
		/// </summary>
		public static void Step (float seconds = 0.02f) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (!behaviour.started && behaviour.isActiveAndEnabled) {
					behaviour.started = true;
					if (behaviour.Call("Start") is System.Collections.IEnumerator routine) behaviour.StartCoroutine(routine);
				}
			}
			if (Time.timeScale > 0f) {
				Send("FixedUpdate");
				Triggers();
			}
			Send("Update");
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutine.owner.isActiveAndEnabled && !coroutine.done) coroutine.Advance();
				if (coroutine.done || coroutine.owner.destroyed) coroutines.Remove(coroutine);
			}
			iTween.Tick();
			foreach (AsyncOperation operation in loads.ToArray()) {
				operation.progress = Math.Min(1f, operation.progress + 0.3f);
				if (operation.progress >= 1f) {
					operation.isDone = true;
					loads.Remove(operation);
					Application.LoadLevel(operation.level);
				}
			}
			foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			if (Application.pendingLevel != null) LoadPendingLevel();
			Input.down.Clear();
			Input.up.Clear();
		}

		/// <summary>
		/// Steps frames of the given length until the seconds have passed.
		/// </summary>
		public static void Run (float seconds, float frame = 0.02f) {
			for (float t = 0f; t < seconds - 0.0001f; t += frame) Step(frame);
		}

		static void Send (string message) {
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.started && behaviour.isActiveAndEnabled) behaviour.Call(message);
			}
		}

		/// <summary>
		/// OnTriggerEnter and OnTriggerExit go to both objects when two live colliders, one a trigger,
		/// start or stop overlapping.
		/// </summary>
		static void Triggers () {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects) {
				foreach (Component component in go.components) {
					if (component is Collider collider && collider.isLive) colliders.Add(collider);
				}
			}
			touching.RemoveWhere(pair => !pair.Item1.isLive || !pair.Item2.isLive);
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					bool overlap = a.Holds(b.transform.position.x, b.transform.position.y, b.extent * 0.5f);
					if (overlap == touching.Contains((a, b))) continue;
					if (overlap) touching.Add((a, b)); else touching.Remove((a, b));
					string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
					SendTo(a.gameObject, message, b);
					SendTo(b.gameObject, message, a);
				}
			}
		}

		static void SendTo (GameObject go, string message, Collider other) {
			foreach (Component component in go.components.ToArray()) {
				if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled) behaviour.Call(message, other);
			}
		}

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (GameObject part in go.Tree()) {
					foreach (Component component in part.components.ToArray()) Remove(component);
					part.destroyed = true;
					objects.Remove(part);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else {
				Remove((Component) obj);
				((Component) obj).gameObject.components.Remove((Component) obj);
			}
		}

		static void Remove (Component component) {
			if (component is Behaviour behaviour) behaviour.Remove();
			component.destroyed = true;
			if (component is MonoBehaviour mono) behaviours.Remove(mono);
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad and tells the kept ones.
		/// </summary>
		static void LoadPendingLevel () {
			string level = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			}
			Application.loadedLevelName = level;
			Application.levelsLoaded++;
			Time.timeSinceLevelLoad = 0f;
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.isActiveAndEnabled) behaviour.Call("OnLevelWasLoaded", Application.levelsLoaded);
			}
		}

		/// <summary>
		/// Destroys everything and clears time, input, the application's state, the sounds and the
		/// tweens; PlayerPrefs is read again from its file.
		/// </summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) DestroyNow(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			loads.Clear();
			touching.Clear();
			errors.Clear();
			Time.timeScale = 1f;
			Time.timeSinceLevelLoad = 0f;
			Input.down.Clear();
			Input.up.Clear();
			Application.loadedLevelName = "";
			Application.pendingLevel = null;
			Application.quitRequested = false;
			Application.lastOpenedURL = null;
			Random.generator = new System.Random(1);
			PlayerPrefs.Open();
			iTween.Reset();
			AudioController.Reset();
		}
	}
}
