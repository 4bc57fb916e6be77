// Stand-in for Audio Toolkit's AudioController. A device: nothing sounds; it keeps the state (the
// music playing, the category volumes, the sounds and tracks played).
using System.Collections.Generic;

public static class AudioController {
	static Dictionary<string, float> volumes = new Dictionary<string, float>();
	static string music;
	public static List<string> playedSounds = new List<string>();

	public static void Play (string name) { playedSounds.Add(name); }
	public static void PlayMusic (string name) {
		music = name;
		playedSounds.Add(name);
	}
	public static void StopMusic () { music = null; }
	public static bool IsPlaying (string name) { return music == name; }
	public static float GetCategoryVolume (string category) { return volumes.ContainsKey(category) ? volumes[category] : 1f; }
	public static void SetCategoryVolume (string category, float volume) { volumes[category] = volume; }

	internal static void Reset () {
		volumes.Clear();
		music = null;
		playedSounds.Clear();
	}
}
