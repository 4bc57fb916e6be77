// Stand-in for Unity's Time, Input, Application, AsyncOperation, Resources and PlayerPrefs. Time
// comes only from the frames a host steps; Resources reads the prefab files in src/Resources;
// PlayerPrefs lives in a file named by the environment variable PLAYERPREFS_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains(key); }

		/// <summary>
		/// For hosts: the key goes down or up in the next frame.
		/// </summary>
		public static void PressKey (KeyCode key) { down.Add(key); }
		public static void ReleaseKey (KeyCode key) { up.Add(key); }
	}

	public class YieldInstruction {
		internal virtual bool keepWaiting { get { return false; } }
	}

	public class AsyncOperation : YieldInstruction {
		internal string level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		internal override bool keepWaiting { get { return !isDone; } }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		// These machines are offline.
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		// Recorded for hosts: nothing quits the host and no page opens.
		public static bool quitRequested { get; internal set; }
		public static string lastOpenedURL { get; internal set; }
		internal static string pendingLevel;
		internal static int levelsLoaded;

		/// <summary>
		/// The scene changes at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) { pendingLevel = name; }

		/// <summary>
		/// The progress climbs over a few frames, then the level loads.
		/// </summary>
		public static AsyncOperation LoadLevelAsync (string name) {
			AsyncOperation operation = new AsyncOperation();
			operation.level = name;
			PlayerLoop.loads.Add(operation);
			return operation;
		}

		public static void Quit () { quitRequested = true; }
		public static void OpenURL (string url) { lastOpenedURL = url; }
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// The prefab read from Resources/path.json beside the program, as a template outside the
		/// scene; null when there is none.
		/// </summary>
		public static Object Load (string path) {
			if (!prefabs.ContainsKey(path)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				prefabs[path] = File.Exists(file) ? Prefab.Read(File.ReadAllText(file)) : null;
			}
			return prefabs[path];
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string path;

		internal static void Open () {
			path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		static Dictionary<string, string> Values { get { if (values == null) Open(); return values; } }

		static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void Save () { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
		public static void SetString (string key, string value) { Values[key] = value; }
		public static void SetInt (string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat (string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString (string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }
		public static int GetInt (string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { return HasKey(key) ? float.Parse(Values[key], System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
	}
}
