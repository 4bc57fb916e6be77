/*
 * Drives the premium shop, world map, level shop and photo book gallery in the engine and checks
 * the resulting GameData, LevelData, popups and played sounds. Each screen comes from a prefab or
 * from parts wired in code, and is driven through SendMessage calls, taps and back presses. The
 * helpers Shop, Cities, Build and PhotoBook create a screen and step the player loop once before a
 * test acts. The action helpers also step after each message, so an assertion sees the effect of
 * that one action. Purchases and unlocks are read back after Restart() where a test checks that
 * they were saved.
 */
using UnityEngine;
using Xunit;

public class PremiumShopTests : EngineTest {
	/// <summary>
	/// Creates the camera first, instantiates the Premium_Shop prefab, steps once, then returns its
	/// controller.
	/// </summary>
	static PremiumShopController Shop () {
		Scene.MainCamera();
		GameObject shop = (GameObject) Object.Instantiate(Resources.Load("Shop/Premium_Shop"));
		PlayerLoop.Step();
		return shop.GetComponent<PremiumShopController>();
	}

	/// <summary>
	/// Steps after each message so the handler's effect is visible to the next assertion.
	/// </summary>
	static void Send (PremiumShopController shop, string message) {
		shop.gameObject.SendMessage(message);
		PlayerLoop.Step();
	}

	[Fact]
	public void J11_BuyingAsksFirstAndUnpaidBillingFailsAndGrantsNothing () {
		PremiumShopController shop = Shop();
		Send(shop, "OnBuyCoins1");
		Assert.Equal("Do you want to buy\n10 diamonds?", Text(Popup().messageText));
		// While the confirm popup is open, the back button is hidden and a rate press opens no
		// URL, so the popup blocks the rest of the shop.
		Assert.False(shop.backButton.activeSelf);
		Send(shop, "OnRatePress");
		Assert.Null(Application.lastOpenedURL);
		Press("OK");
		// Without paid billing, confirming leads to a failure message and the diamond count stays
		// at 0.
		Assert.Equal("The purchase could not be made.", Text(Popup().messageText));
		Assert.Equal(0, GameData.Instance.diamond);
		Press("OK");
		Assert.Null(Popup());
		// Closing the failure popup restores the back button and leaves the processing page
		// hidden.
		Assert.True(shop.backButton.activeSelf);
		Assert.False(shop.processingPage.activeSelf);

		Send(shop, "OnRemoveAds");
		Press("OK");
		Assert.False(GameData.Instance.hasRemovedAds);
		Press("OK");
		Send(shop, "OnRestorePurchase");
		Assert.Equal("Your purchases could not be restored.", Text(Popup().messageText));
	}

	[Fact]
	public void J11_APaidPurchaseGrantsAndSaves () {
		GameData.Instance.isPlayingFirstTime = false;
		PremiumShopController shop = Shop();
		// The purchases are simulated by index; together, indices 3, 4 and 5 must yield 50
		// diamonds, ads removed, and chapter 6 unlocked and bought.
		InAppManager.Instance.CompletePurchaseForTest(3);
		Assert.Equal("Thank you! Your purchase is done.", Text(Popup().messageText));
		Press("OK");
		InAppManager.Instance.CompletePurchaseForTest(4);
		Assert.True(shop.purchasedOverlay.activeSelf);
		InAppManager.Instance.CompletePurchaseForTest(5);
		// The grants are checked only after Restart(), so they must have been saved, not just
		// changed in memory.
		Restart();
		Assert.Equal(50, GameData.Instance.diamond);
		Assert.True(GameData.Instance.hasRemovedAds);
		Assert.True(GameData.Instance.unlockedChapters[6] && GameData.Instance.purchasedResto[6]);
	}

