/*
 * Drives the RCGame scene through the shared engine helpers. BuildLevel fills LevelData, loads and
 * steps the scene, then adds the camera, a LevelController tagged GameController and a
 * TutorialController. BeginShift runs a competition level three seconds further so that play has
 * begun. ShiftTests follow a shift from loadout to its end, plus the reputation, game-over and
 * pause rules. StationTests build drink slots, ingredient racks and a tray in code and work them
 * with taps and drags. Time moves only through PlayerLoop.Step and Run, so every assertion is tied
 * to an amount of simulated time.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The RCGame scene: the level controller tagged GameController with the objects its fields name,
/// and the tutorial.
/// </summary>
public class GameTest : EngineTest {
	/// <summary>
	/// Set by every BuildLevel call, so a second build in one test replaces it with the new
	/// controller.
	/// </summary>
	protected LevelController level;

	protected void BuildLevel (int chapter, int levelIndex, bool isCompetition = false) {
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.levelIndex = levelIndex;
		LevelData.Instance.isCompetition = isCompetition;
		Application.LoadLevel("RCGame");
		PlayerLoop.Step();
		Scene.MainCamera();
		level = Scene.Wire(Scene.Part("LevelController").AddComponent<LevelController>());
		level.gameObject.tag = "GameController";
		level.summaryScreen = null;
		// Both screens start hidden, so the game-over and pause tests can assert that they appear.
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
		// An unpaused game is the only check that Begin was reached; every caller then assumes a
		// running shift.
		Assert.False(level.gameIsPaused);
	}

	/// <summary>
	/// Puts a customer at (x, 100) with a 100 by 100 box collider. At unit scale the box covers
	/// x−50 to x+50 and y 50 to 150, and the drag targets in StationTests are chosen against these
	/// bounds. Tag, order, seat and earning multiplier are set directly, with no spawning.
	/// </summary>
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
		// The first table of purchasedItems is edited in place before the build. Row 0 gets items
		// 0 and 2, so the test name's highest decoration of that slot is item 2.
		bool[,] items = GameData.Instance.purchasedItems[0];
		items[0, 0] = items[0, 2] = items[1, 1] = items[3, 1] = items[4, 3] = true;
		BuildLevel(0, 1);
		PlayerLoop.Step();
		// Chapter 0 is expected to start at 100 reputation with a 120-second shift; chapter 6
		// below starts at 50 with 180 seconds.
		Assert.Equal((100f, 120), (level.reputation, level.gameTimeInSecond));
		Assert.True(Shows(level.backgroundNight, "night_1") && Shows(level.table, "servingtable_1") && Shows(level.heart, "heart-top-3"));
		Assert.Equal(2225f, level.starBar.transform.position.x);
		Assert.Equal((0.3f, 4f, 0f, 2f, 1f, 4), (level.powerupProfit, level.powerupPatience, level.powerupReputation, level.powerupRespawn, level.powerupRecycle, level.trashcanLevel));
		Assert.Equal("lantern_3", GameObject.Find("powerup(Clone)").GetComponent<tk2dSpriteAnimator>().currentClip);

		// The second build replaces the first scene. No entries of purchasedItems[6] are set here,
		// and the lantern power-up object is expected to be absent.
		BuildLevel(6, 1);
		PlayerLoop.Step();
		Assert.Equal((50f, 180), (level.reputation, level.gameTimeInSecond));
		Assert.True(Shows(level.heart, "heart-top-5"));
		Assert.Null(GameObject.Find("powerup(Clone)"));
	}

	[Fact]
	public void J14_AShiftGoesLoadoutIntroBeginClosingEnd () {
		BuildLevel(0, 1);
		// Simulated time in this test: 1 s of loadout, 0.5 s to Intro, 2.6 s to Begin, then 115 s.
		// That is about 119 s, below chapter 0's 120-second shift, so Begin still holds before the
		// loop steps on to Closing.
		PlayerLoop.Run(1f);
		Assert.IsType<LevelController.Loadout>(level.CurrentState);
		bool spawned = false;
		// Attached before OnGoPress, so it sees only this shift's spawn start.
		EventsManager.onStartSpawnE += () => spawned = true;
		level.gameObject.SendMessage("OnGoPress");
		PlayerLoop.Run(0.5f);
		Assert.False(level.loadout);
		Assert.IsType<LevelController.Intro>(level.CurrentState);
		// Level 1 shows no newspaper, unlike chapter 1, level 7 in the tutorial test below.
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
		// With precision 1, lastOrderText must be within about 0.05 of local y 0 two seconds after
		// Closing begins.
		Assert.Equal(0f, level.lastOrderText.transform.localPosition.y, 1);
		level.restaurantIsEmpty = true;
		PlayerLoop.Run(0.5f);
		Assert.IsType<LevelController.End>(level.CurrentState);
		Assert.NotNull(GameObject.Find("SummaryScreen(Clone)"));
		// The shift ends on the summary with play frozen at timeScale 0 and one ad counted; the
		// next test sets hasRemovedAds and expects none.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, AdsManager.Instance.adsShown);
	}

	[Fact]
	public void TimeUpInAnEmptyRestaurantEndsAtOnce_WithoutAnAdWhenRemoved () {
		GameData.Instance.hasRemovedAds = true;
		BeginShift(3);
		// With the restaurant empty and no time left, End must come within 0.2 s without going
		// through closing, so isClosing stays false.
		level.restaurantIsEmpty = true;
		level.gameTimeInSecond = 0;
		PlayerLoop.Run(0.2f);
		Assert.IsType<LevelController.End>(level.CurrentState);
		Assert.False(level.isClosing);
		Assert.Equal(0, AdsManager.Instance.adsShown);
	}

	[Fact]
	public void J14_TutorialWaitsForItsEnd_NewspaperLevelWaitsForItsTapBeforeTheShiftBegins () {
		// Chapter 0, index 0 is the tutorial. No state is entered and the loadout counts as closed
		// until drinkHasCreated is set, after which Intro follows within 0.5 s.
		BuildLevel(0, 0);
		PlayerLoop.Run(1f);
		Assert.Null(level.CurrentState);
		Assert.True(level.loadoutIsClosed);
		TutorialController.Instance.drinkHasCreated = true;
		PlayerLoop.Run(0.5f);
		Assert.IsType<LevelController.Intro>(level.CurrentState);

		// Chapter 1, level 7 shows the monk newspaper. The shift stays unstarted until the
		// newspaper gets OnClick, and Begin follows within 3 s.
		BuildLevel(1, 7);
		level.gameObject.SendMessage("OnGoPress");
		PlayerLoop.Run(4f);
		GameObject newspaper = GameObject.Find("Newspaper(Clone)");
		Assert.True(Shows(newspaper, "monk-newspaper"));
		Assert.False(level.gameIsStarted);
		newspaper.SendMessage("OnClick");
		PlayerLoop.Run(3f);
		// Assert.False on a GameObject uses Unity's overloaded bool, which is false once the
		// object is destroyed.
		Assert.False(newspaper);
		Assert.IsType<LevelController.Begin>(level.CurrentState);
	}

	[Fact]
	public void J14_ReputationFollowsCustomersWithBoostAndDelayedBonus () {
		GameData.Instance.purchasedItems[2][2, 0] = true;
		BeginShift(2);
		// Customer rep 3 sets reputation to 62.5 at once, and 2.5 more arrives within 0.4 s,
		// giving 65.
		EventsManager.OnModifyCustomerRep(3);
		Assert.Equal(62.5f, level.reputation);
		PlayerLoop.Run(0.4f);
		Assert.Equal(65f, level.reputation);
		// With the boost on, rep 2 from 50 gives 62.5, and a following rep 9 leaves it at 62.5.
		level.repBoostEnabled = true;
		level.reputation = 50f;
		EventsManager.OnModifyCustomerRep(2);
		Assert.Equal(62.5f, level.reputation, 3);
		EventsManager.OnModifyCustomerRep(9);
		Assert.Equal(62.5f, level.reputation, 3);
		level.repBoostEnabled = false;
		// From 99 with the boost off, rep 1 plus its delayed part must end at exactly 100.
		level.reputation = 99f;
		EventsManager.OnModifyCustomerRep(1);
		PlayerLoop.Run(0.4f);
		Assert.Equal(100f, level.reputation);
		// Rep 0 followed by a half-health reduction from 100 is expected to leave 62.5.
		EventsManager.OnModifyCustomerRep(0);
		EventsManager.OnReduceHalfHealth();
		Assert.Equal(62.5f, level.reputation);
	}

	[Fact]
	public void J14_GameOverAtNoReputation_ThenReturnReportsAndClearsTheCount () {
		BeginShift(0);
		// From chapter 0's start, two rep-0 events and one half-health reduction leave the game
		// running. The second reduction brings the game-over screen, timeScale 0 and a count of 1.
		EventsManager.OnModifyCustomerRep(0);
		EventsManager.OnModifyCustomerRep(0);
		EventsManager.OnReduceHalfHealth();
		Assert.False(level.gameOverScreen.activeSelf);
		EventsManager.OnReduceHalfHealth();
		Assert.True(level.gameOverScreen.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, LevelData.Instance.numGameover);

		// OnReset reloads RCGame and restores timeScale 1 but keeps the count at 1. Only
		// OnReturnMenu, after a rebuilt level, reports the count through the analytics event,
		// clears it and loads RCWorldMap.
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
		// Each toggle is one press and one step. Game time must not move during the paused 5 s and
		// must drop during the 5 s after resuming.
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

public class StationTests : GameTest {
	/// <summary>
	/// A numbered drink slot with a 50 by 50 box at (x, −200); taps and drags aim at its centre.
	/// </summary>
	DrinkSlots Slot (int slotNumber, float x) {
		DrinkSlots slot = Scene.Wire(Scene.Part("DrinkSlot" + slotNumber, typeof(BoxCollider)).AddComponent<DrinkSlots>());
		slot.slotNumber = slotNumber;
		slot.transform.position = new Vector3(x, -200f, 0f);
		slot.GetComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
		return slot;
	}

	[Fact]
	public void J15_ATapBrewsADrinkInOneSecondThatServesTheCustomerWhoOrderedIt () {
		BeginShift(0);
		DrinkSlots cola = Slot(1, 100f);
		DrinkSlots locked = Slot(4, 200f);
		GameObject customer = Customer(300f, "Cola", 1);
		PlayerLoop.Step();
		// In chapter 0, slot 4 is expected to be locked, with its lid shown and collider off, and
		// slot 1 to show cola.
		Assert.True(locked.Lid.activeSelf);
		Assert.False(locked.collider.enabled);
		Assert.True(Shows(cola.productImage, "drink_cola"));

		// After 0.2 s the lid is on and the bar's x scale is at most 0.5. By 1.2 s one drink is
		// ready and the bar is gone, and drinkHasCreated stays false outside the tutorial.
		Tap(cola.transform.position);
		PlayerLoop.Run(0.2f);
		Assert.True(cola.Lid.activeSelf);
		Assert.InRange(GameObject.Find("LoadingBar(Clone)").transform.localScale.x, 0f, 0.5f);
		PlayerLoop.Run(1f);
		Assert.Equal(1, cola.ingredientQuantity);
		Assert.Null(GameObject.Find("LoadingBar(Clone)"));
		Assert.False(TutorialController.Instance.drinkHasCreated);

		// The point (280, 100) is inside the customer's box (x 250 to 350), so the customer turns
		// yellow and receives Cola, and the drop uses up the drink.
		Gesture.DraggingStart(new DragInfo(At(cola.transform.position), 0));
		Gesture.Dragging(new DragInfo(new Vector2(280f, 100f), 0));
		PlayerLoop.Run(0.1f);
		Assert.Equal(Color.yellow, customer.GetComponent<tk2dSprite>().color);
		Assert.Equal("Cola", customer.GetComponent<CustomerController>().drinkReceivedName);
		Gesture.DraggingEnd(new DragInfo(new Vector2(280f, 100f), 0));
		PlayerLoop.Run(0.2f);
		Assert.Equal(0, cola.ingredientQuantity);
		Assert.Null(GameObject.Find("Drinks(Clone)"));
	}

	[Fact]
	public void J15_TheQueueIsCapped_AWrongOrderOrNobodyKeepsTheDrink_TheNearerCustomerIsChosen () {
		BeginShift(1);
		DrinkSlots beer = Slot(3, 100f);
		GameObject far = Customer(360f, "Beer", 1);
		GameObject near = Customer(300f, "Cola", 2);
		PlayerLoop.Step();
		// Five taps and then 4 s make only three drinks, and a sixth tap changes nothing within
		// 1.5 s.
		for (int i = 0; i < 5; i++) Tap(beer.transform.position);
		PlayerLoop.Run(4f);
		Assert.Equal(3, beer.ingredientQuantity);
		Tap(beer.transform.position);
		PlayerLoop.Run(1.5f);
		Assert.Equal(3, beer.ingredientQuantity);

		// A drag that starts and ends on the slot reaches no customer; the drinks are counted
		// after the next drop.
		Gesture.DraggingStart(new DragInfo(At(beer.transform.position), 0));
		PlayerLoop.Step();
		Gesture.DraggingEnd(new DragInfo(At(beer.transform.position), 0));
		PlayerLoop.Run(0.2f);
		Gesture.DraggingStart(new DragInfo(At(beer.transform.position), 0));
		// The point (320, 100) is inside both boxes: the near customer's (250 to 350) and the far
		// one's (310 to 410). The nearer one, 20 away against 40, is highlighted and gets code 3.
		Gesture.Dragging(new DragInfo(new Vector2(320f, 100f), 0));
		PlayerLoop.Run(0.1f);
		Assert.Equal(Color.yellow, near.GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.white, far.GetComponent<tk2dSprite>().color);
		Assert.Equal(3, near.GetComponent<CustomerController>().drinkReceivedCode);
		// The near customer ordered Cola, so dropping beer there keeps all three drinks.
		Gesture.DraggingEnd(new DragInfo(new Vector2(320f, 100f), 0));
		PlayerLoop.Run(0.2f);
		Assert.Equal(3, beer.ingredientQuantity);

		Gesture.DraggingStart(new DragInfo(At(beer.transform.position), 0));
		Gesture.Dragging(new DragInfo(new Vector2(320f, 100f), 0));
		PlayerLoop.Step();
		// Removing seat 2 mid-drag moves the highlight to the far Beer customer, and that drop
		// uses one drink: 3 becomes 2.
		EventsManager.OnRemoveCustomer(2);
		PlayerLoop.Step();
		Assert.Equal(Color.yellow, far.GetComponent<tk2dSprite>().color);
		Gesture.DraggingEnd(new DragInfo(new Vector2(320f, 100f), 0));
		PlayerLoop.Run(0.2f);
		Assert.Equal(2, beer.ingredientQuantity);
	}

	[Fact]
	public void J15_InTheTutorialABrewEndsTheTutorial () {
		// In the tutorial a brew sets drinkHasCreated within 1.5 s, and the controller then leaves
		// its null state.
		BuildLevel(0, 0);
		DrinkSlots ocha = Slot(0, 100f);
		PlayerLoop.Step();
		Tap(ocha.transform.position);
		PlayerLoop.Run(1.5f);
		Assert.True(TutorialController.Instance.drinkHasCreated);
		Assert.NotNull(level.CurrentState);
	}

	/// <summary>
	/// An ingredient rack with a sprite and a 50 by 50 box at (x, −300).
	/// </summary>
	IngredientSlots Rack (int slotNumber, float x) {
		IngredientSlots rack = Scene.Wire(Scene.Part("Rack" + slotNumber, typeof(tk2dSprite), typeof(BoxCollider)).AddComponent<IngredientSlots>());
		rack.slotNumber = slotNumber;
		rack.transform.position = new Vector3(x, -300f, 0f);
		rack.GetComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
		return rack;
	}

	[Fact]
	public void J16_RacksHideOrOpenByChapter_APressMakesAPricedIngredientForTheBowl () {
		BuildLevel(0, 1);
		IngredientSlots noodles = Rack(0, 100f);
		IngredientSlots absent = Rack(4, 200f);
		IngredientSlots shoyu = Rack(6, 300f);
		shoyu.ingredientID = 7;
		IngredientSlots noSoup = Rack(7, 400f);
		PlayerLoop.Step();
		// In chapter 0, rack 4 is expected to be inactive, rack 7 to have its collider off, and
		// rack 0 to show rack_1_noodles10.
		Assert.False(absent.gameObject.activeSelf);
		Assert.False(noSoup.collider.enabled);
		Assert.True(Shows(noodles.gameObject, "rack_1_noodles10"));
		// The shift is unpaused by hand and the spawn start is raised directly. Within 0.6 s the
		// shoyu rack's lid is hidden with alpha 0.
		level.gameIsPaused = false;
		EventsManager.OnStartSpawn();
		PlayerLoop.Run(0.6f);
		Assert.False(shoyu.lid.activeSelf);
		Assert.Equal(0f, shoyu.lid.GetComponent<tk2dSprite>().color.a);

		// A press makes an Ingredients object carrying the name Noodles, price 5 and its rack;
		// releasing in place destroys it.
		Gesture.Mouse1Down(At(noodles.transform.position));
		PlayerLoop.Step();
		Ingredients made = Object.FindObjectOfType<Ingredients>();
		Assert.Equal(("Noodles", 5f, noodles.gameObject), (made.ingredientName, made.ingredientPrice, made.ingredientSlot));
		Gesture.Mouse1Up(At(noodles.transform.position));
		PlayerLoop.Step();
		Assert.False(made);

		// The event is checked straight after DraggingEnd with no step, so it must be raised
		// during that call. It fires only once bowlIsReady is true.
		bool served = false;
		EventsManager.onIngredientDragEndE += () => served = true;
		Gesture.Mouse1Down(At(noodles.transform.position));
		Gesture.DraggingStart(new DragInfo(At(noodles.transform.position), 0));
		Gesture.DraggingEnd(new DragInfo(new Vector2(0f, 0f), 0));
		Assert.False(served);
		PlayerLoop.Run(0.2f);
		level.bowlIsReady = true;
		Gesture.Mouse1Down(At(noodles.transform.position));
		Gesture.DraggingStart(new DragInfo(At(noodles.transform.position), 0));
		Gesture.DraggingEnd(new DragInfo(new Vector2(0f, 0f), 0));
		Assert.True(served);
		PlayerLoop.Run(0.2f);
		Assert.Null(Object.FindObjectOfType<Ingredients>());
	}

	[Fact]
	public void TheRackSpriteFollowsTheCount () {
		BuildLevel(3, 1);
		IngredientSlots noodles = Rack(0, 100f);
		IngredientSlots kobe = Rack(3, 200f);
		PlayerLoop.Step();
		// Each tuple sets a count and checks the sprite: kobe beef at 7 and at 2 shows that count,
		// noodles at 2 still shows rack_1_noodles10, and noodles at 0 shows the plain sprite.
		foreach ((IngredientSlots rack, int count, string sprite) in new[] { (kobe, 7, "rack_4_kobe_beef7"), (kobe, 2, "rack_4_kobe_beef2"), (noodles, 2, "rack_1_noodles10"), (noodles, 0, "rack_1_noodles") }) {
			rack.ingredientQuantity = count;
			rack.checkIngredientAmount();
			Assert.True(Shows(rack.gameObject, sprite));
		}
		kobe.ingredientQuantity = 0;
		kobe.checkIngredientAmount();
		Assert.False(kobe.gameObject.activeSelf);
	}

	[Fact]
	public void J17_TheTrayOrderAddsSelectedPricesAndDeliveryLoadsThemIntoTheirRacks () {
		BuildLevel(1, 1);
		ShopController tray = Scene.Wire(Scene.Part("Tray").AddComponent<ShopController>());
		// Index 0 of racks stays null. Items 0 to 2 are numbered 1 to 3 and sit above racks 1 to
		// 3.
		tray.racks = new IngredientSlots[4];
		ShopItemController[] items = new ShopItemController[3];
		for (int i = 0; i < 3; i++) {
			tray.racks[i + 1] = Rack(i + 1, 100f * (i + 1));
			items[i] = Scene.Wire(Scene.Part("TrayItem" + i, typeof(BoxCollider)).AddComponent<ShopItemController>());
			items[i].shopItemNumber = i + 1;
			items[i].shopController = tray.gameObject;
			items[i].transform.position = new Vector3(100f * (i + 1), 300f, 0f);
			items[i].GetComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
		}
		PlayerLoop.Step();
		Assert.Equal("¥40", Text(items[0].priceText));
		// A tap while the level is still paused selects nothing, so the total stays 0.
		Tap(items[0].transform.position);
		Assert.Equal(0, tray.totalOrder);
		level.gameIsPaused = false;
		// Prices traced from the totals: item 1 is ¥40, all three cost ¥150, and deselecting item
		// 3 leaves ¥120. So item 3 costs 30 and item 2 costs 80.
		foreach (ShopItemController item in items) Tap(item.transform.position);
		Assert.Equal("¥150", Text(tray.totalText));
		Tap(items[2].transform.position);
		Assert.Equal("¥120", Text(tray.totalText));
		Assert.False(items[2].itemHighlight.activeSelf);
		// Before delivery, rack 1 is emptied and hidden, rack 2 holds 6 and rack 3 holds 4.
		tray.racks[1].ingredientQuantity = 0;
		tray.racks[1].checkIngredientAmount();
		tray.racks[2].ingredientQuantity = 6;
		tray.racks[3].ingredientQuantity = 4;

		// Delivery puts a loading bar under the first item and clears the selection and the total
		// at once. The goods land between 4.8 and 5.1 s: racks 1 and 2 reach 10, rack 1 reappears
		// as rack_2_egg10, and deselected rack 3 keeps 4.
		tray.gameObject.SendMessage("OnDeliveryPress");
		PlayerLoop.Step();
		Assert.Equal(items[0].transform, GameObject.Find("LoadingBar(Clone)").transform.parent);
		Assert.False(items[0].isSelected || items[0].itemHighlight.activeSelf);
		Assert.Equal(0, tray.totalOrder);
		PlayerLoop.Run(4.8f);
		Assert.Equal((0, 6), (tray.racks[1].ingredientQuantity, tray.racks[2].ingredientQuantity));
		Assert.False(tray.racks[1].gameObject.activeSelf);
		PlayerLoop.Run(0.3f);
		Assert.Null(GameObject.Find("LoadingBar(Clone)"));
		Assert.Equal((10, 10, 4), (tray.racks[1].ingredientQuantity, tray.racks[2].ingredientQuantity, tray.racks[3].ingredientQuantity));
		Assert.True(tray.racks[1].gameObject.activeSelf && Shows(tray.racks[1].gameObject, "rack_2_egg10"));
	}
}
