using UnityEngine;

/// <summary>
/// The level being played, kept across levels.
/// </summary>
public class LevelData : SingletonMonoBehaviour<LevelData> {
	public int chapter;
	public int level;
	public int levelIndex;
	public bool isCompetition;
	public int numGameover;
	public bool goToLevelShop;

	// One heart segment of the 100 reputation points, by chapter: the frame shows 3, 3, 4, 4, 5, 5
	// and 5 segments. A third is rounded up, so three segments (or six halves) take all 100.
	public float[] singleBarLength = { 33.34f, 33.34f, 25f, 25f, 20f, 20f, 20f };

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