	[Fact]
	public void J11_SocialBonusesGiveOneDiamondOnceAndOpenTheirPage () {
		PremiumShopController shop = Shop();
		// Each social button gives one diamond with a popup on its first press. OpenURL(null)
		// clears the last URL, so the second press can show that it still opens the page, now
		// without a popup. Three buttons give 3 diamonds in all.
		foreach (string press in new[] { "OnFacebookPress", "OnTwitterPress", "OnRatePress" }) {
			Send(shop, press);
			Assert.Equal("You receive 1 bonus diamond!", Text(Popup().messageText));
			Assert.NotNull(Application.lastOpenedURL);
			Press("Close");
			Application.OpenURL(null);
			Send(shop, press);
			Assert.Null(Popup());
			Assert.NotNull(Application.lastOpenedURL);
		}
		Assert.Equal(3, GameData.Instance.diamond);
	}

	[Fact]
	public void J11_TheDailyBonusIsGivenOnceADay () {
		PremiumShopController shop = Shop();
		Send(shop, "OnDailyBonusPress");
		Press("Close");
		Send(shop, "OnDailyBonusPress");
		// A second press on the same day gives a refusal popup and no diamond, so the count stays
		// at 1.
		Assert.Equal("Today's bonus is taken. Come back tomorrow!", Text(Popup().messageText));
		Press("Close");
		Assert.Equal(1, GameData.Instance.diamond);
		// Setting the stored day to today's DayOfYear + 1 makes it differ from today, so the next
		// press pays again and takes 1 diamond to 2.
		GameData.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear + 1;
		Send(shop, "OnDailyBonusPress");
		Assert.Equal(2, GameData.Instance.diamond);
	}

	[Fact]
	public void J11_ConvertingTurnsADiamondIntoCoins_BackClosesTheShop () {
		PremiumShopController shop = Shop();
		GameData.Instance.diamond = 1;
		Send(shop, "OnConvertDiamond");
		Assert.True(shop.converterWindow.activeSelf);
		Assert.Equal("Convert 1 diamond\ninto ¥10000?", Text(shop.convertText));
		// The first Yes spends the only diamond for ¥10000; the second, with 0 diamonds left,
		// changes nothing and plays wrong_sound.
		Send(shop, "OnYesConvert");
		Send(shop, "OnYesConvert");
		Assert.Equal((0, 10000), (GameData.Instance.diamond, GameData.Instance.money));
		Assert.Equal("wrong_sound", AudioController.playedSounds[AudioController.playedSounds.Count - 1]);
		Send(shop, "OnNoConvert");
		Assert.False(shop.converterWindow.activeSelf);

		bool closed = false;
		EventsManager.onPremiumShopCloseE += () => closed = true;
		// OnBuyCoins2 opens a popup. The first physical back press closes only that popup. The
		// second closes the shop and raises onPremiumShopCloseE, and the destroyed shop then tests
		// false under Unity's object bool check.
		Send(shop, "OnBuyCoins2");
		EventsManager.OnPhysicalBackPress();
		PlayerLoop.Step();
		Assert.Null(Popup());
		Assert.True(shop);
		EventsManager.OnPhysicalBackPress();
		PlayerLoop.Step();
		Assert.True(closed);
		Assert.False(shop);
	}
}

public class MapTests : EngineTest {
	/// <summary>
	/// Places five cities, with levelNum 0 to 4, at x = 100, 200, ... 500 and y = 100. Each has a
	/// 50 by 50 collider, so the colliders never overlap and a tap at a city's position hits only
	/// that city.
	/// </summary>
	static MapCityController[] Cities () {
		Scene.MainCamera();
		MapCityController[] cities = new MapCityController[5];
		for (int i = 0; i < 5; i++) {
			cities[i] = Scene.Wire(Scene.Part("City" + i, typeof(tk2dSprite), typeof(BoxCollider)).AddComponent<MapCityController>());
			cities[i].levelNum = i;
			cities[i].transform.position = new Vector3(100f * (i + 1), 100f, 0f);
			cities[i].GetComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
		}
		PlayerLoop.Step();
		return cities;
	}

