using UnityEngine;
using Xunit;

/// <summary>
/// The RCGame scene: the level controller tagged GameController with the objects its fields name,
/// and the tutorial.
/// </summary>
public class GameTest : EngineTest {
	protected LevelController level;

	protected void BuildLevel (int chapter, int levelIndex, bool isCompetition = false) {
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.levelIndex = levelIndex;
		LevelData.Instance.isCompetition = isCompetition;
		Application.LoadLevel("RCGame");
		PlayerLoop.Step();
		Scene.MainCamera();
		level = Scene.Wire(Scene.Part("LevelController").AddComponent<LevelController>());
		level.tag = "GameController";
		level.summaryScreen = null;
		level.pauseScreen.SetActive(false);
		level.gameOverScreen.SetActive(false);
		Scene.Part("Tutorial").AddComponent<TutorialController>();
	}

	/// <summary>
	/// A competition level runs through the ready countdown into Begin.
	/// </summary>
	protected void BeginShift (int chapter) {
		BuildLevel(chapter, 1, true);
		PlayerLoop.Run(3f);
		Assert.False(level.gameIsPaused);
	}

	protected static GameObject Customer (float x, string order, int seat) {
		GameObject customer = Scene.Part("Customer" + seat, typeof(tk2dSprite), typeof(BoxCollider));
		customer.tag = "Customer";
		customer.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		customer.transform.position = new Vector3(x, 100f, 0f);
		CustomerController controller = customer.AddComponent<CustomerController>();
		controller.drinkOrderName = order;
		controller.seatNumber = seat;
		controller.earningMultiplier = 1f;
		return customer;
	}
}

public class ShiftTests : GameTest {
	[Fact]
	public void J14_ChapterSetupAndTheHighestDecorationOfEachSlot () {
		bool[,] items = GameData.Instance.purchasedItems[0];
		items[0, 0] = items[0, 2] = items[1, 1] = items[3, 1] = items[4, 3] = true;
		BuildLevel(0, 1);
		PlayerLoop.Step();
		Assert.Equal((100f, 120), (level.reputation, level.gameTimeInSecond));
		Assert.True(Shows(level.backgroundNight, "night_1") && Shows(level.table, "servingtable_1") && Shows(level.heart, "heart-top-3"));
		Assert.Equal(2225f, level.starBar.transform.position.x);
		Assert.Equal((0.3f, 4f, 0f, 2f, 1f, 4), (level.powerupProfit, level.powerupPatience, level.powerupReputation, level.powerupRespawn, level.powerupRecycle, level.trashcanLevel));
		Assert.Equal("lantern_3", GameObject.Find("powerup(Clone)").GetComponent<tk2dSpriteAnimator>().currentClip);

		BuildLevel(6, 1);
		PlayerLoop.Step();
		Assert.Equal((50f, 180), (level.reputation, level.gameTimeInSecond));
		Assert.True(Shows(level.heart, "heart-top-5"));
		Assert.Null(GameObject.Find("powerup(Clone)"));
	}

