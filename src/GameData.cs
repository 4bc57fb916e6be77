/*
 * Holds one profile's progress in memory and moves it to and from PlayerPrefs. Awake reads the
 * global chosenPlayerIndex key, then LoadGame and LoadVolume fill the fields from keys that Key
 * prefixes with that profile; hasRemovedAds and chosenPlayerIndex are the only unprefixed keys.
 * Flag arrays are stored as strings of '0' and '1', and the item grids are flattened to 140 flags
 * on the way. Changing PlayerIndex switches only later loads and saves, so LoadGame and LoadVolume
 * must run again after it.
 */
using UnityEngine;

/// <summary>
/// The player's progress, kept across levels and saved with PlayerPrefs for each of the profiles
/// (PlayerIndex). The last chosen profile is loaded at start.
/// </summary>
public class GameData : SingletonMonoBehaviour<GameData> {
	public string appVersion = "1.0";
	public int PlayerIndex;
	/// <summary>
	/// HasSave counts a profile as saved only once SaveProgress has stored this as false.
	/// </summary>
	public bool isPlayingFirstTime = true;
	public string charGender = "boy";
	public float musicVolume = 1f;
	public float soundVolume = 1f;

	public int money;
	public int diamond;
	public int star;
	public bool hasRemovedAds;

	// By chapter; purchasedItems and unlockedItems hold [category, tier] for each chapter.
	public bool[] unlockedChapters;
	public bool[] purchasedResto;
	public bool[][,] purchasedItems;
	public bool[][,] unlockedItems;

	public bool hasReceivedFBBonus;
	public bool hasReceivedTwitterBonus;
	public bool hasReceivedRateBonus;
	public bool hasReceivedDailyBonus;
	public int lastDayReceivedDailyBonus;