	[Fact]
	public void J12_LockedCitiesAreBlackWithTheirArrowByStars () {
		// With 20 stars the assertions expect city 0 open, city 1 locked and black but marked with
		// an arrow, and city 2 locked with no arrow.
		GameData.Instance.star = 20;
		MapCityController[] cities = Cities();
		Assert.True(cities[0].titleText.activeSelf);
		Assert.False(cities[0].arrow.activeSelf);
		Assert.False(cities[1].titleText.activeSelf);
		Assert.Equal(Color.black, cities[1].house.GetComponent<tk2dSprite>().color);
		Assert.True(cities[1].arrow.activeSelf);
		Assert.False(cities[2].arrow.activeSelf);

		// Raising the unlock event updates city 1 at once, without a step: title shown, arrow
		// hidden, colour white. City 2 stays locked.
		EventsManager.OnUnlockChapter(1);
		Assert.True(cities[1].titleText.activeSelf);
		Assert.False(cities[1].arrow.activeSelf);
		Assert.Equal(Color.white, cities[1].house.GetComponent<tk2dSprite>().color);
		Assert.False(cities[2].titleText.activeSelf);
	}

	[Fact]
	public void J12_ATapOpensOneDialogAtATime () {
		MapCityController[] cities = Cities();
		Tap(cities[0].transform.position);
		Assert.NotNull(GameObject.Find("LevelDialog(Clone)"));
		// A second tap while the level dialog is open opens no ChapterSelect and leaves the
		// chapter at 0.
		Tap(cities[1].transform.position);
		Assert.Null(GameObject.Find("ChapterSelect(Clone)"));
		Assert.Equal(0, LevelData.Instance.chapter);

		EventsManager.OnLevelDialogClose();
		// A press on city 1 released over city 2 opens nothing, and a second release with no new
		// press also opens nothing. Only a full tap on city 1 opens ChapterSelect and sets chapter
		// 1.
		Gesture.Mouse1Down(At(cities[1].transform.position));
		Gesture.Mouse1Up(At(cities[2].transform.position));
		Assert.Null(GameObject.Find("ChapterSelect(Clone)"));
		Gesture.Mouse1Up(At(cities[1].transform.position));
		Assert.Null(GameObject.Find("ChapterSelect(Clone)"));
		Tap(cities[1].transform.position);
		Assert.NotNull(GameObject.Find("ChapterSelect(Clone)"));
		Assert.Equal(1, LevelData.Instance.chapter);
	}

	[Fact]
	public void J12_ReturningToTheShopReopensTheLevelDialog () {
		LevelData.Instance.goToLevelShop = true;
		Cities();
		Assert.NotNull(GameObject.Find("LevelDialog(Clone)"));
	}
}

public class LevelShopTests : EngineTest {
	LevelShopController shop;
	ShopItemButton[] items = new ShopItemButton[4];
	NormalShopButton shopButton;

	/// <summary>
	/// Sets the chapter before the shop is wired. Creates tiers with itemId 0 to 3 and a shop
	/// button at (500, 500) that shares the shop's levelPanel, then steps once.
	/// </summary>
	void Build (int chapter) {
		GameData.Instance.isPlayingFirstTime = false;
		LevelData.Instance.chapter = chapter;
		Scene.MainCamera();
		shop = Scene.Wire(Scene.Part("LevelShop").AddComponent<LevelShopController>());
		for (int tier = 0; tier < 4; tier++) {
			items[tier] = Scene.Wire(Scene.Part("Item" + tier).AddComponent<ShopItemButton>());
			items[tier].itemId = tier;
		}
		shopButton = Scene.Wire(Scene.Part("ShopButton", typeof(BoxCollider)).AddComponent<NormalShopButton>());
		shopButton.levelPanel = shop.levelPanel;
		shopButton.transform.position = new Vector3(500f, 500f, 0f);
		PlayerLoop.Step();
	}

	void Select (int tier) {
		items[tier].gameObject.SendMessage("OnClick");
		PlayerLoop.Step();
	}

	void Buy () {
		shop.gameObject.SendMessage("OnPurchaseButtonPress");
		PlayerLoop.Step();
	}