	[Fact]
	public void J14_AShiftGoesLoadoutIntroBeginClosingEnd () {
		BuildLevel(0, 1);
		PlayerLoop.Run(1f);
		Assert.IsType<LevelController.Loadout>(level.CurrentState);
		bool spawned = false;
		EventsManager.onStartSpawnE += () => spawned = true;
		level.gameObject.SendMessage("OnGoPress");
		PlayerLoop.Run(0.5f);
		Assert.False(level.loadout);
		Assert.IsType<LevelController.Intro>(level.CurrentState);
		Assert.Null(GameObject.Find("Newspaper(Clone)"));
		PlayerLoop.Run(2.6f);
		Assert.True(Shows(level.readyText, "start"));
		Assert.False(level.readyText.activeSelf);
		Assert.IsType<LevelController.Begin>(level.CurrentState);
		Assert.True(spawned);

		PlayerLoop.Run(115f, 0.1f);
		Assert.IsType<LevelController.Begin>(level.CurrentState);
		while (!(level.CurrentState is LevelController.Closing)) PlayerLoop.Step();
		PlayerLoop.Run(2f);
		Assert.Equal(0f, level.lastOrderText.transform.localPosition.y, 1);
		level.restaurantIsEmpty = true;
		PlayerLoop.Run(0.5f);
		Assert.IsType<LevelController.End>(level.CurrentState);
		Assert.NotNull(GameObject.Find("SummaryScreen(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, AdsManager.Instance.adsShown);
	}

	[Fact]
	public void J14_TutorialWaitsForItsEnd_NewspaperForItsTap_CompetitionSkipsTheLoadout () {
		BuildLevel(0, 0);
		PlayerLoop.Run(1f);
		Assert.Null(level.CurrentState);
		Assert.True(level.loadoutIsClosed);
		TutorialController.Instance.drinkHasCreated = true;
		PlayerLoop.Run(0.5f);
		Assert.IsType<LevelController.Intro>(level.CurrentState);

		BuildLevel(1, 7);
		level.gameObject.SendMessage("OnGoPress");
		PlayerLoop.Run(4f);
		GameObject newspaper = GameObject.Find("Newspaper(Clone)");
		Assert.True(Shows(newspaper, "monk-newspaper"));
		Assert.False(level.gameIsStarted);
		newspaper.SendMessage("OnClick");
		PlayerLoop.Run(3f);
		Assert.False(newspaper);
		Assert.IsType<LevelController.Begin>(level.CurrentState);

		BuildLevel(2, 21, true);
		PlayerLoop.Run(0.5f);
		Assert.IsType<LevelController.Intro>(level.CurrentState);
	}

	[Fact]
	public void J14_ReputationFollowsCustomersWithBoostAndDelayedBonus () {
		GameData.Instance.purchasedItems[2][2, 0] = true;
		BeginShift(2);
		EventsManager.OnModifyCustomerRep(3);
		Assert.Equal(62.5f, level.reputation);
		PlayerLoop.Run(0.4f);
		Assert.Equal(65f, level.reputation);
		level.repBoostEnabled = true;
		level.reputation = 50f;
		EventsManager.OnModifyCustomerRep(2);
		Assert.Equal(62.5f, level.reputation, 3);
		EventsManager.OnModifyCustomerRep(9);
		level.repBoostEnabled = false;
		level.reputation = 99f;
		EventsManager.OnModifyCustomerRep(1);
		Assert.Equal(100f, level.reputation);
		EventsManager.OnModifyCustomerRep(0);
		EventsManager.OnReduceHalfHealth();
		Assert.Equal(62.5f, level.reputation);
	}

	[Fact]
	public void J14_GameOverAtNoReputation_ThenReturnReportsAndClearsTheCount () {
		BeginShift(1);
		EventsManager.OnModifyCustomerRep(0);
		EventsManager.OnReduceHalfHealth();
		Assert.False(level.gameOverScreen.activeSelf);
		EventsManager.OnReduceHalfHealth();
		Assert.True(level.gameOverScreen.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, LevelData.Instance.numGameover);

		level.gameObject.SendMessage("OnReset");
		PlayerLoop.Step();
		Assert.Equal("RCGame", Application.loadedLevelName);
		Assert.Equal((1f, 1), (Time.timeScale, LevelData.Instance.numGameover));
		BuildLevel(1, 1);
		int reported = -1;
		EventsManager.onAnalyticsCheckGameoverE += (chapter, number, count) => reported = count;
		level.gameObject.SendMessage("OnReturnMenu");
		PlayerLoop.Step();
		Assert.Equal((1, 0, "RCWorldMap"), (reported, LevelData.Instance.numGameover, Application.loadedLevelName));
	}

	[Fact]
	public void J14_EscapePausesAndResumes () {
		BeginShift(0);
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Step();
		Assert.True(level.gameIsPaused && level.pauseScreen.activeSelf);
		int left = level.gameTimeInSecond;
		PlayerLoop.Run(5f);
		Assert.Equal(left, level.gameTimeInSecond);
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Step();
		Assert.False(level.gameIsPaused || level.pauseScreen.activeSelf);
		PlayerLoop.Run(5f);
		Assert.True(level.gameTimeInSecond < left);
	}
}
