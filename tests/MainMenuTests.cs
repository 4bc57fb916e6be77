/*
 * Exercises the main menu built by Scene.MainMenu: character choice, new game and continue,
 * profiles, volume toggles, pages, quitting, the premium shop, the windmill and antenna,
 * competition entry and social posts. Saves go through GameData and the temporary PlayerPrefs file
 * that EngineTest sets up, so Restart shows what survives a restart. Messages are sent by name,
 * and the Send helper adds one step after each; popups are answered with Press.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class MainMenuTests : EngineTest {
	/// <summary>
	/// Saves a profile that is no longer first-time, with the given money, and loads it before the
	/// menu is built. That saved state is what brings out the continue button and the new-game
	/// warning below.
	/// </summary>
	static MainMenuController MenuWithSave (int money) {
		GameData.Instance.isPlayingFirstTime = false;
		GameData.Instance.money = money;
		GameData.Instance.SaveProgress();
		GameData.Instance.LoadGame();
		return Scene.MainMenu();
	}

	static void Send (MainMenuController menu, string message) {
		menu.gameObject.SendMessage(message);
		PlayerLoop.Step();
	}

	/// <summary>
	/// Here the key is given as a release, not the PressKey used in the game tests.
	/// </summary>
	static void Escape () {
		Input.ReleaseKey(KeyCode.Escape);
		PlayerLoop.Step();
	}

	[Fact]
	public void J1_SelectingTheGirlSwapsPictureAndNameWhenTheTweensEnd () {
		MainMenuController menu = Scene.MainMenu();
		// The name text and the disabled collider change at once. The picture swaps by 0.3 s, and
		// the collider returns only by 0.8 s, when the picture has reached x 280.
		menu.gameObject.SendMessage("OnSelectGirl");
		Assert.Equal("Hana\nThe young chef", Text(menu.nameText));
		Assert.False(menu.girlChar.collider.enabled);
		PlayerLoop.Run(0.3f);
		Assert.True(Shows(menu.charImage, "chara-girl"));
		Assert.False(menu.girlChar.collider.enabled);
		PlayerLoop.Run(0.5f);
		Assert.True(menu.girlChar.collider.enabled);
		Assert.Equal(280f, menu.charImage.transform.position.x);

		// Selecting the girl a second time must play no further button_select, so only one is
		// recorded.
		menu.gameObject.SendMessage("OnSelectGirl");
		Assert.Single(AudioController.playedSounds, "button_select");
		menu.gameObject.SendMessage("OnSelectBoy");
		PlayerLoop.Run(1f);
		Assert.True(Shows(menu.charImage, "chara-boy"));
	}

	[Fact]
	public void J2_FirstNewGameResetsDataSavesTheGenderAndOpensTheCutscene () {
		MainMenuController menu = Scene.MainMenu();
		// Money 70 is set in memory, and the first new game resets it to 0 and sets level 1.
		// Gender and the first-time flag are checked after Restart to prove they were saved.
		GameData.Instance.money = 70;
		Send(menu, "OnSelectGirl");
		Send(menu, "OnNewGame");
		Send(menu, "OnStartGame");
		Assert.Equal("RCCutscene", Application.loadedLevelName);
		Assert.Equal(0, GameData.Instance.money);
		Assert.Equal(1, LevelData.Instance.level);
		Restart();
		Assert.False(GameData.Instance.isPlayingFirstTime);
		Assert.Equal("girl", GameData.Instance.charGender);
	}

	[Fact]
	public void J2_NewGameOverASaveAsksFirst_CancelKeepsIt_OkStartsAfresh () {
		MainMenuController menu = MenuWithSave(500);
		// Over a save of 500, the confirm popup hides the go and back buttons. Cancel restores
		// both and keeps the money; OK opens the map, not the cutscene, and money 0 after Restart
		// shows the save was cleared.
		Send(menu, "OnNewGame");
		Send(menu, "OnStartGame");
		Assert.Equal("Start a new game? Your saved progress will be lost.", Text(Popup().messageText));
		Assert.False(menu.goButton.activeSelf);
		Assert.False(menu.backButton.activeSelf);
		Press("Cancel");
		Assert.Null(Popup());
		Assert.True(menu.goButton.activeSelf);
		Assert.True(menu.backButton.activeSelf);
		Assert.Equal(500, GameData.Instance.money);

		Send(menu, "OnStartGame");
		Press("OK");
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
		Restart();
		Assert.Equal(0, GameData.Instance.money);
	}

	[Fact]
	public void J3_ContinueLoadsTheSaveAndOpensTheMap_HiddenWithoutASave () {
		// With no save, continue is hidden. OnContinue reloads the save, so the 1 in memory
		// becomes the saved 500.
		Assert.False(Scene.MainMenu().continueButton.activeSelf);
		MainMenuController menu = MenuWithSave(500);
		Assert.True(menu.continueButton.activeSelf);
		GameData.Instance.money = 1;
		Send(menu, "OnContinue");
		Assert.Equal(500, GameData.Instance.money);
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void J4_ChoosingAProfileLoadsItsSaveAndVolumeAndIsRemembered () {
		// Profile index 1 is saved with 300 money and music muted, then index 0 is loaded. Labels
		// show the index plus one, and a slot with no save gets " - NEW".
		GameData.Instance.PlayerIndex = 1;
		GameData.Instance.isPlayingFirstTime = false;
		GameData.Instance.money = 300;
		GameData.Instance.musicVolume = 0f;
		GameData.Instance.SaveProgress();
		GameData.Instance.SaveVolume();
		GameData.Instance.PlayerIndex = 0;
		GameData.Instance.LoadGame();
		GameData.Instance.LoadVolume();
		MainMenuController menu = Scene.MainMenu();
		Assert.Equal("PROFILE 1", Text(GameObject.Find("ProfileText")));

		Send(menu, "OnProfile");
		Assert.Equal(5, menu.selectedPage);
		Assert.Equal("PROFILE 2", Text(ProfileController.Instance.slotTexts[1]));
		Assert.Equal("PROFILE 3 - NEW", Text(ProfileController.Instance.slotTexts[2]));
		// OnProfile2 switches to index 1, loading its money and volume and going back to page 0;
		// Restart shows the choice was stored.
		ProfileController.Instance.gameObject.SendMessage("OnProfile2");
		Assert.Equal(300, GameData.Instance.money);
		Assert.Equal(0f, GameData.Instance.musicVolume);
		Assert.True(menu.continueButton.activeSelf);
		Assert.Equal("PROFILE 2", Text(GameObject.Find("ProfileText")));
		Assert.Equal(0, menu.selectedPage);

		Restart();
		Assert.Equal(1, GameData.Instance.PlayerIndex);
		Assert.Equal(300, GameData.Instance.money);
	}

	[Fact]
	public void J5_TogglesSetTheVolumeAndButtonAndAreSavedAndReappliedAfterALoad () {
		MainMenuController menu = Scene.MainMenu();
		// The two toggles mute Music and Sound, and a second sound toggle turns sound back on, so
		// only music stays at 0 after Restart. Loading RCWorldMap reapplies that 0 over a volume
		// set to 1 by hand.
		Send(menu, "OnToggleMusic");
		Send(menu, "OnToggleSound");
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
		Assert.True(Shows(menu.musicButton, "music-off-button"));
		Send(menu, "OnToggleSound");
		Assert.True(Shows(menu.soundButton, "sound-on-button"));

		Restart();
		Assert.Equal(0f, GameData.Instance.musicVolume);
		Assert.Equal(1f, GameData.Instance.soundVolume);
		menu = Scene.MainMenu();
		Assert.True(Shows(menu.musicButton, "music-off-button"));
		AudioController.SetCategoryVolume("Music", 1f);
		Application.LoadLevel("RCWorldMap");
		PlayerLoop.Step();
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
	}

	[Fact]
	public void J6_PagesOpenUnderThePanelAndGoBackByButtonOrEscape () {
		MainMenuController menu = Scene.MainMenu();
		// A page is parented under menuPanel. After 0.5 s the panel is at y 800 and the page at 0;
		// going back keeps the page until it is gone by 0.6 s.
		Send(menu, "OnPhotoBook");
		GameObject book = GameObject.Find("PhotoBook(Clone)");
		Assert.Equal(menu.menuPanel.transform, book.transform.parent);
		PlayerLoop.Run(0.5f);
		Assert.Equal(800f, menu.menuPanel.transform.position.y);
		Assert.Equal(0f, book.transform.position.y);

		Send(menu, "OnBackButtonPress");
		Assert.True(book);
		PlayerLoop.Run(0.6f);
		Assert.False(book);
		Assert.Equal(0f, menu.menuPanel.transform.position.y);

		// Credits, back, then the recipe book leaves page 3. Escape returns to page 0, and both
		// page clones are gone 0.6 s later.
		Send(menu, "OnCredits");
		Send(menu, "OnBackButtonPress");
		Send(menu, "OnRecipeBook");
		Assert.Equal(3, menu.selectedPage);
		Escape();
		Assert.Equal(0, menu.selectedPage);
		PlayerLoop.Run(0.6f);
		Assert.Null(GameObject.Find("Credits(Clone)"));
		Assert.Null(GameObject.Find("RecipeBook(Clone)"));
	}

	[Fact]
	public void J6_EscapeOnTheMainPageAsksToQuit_CancelCloses_OkSavesAndQuits_AFreshProfileStaysNew () {
		MainMenuController menu = Scene.MainMenu();
		// On the main page Escape asks to quit and a second Escape closes the question. OK on the
		// exit popup requests a quit, yet after Restart the profile still has no save, so new game
		// goes straight to the cutscene.
		Escape();
		Assert.Equal("Quit the game?\nYour progress is saved.", Text(Popup().messageText));
		Escape();
		Assert.Null(Popup());
		Assert.False(menu.popupIsShowing);
		Send(menu, "OnExitGame");
		Press("OK");
		Assert.True(Application.quitRequested);

		Restart();
		menu = Scene.MainMenu();
		Assert.False(menu.continueButton.activeSelf);
		Send(menu, "OnNewGame");
		Send(menu, "OnStartGame");
		Assert.Null(Popup());
		Assert.Equal("RCCutscene", Application.loadedLevelName);
	}

	[Fact]
	public void ThePremiumShopDoesNotOpenOverAPopup_TheBackKeyClosesThePopupFirst () {
		MainMenuController menu = MenuWithSave(500);
		Send(menu, "OnNewGame");
		Send(menu, "OnStartGame");
		// With the new-game popup open, OnPremium is ignored. Escape then closes the popup, brings
		// back the go button and stays on page 1.
		Send(menu, "OnPremium");
		Assert.False(menu.premiumShopIsShowing);
		Escape();
		Assert.Null(Popup());
		Assert.True(menu.goButton.activeSelf);
		Assert.Equal(1, menu.selectedPage);
	}

	[Fact]
	public void J7_ThePremiumShopBlocksTheMenuUntilItCloses () {
		MainMenuController menu = Scene.MainMenu();
		// While the shop is open, exit is hidden and the new-game, exit and back messages do
		// nothing. Only Escape closes the shop.
		Send(menu, "OnPremium");
		Assert.NotNull(GameObject.Find("Premium_Shop(Clone)"));
		Assert.False(menu.exitButton.activeSelf);
		Send(menu, "OnNewGame");
		Send(menu, "OnExitGame");
		Assert.Equal(0, menu.selectedPage);
		Assert.Null(Popup());

		Escape();
		Assert.False(menu.premiumShopIsShowing);
		Assert.True(menu.exitButton.activeSelf);
		Assert.Null(GameObject.Find("Premium_Shop(Clone)"));
		Send(menu, "OnNewGame");
		Assert.Equal(1, menu.selectedPage);

		Send(menu, "OnPremium");
		Send(menu, "OnBackButtonPress");
		Assert.Equal(1, menu.selectedPage);
		Escape();
		Send(menu, "OnBackButtonPress");
		Assert.Equal(0, menu.selectedPage);
	}

	[Fact]
	public void J8_WindmillSpinDecaysByBandsAndNeverGoesBelowZero_AntennaShakes () {
		MainMenuController menu = Scene.MainMenu();
		// Spin starts from zero. Three presses and one step give 29.8 on z, applied to the
		// windmill in that same step, and the next step takes off 0.1, leaving 29.7.
		menu.rotateAmount = new Vector3();
		float turned = menu.windmill.transform.rotation.eulerAngles.z;
		menu.gameObject.SendMessage("OnWindmillPress");
		menu.gameObject.SendMessage("OnWindmillPress");
		menu.gameObject.SendMessage("OnWindmillPress");
		PlayerLoop.Step();
		Assert.Equal(29.8f, menu.rotateAmount.z, 3);
		Assert.Equal(turned + 29.8f, menu.windmill.transform.rotation.eulerAngles.z, 3);
		PlayerLoop.Step();
		Assert.Equal(29.7f, menu.rotateAmount.z, 3);
		// A spin of 0.015 is below zero after two steps, and the third step clamps it to 0.
		menu.rotateAmount.z = 0.015f;
		PlayerLoop.Step();
		PlayerLoop.Step();
		Assert.True(menu.rotateAmount.z < 0f);
		PlayerLoop.Step();
		Assert.Equal(0f, menu.rotateAmount.z);

		// An antenna press must tilt it away from zero within 0.1 s.
		menu.gameObject.SendMessage("OnAntennaPress");
		PlayerLoop.Run(0.1f);
		Assert.NotEqual(0f, menu.antenna.transform.rotation.eulerAngles.z);
	}

	[Fact]
	public void J9_CompetitionSetsTheLevelAndOpensTheLoadingScreen () {
		MainMenuController menu = Scene.MainMenu();
		// Competition sets chapter 2, level 2 and index 21; its tutorial sets chapter 0, level 1
		// and index 0. Both set isCompetition and load RCLoadingScreen.
		Send(menu, "OnCompetition");
		Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
		Assert.Equal((2, 2, 21, true), (LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex, LevelData.Instance.isCompetition));
		menu = Scene.MainMenu();
		Send(menu, "OnCompetitionTutorial");
		Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
		Assert.Equal((0, 1, 0, true), (LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex, LevelData.Instance.isCompetition));
	}

	[Fact]
	public void J10_FacebookSharesAndTwitterOfflineOpensThePostPopup () {
		MainMenuController menu = Scene.MainMenu();
		// The share is recorded in FacebookAndroid.lastShare with no popup. Twitter cannot post
		// here and shows a popup, and OK closes it and clears popupIsShowing.
		Send(menu, "OnPostFacebook");
		Assert.Equal("http://prime31.com", FacebookAndroid.lastShare["link"]);
		Assert.Null(Popup());
		Send(menu, "OnPostTwitter");
		Assert.Equal("Could not post on Twitter.", Text(Popup().messageText));
		Press("OK");
		Assert.Null(Popup());
		Assert.False(menu.popupIsShowing);
	}
}