	[Fact]
	public void J13_TheFirstItemIsDescribedAndBuyingWithCoinsUnlocksTheNextTier () {
		GameData.Instance.money = 1000;
		Build(0);
		// Tier 0 is described on start. Buying it for ¥200 takes 1000 to 800 and unlocks tier 1,
		// which stays black because it is not bought, while tier 0 turns white.
		Assert.Equal(("Lantern", "Customers pay more.", "¥200"), (Text(shop.itemName), Text(shop.itemDesc), Text(shop.itemPrice)));
		Assert.True(items[1].isLocked);
		Buy();
		Assert.Equal(800, GameData.Instance.money);
		Assert.False(items[1].isLocked);
		Assert.Equal(Color.white, items[0].icon.GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.black, items[1].icon.GetComponent<tk2dSprite>().color);
		// Buying an already bought tier costs nothing and plays wrong_sound.
		Buy();
		Assert.Equal(800, GameData.Instance.money);
		Assert.Equal("wrong_sound", AudioController.playedSounds[AudioController.playedSounds.Count - 1]);

		Select(1);
		Assert.Equal("¥500", Text(shop.itemPrice));
		// Tier 1 at ¥500 leaves 300, and the tier 2 purchase then does not go through, so money
		// stays at 300. After Restart(), tier 1 is bought and tier 2 is only unlocked.
		Buy();
		Select(2);
		Buy();
		Assert.Equal(300, GameData.Instance.money);
		Assert.False(GameData.Instance.purchasedItems[0][0, 2]);
		Restart();
		Assert.True(GameData.Instance.purchasedItems[0][0, 1]);
		Assert.True(GameData.Instance.unlockedItems[0][0, 2]);
	}

	[Fact]
	public void TheTopTierCostsDiamonds_ALockedItemCannotBeSelected () {
		GameData.Instance.diamond = 15;
		GameData.Instance.money = 100000;
		Build(1);
		// While tier 3 is locked, selecting it keeps tier 0 selected and the diamond icon hidden.
		// Once it is unlocked it costs 15 diamonds, which spends all 15 and leaves the coins
		// untouched.
		Select(3);
		Assert.True(items[0].isSelected);
		Assert.False(shop.diamondIcon.activeSelf);
		GameData.Instance.unlockedItems[1][0, 3] = true;
		Select(3);
		Assert.False(items[0].isSelected);
		Assert.True(shop.diamondIcon.activeSelf);
		Assert.Equal("15", Text(shop.itemPrice));
		Buy();
		Assert.Equal((0, 100000), (GameData.Instance.diamond, GameData.Instance.money));
		Assert.True(GameData.Instance.purchasedItems[1][0, 3]);
	}

	[Fact]
	public void J13_ThePanelSlidesInAndBack_GetDiamondsBlocksTheShopUntilClosed () {
		Build(1);
		Assert.True(Shows(shop.selectedHouse, "building_kitakata"));
		// A tap on the shop button slides the level panel to x = -1585 within 0.5 seconds and
		// turns on the button's glow.
		Tap(shopButton.transform.position);
		PlayerLoop.Run(0.5f);
		Assert.Equal(-1585f, shop.levelPanel.transform.position.x);
		Assert.True(shopButton.glow.activeSelf);

		shop.gameObject.SendMessage("OnGetDiamond");
		PlayerLoop.Step();
		Assert.NotNull(GameObject.Find("Premium_Shop(Clone)"));
		// While the premium shop is open, the shop camera is off and back and buy presses have no
		// effect: the panel stays at -1585 and tier 0 is not bought.
		Assert.False(shop.shopCamera.activeSelf);
		shop.gameObject.SendMessage("OnBackButtonPressed");
		Buy();
		PlayerLoop.Run(0.5f);
		Assert.Equal(-1585f, shop.levelPanel.transform.position.x);
		Assert.False(GameData.Instance.purchasedItems[1][0, 0]);

		// The close event turns the camera back on, after which back slides the panel out to x =
		// -225.
		EventsManager.OnPremiumShopClose();
		Assert.True(shop.shopCamera.activeSelf);
		shop.gameObject.SendMessage("OnBackButtonPressed");
		PlayerLoop.Run(0.5f);
		Assert.Equal(-225f, shop.levelPanel.transform.position.x);
	}