	public bool sisHasUnlocked;
	public bool johnHasUnlocked;
	public bool marioHasUnlocked;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		PlayerIndex = PlayerPrefs.GetInt("chosenPlayerIndex", 0);
		LoadGame();
		LoadVolume();
	}

	string Key (string name) {
		// With PlayerIndex 2, Key("money") is "P2_money".
		return "P" + PlayerIndex + "_" + name;
	}

	public bool HasSave (int index) {
		// A missing key reads as 1, so an untouched slot and a slot saved while isPlayingFirstTime
		// was true both report no save.
		return PlayerPrefs.GetInt("P" + index + "_isPlayingFirstTime", 1) == 0;
	}

	/// <summary>
	/// A new game: chapter 0 and its restaurant unlocked, tier 0 of every shop category unlocked in
	/// every chapter, nothing bought and no wealth. A purchase (hasRemovedAds) stays.
	/// </summary>
	public void InitData () {
		money = 0;
		diamond = 0;
		star = 0;
		// Fresh arrays replace the old ones, so references taken earlier keep the previous
		// profile's data.
		unlockedChapters = new bool[7];
		purchasedResto = new bool[7];
		unlockedChapters[0] = true;
		purchasedResto[0] = true;
		purchasedItems = new bool[7][,];
		unlockedItems = new bool[7][,];
		for (int chapter = 0; chapter < 7; chapter++) {
			purchasedItems[chapter] = new bool[5, 4];
			unlockedItems[chapter] = new bool[5, 4];
			for (int category = 0; category < 5; category++) {
				unlockedItems[chapter][category, 0] = true;
			}
		}
		hasReceivedFBBonus = false;
		hasReceivedTwitterBonus = false;
		hasReceivedRateBonus = false;
		hasReceivedDailyBonus = false;
		lastDayReceivedDailyBonus = 0;
		sisHasUnlocked = false;
		johnHasUnlocked = false;
		marioHasUnlocked = false;
	}

	/// <summary>
	/// Loads the current profile; a profile with no save gets new data and isPlayingFirstTime.
	/// </summary>
	public void LoadGame () {
		// InitData runs first, so a first-time profile returns with a new game; charGender is not
		// reset there, so such a profile keeps the gender held before.
		InitData();
		// Shared by every profile; an absent key reads as 0, which is false.
		hasRemovedAds = PlayerPrefs.GetInt("hasRemovedAds") == 1;
		isPlayingFirstTime = !HasSave(PlayerIndex);
		if (isPlayingFirstTime) {
			return;
		}
		charGender = PlayerPrefs.GetString(Key("charGender"));
		money = PlayerPrefs.GetInt(Key("money"));
		diamond = PlayerPrefs.GetInt(Key("diamond"));
		star = PlayerPrefs.GetInt(Key("star"));
		lastDayReceivedDailyBonus = PlayerPrefs.GetInt(Key("lastDayReceivedDailyBonus"));
		// The seven flags must be read in the order SaveProgress writes them, or every flag after
		// a change shifts.
		bool[] flags = ReadFlags("flags", 7);
		hasReceivedFBBonus = flags[0];
		hasReceivedTwitterBonus = flags[1];
		hasReceivedRateBonus = flags[2];
		hasReceivedDailyBonus = flags[3];
		sisHasUnlocked = flags[4];
		johnHasUnlocked = flags[5];
		marioHasUnlocked = flags[6];
		unlockedChapters = ReadFlags("unlockedChapters", 7);
		purchasedResto = ReadFlags("purchasedResto", 7);
		// 140 is 7 chapters by 5 categories by 4 tiers.
		bool[] purchased = ReadFlags("purchasedItems", 140);
		bool[] unlocked = ReadFlags("unlockedItems", 140);
		for (int i = 0; i < 140; i++) {
			// Index i splits into chapter i / 20, category i % 20 / 4 and tier i % 4; i = 47 gives
			// chapter 2, category 1, tier 3.
			purchasedItems[i / 20][i % 20 / 4, i % 4] = purchased[i];
			unlockedItems[i / 20][i % 20 / 4, i % 4] = unlocked[i];
		}
	}

	public void SaveProgress () {
		PlayerPrefs.SetInt("hasRemovedAds", hasRemovedAds ? 1 : 0);
		PlayerPrefs.SetInt(Key("isPlayingFirstTime"), isPlayingFirstTime ? 1 : 0);
		PlayerPrefs.SetString(Key("charGender"), charGender);
		PlayerPrefs.SetInt(Key("money"), money);
		PlayerPrefs.SetInt(Key("diamond"), diamond);
		PlayerPrefs.SetInt(Key("star"), star);
		PlayerPrefs.SetInt(Key("lastDayReceivedDailyBonus"), lastDayReceivedDailyBonus);
		WriteFlags("flags", new bool[] { hasReceivedFBBonus, hasReceivedTwitterBonus, hasReceivedRateBonus, hasReceivedDailyBonus,
			sisHasUnlocked, johnHasUnlocked, marioHasUnlocked });
		WriteFlags("unlockedChapters", unlockedChapters);
		WriteFlags("purchasedResto", purchasedResto);
		bool[] purchased = new bool[140];
		bool[] unlocked = new bool[140];
		for (int i = 0; i < 140; i++) {
			purchased[i] = purchasedItems[i / 20][i % 20 / 4, i % 4];
			unlocked[i] = unlockedItems[i / 20][i % 20 / 4, i % 4];
		}
		WriteFlags("purchasedItems", purchased);
		WriteFlags("unlockedItems", unlocked);
		PlayerPrefs.Save();
	}

	bool[] ReadFlags (string name, int count) {
		string text = PlayerPrefs.GetString(Key(name));
		bool[] flags = new bool[count];
		// A missing key reads as the empty string, so every flag stays false; a shorter string
		// leaves the rest false, and extra characters are ignored.
		for (int i = 0; i < count && i < text.Length; i++) {
			flags[i] = text[i] == '1';
		}
		return flags;
	}

	void WriteFlags (string name, bool[] flags) {
		char[] text = new char[flags.Length];
		for (int i = 0; i < flags.Length; i++) {
			text[i] = flags[i] ? '1' : '0';
		}
		PlayerPrefs.SetString(Key(name), new string(text));
	}

	public void LoadVolume () {
		// Volumes are per profile and default to 1 when unsaved.
		musicVolume = PlayerPrefs.GetFloat(Key("musicVolume"), 1f);
		soundVolume = PlayerPrefs.GetFloat(Key("soundVolume"), 1f);
	}

	public void SaveVolume () {
		PlayerPrefs.SetFloat(Key("musicVolume"), musicVolume);
		PlayerPrefs.SetFloat(Key("soundVolume"), soundVolume);
		PlayerPrefs.Save();
	}

	public void SaveChosenPlayerIndex () {
		// Awake reads this key, so the next start loads this profile.
		PlayerPrefs.SetInt("chosenPlayerIndex", PlayerIndex);
		PlayerPrefs.Save();
	}

	public void AddMoney (int amount) {
		// Amounts are added as given, negative ones included, and stay in memory until
		// SaveProgress.
		money += amount;
	}

	public void AddDiamond (int amount) {
		diamond += amount;
	}
}