	[Fact]
	public void J13_ReturningWithGoToLevelShopSlidesThePanelInOnce () {
		LevelData.Instance.goToLevelShop = true;
		Build(0);
		// With goToLevelShop set, 1.1 seconds is enough for the panel to slide in. The flag is
		// then cleared, so this happens only once.
		PlayerLoop.Run(1.1f);
		Assert.Equal(-1585f, shop.levelPanel.transform.position.x);
		Assert.False(LevelData.Instance.goToLevelShop);
	}
}

public class GalleryTests : EngineTest {
	static GameObject PhotoBook () {
		Scene.MainCamera();
		GameObject book = (GameObject) Object.Instantiate(Resources.Load("MainMenu/PhotoBook"));
		PlayerLoop.Step();
		return book;
	}

	static GameObject Entry (string name) {
		return GameObject.Find(name);
	}

	[Fact]
	public void J21_LockedEntriesShowLockedOrTheDownloadOffer_UnlockedOnesTheirStory () {
		// With chapter 1 unlocked, yakuza still shows its thumbnail and reads Locked with no
		// NameText, while tourist shows its name and story.
		GameData.Instance.unlockedChapters[1] = true;
		GameObject book = PhotoBook();
		GameObject description = GameObject.Find("DescriptionText");
		GameObject download = Entry("john").GetComponent<GalleryButtonController>().downloadButton;
		Assert.True(Shows(Entry("yakuza"), "thumbnail"));
		Tap(Entry("yakuza").transform.position);
		Assert.Equal("Locked", Text(description));
		Assert.False(GameObject.Find("NameText"));
		Assert.True(Shows(GameObject.Find("DetailImage"), "thumbnail"));

		Tap(Entry("tourist").transform.position);
		Assert.Equal(("Tourist", "A regular guest of the ramen shop."), (Text(GameObject.Find("NameText")), Text(description)));

		// The john entry shows the download offer, and its button opens a URL containing
		// infinitesky.
		Tap(Entry("john").transform.position);
		Assert.True(download.activeSelf);
		Assert.Equal("Download our partner game\nto meet this guest.", Text(description));
		download.SendMessage("OnClick");
		Assert.Contains("infinitesky", Application.lastOpenedURL);

		// Setting johnHasUnlocked and raising OnReturnFromPause refreshes the entry without a
		// step: the download button is hidden, the name reads John and the sprite is john.
		GameData.Instance.johnHasUnlocked = true;
		EventsManager.OnReturnFromPause();
		Assert.False(download.activeSelf);
		Assert.Equal("John", Text(GameObject.Find("NameText")));
		Assert.True(Shows(Entry("john"), "john"));
	}

	[Fact]
	public void J21_ACategoryTabLeavesOnlyItsButtonsTappable () {
		GameObject book = PhotoBook();
		// The shop tab enables only shop entries' colliders, so a tap on monk leaves Hakodate shop
		// shown. The guest tab makes monk and john tappable again.
		GameObject.Find("Tab_shop").SendMessage("OnClick");
		Assert.True(Entry("shop_2").collider.enabled);
		Assert.False(Entry("monk").collider.enabled);
		Assert.False(Entry("MCboy").collider.enabled);
		Assert.Equal("Hakodate shop", Text(GameObject.Find("NameText")));
		Tap(Entry("monk").transform.position);
		Assert.Equal("Hakodate shop", Text(GameObject.Find("NameText")));
		GameObject.Find("Tab_guest").SendMessage("OnClick");
		Tap(Entry("monk").transform.position);
		Assert.Equal("Monk", Text(GameObject.Find("NameText")));
		Assert.True(Entry("john").collider.enabled);
	}
}
