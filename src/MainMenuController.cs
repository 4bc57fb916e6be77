/*
 * Runs a main menu scene. Start restores button states and labels from the GameData singleton.
 * Button handlers then slide menuPanel with iTween to show sub-pages and record which one is
 * visible in selectedPage: 0 home, 1 character choice, 2 photo book, 3 recipe book, 4 credits, 5
 * profile. The flags premiumShopIsShowing and popupIsShowing act as a modal lock, and most
 * handlers do nothing while either is set. Popup buttons report back as action strings through
 * EventsManager, which is why the subscriptions in OnEnable and OnDisable matter. Starting a game
 * writes the chosen gender and level selection into GameData and LevelData before another scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;

public class MainMenuController : MonoBehaviour {

	/// <summary>
	/// Gender picked on the character page. It is copied into GameData only by PerformNewGame, so
	/// switching characters without starting a game saves nothing.
	/// </summary>
	private string mainCharGender = "boy";

	public GameObject menuPanel;

	public GameObject backButton;

	public GameObject goButton;
	public GameObject musicButton;
	public GameObject soundButton;

	public GameObject continueButton;
	
	public GameObject exitButton;
	public GameObject profileButton;

	public GameObject rotatingLight;
	public GameObject antenna;
	public GameObject windmill;
	public GameObject boyChar;
	public GameObject girlChar;
	public GameObject boyCharColor;
	public GameObject girlCharColor;
	public GameObject charImage;
	public GameObject arrow;
	public GameObject nameText;

	public tk2dTextMesh versionText;

	[HideInInspector]
	public int selectedPage;
	[HideInInspector]
	public Vector3 rotateAmount;
	/// <summary>
	/// 1 is the boy and 2 is the girl. The select handlers act only when switching to the other
	/// value, so tapping the already chosen character does nothing.
	/// </summary>
	private int selectedChar;

	/// <summary>
	/// Set by OnPremium and cleared only when EventsManager raises the shop-close event.
	/// </summary>
	public bool premiumShopIsShowing;
	/// <summary>
	/// Set whenever a PopUpScreen instance is created and cleared by the close actions in
	/// OnNotificationAction.
	/// </summary>
	public bool popupIsShowing;

	/// <summary>
	/// Sub-page instances created per visit. OnBackComplete destroys the credits, photo book and
	/// recipe book screens once the panel is back home.
	/// </summary>
	private GameObject creditsScreen;
	private GameObject photobookScreen;
	private GameObject recipebookScreen;
	private GameObject profileScreen;
	private GameObject popupScreen;

	// Use this for initialization
	void Start () {
		// A first-time player has no saved game, so Continue stays hidden until OnChooseProfile
		// finds a profile with progress.
		if (GameData.Instance.isPlayingFirstTime) {
			continueButton.SetActive(false);
		}

		versionText.text = "v" + GameData.Instance.appVersion;
		versionText.Commit();

		if (!GameData.Instance.hasRemovedAds) {
			AdsManager.Instance.DisplayAds();
		}

		// Matches the boy name text and gender set a few lines below, so the first girl tap is
		// treated as a change.
		selectedChar = 1;

		// iTween's RotateBy counts in whole turns, so z 1 is one full 360 degree turn every 30
		// seconds, repeated linearly without end.
		iTween.RotateBy(rotatingLight, iTween.Hash("z", 1f, "time", 30f, "looptype", "loop", "easetype", "linear"));
		rotateAmount = new Vector3 (0f, 0f, 0f);

		// Only the button sprite is set from the saved volume here; the AudioController category
		// volume is left as it is.
		if (GameData.Instance.musicVolume == 0) {
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}

		if (GameData.Instance.soundVolume == 0) {
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}

		// Localized strings hold literal backslash-n sequences, which are turned into real line
		// breaks before display.
		nameText.GetComponent<tk2dTextMesh> ().text = Localization.instance.Get ("mainBoyName").Replace ("\\n","\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
		mainCharGender = "boy";
		
		SetProfileText();
		
		EventsManager.OnAnalyticsCheckCurrentScene();
	}

	/// <summary>
	/// Subscribing on enable and removing the same handlers on disable keeps one callback per event
	/// and stops calls into a disabled menu.
	/// </summary>
	void OnEnable() {
		EventsManager.onPremiumShopCloseE += OnPremiumDialogClose;
		EventsManager.onNotificationActionE += OnNotificationAction;
		EventsManager.onChooseProfileE += OnChooseProfile;
		EventsManager.onPostNotificationE += OnReceivePostNotification;
	}

	void OnDisable() {
		EventsManager.onPremiumShopCloseE -= OnPremiumDialogClose;
		EventsManager.onNotificationActionE -= OnNotificationAction;
		EventsManager.onChooseProfileE -= OnChooseProfile;
		EventsManager.onPostNotificationE -= OnReceivePostNotification;
	}

	void OnPremiumDialogClose() {
		premiumShopIsShowing = false;
		exitButton.SetActive(true);
	}
		
	/// <summary>
	/// Action names come from the button dictionaries passed to EventsManager.OnNotification.
	/// "closePopupMainMenu" also brings back the Back button, and on page 1 the Go button, which
	/// OnStartGame hid; "closePopupQuitGame" only closes the popup.
	/// </summary>
	void OnNotificationAction(string actionName) {
		switch(actionName) {
			case "closePopupMainMenu":
				Destroy(popupScreen);
				popupIsShowing = false;
				backButton.SetActive(true);
				if (selectedPage == 1) {
					goButton.SetActive(true);
				}
			break;
			case "closePopupQuitGame":
				Destroy(popupScreen);
				popupIsShowing = false;
			break;
			case "newGame":
				PerformNewGame();
				break;
			case "quitGame":
				GameData.Instance.SaveProgress();
				Application.Quit();
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {	
		// Escape priority: an open shop gets the back press; otherwise an open popup is closed
		// with the action that fits the page; otherwise the menu goes back home, or on the home
		// page it asks to quit.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if (premiumShopIsShowing == true) {
				EventsManager.OnPhysicalBackPress();
			} else if (popupIsShowing == true && premiumShopIsShowing == false){
				if (selectedPage != 0) {
					OnNotificationAction("closePopupMainMenu");
				} else {
					OnNotificationAction("closePopupQuitGame");
				}
			} else if (popupIsShowing == false && premiumShopIsShowing == false){
				if (selectedPage != 0) {
					OnBackButtonPress();
				} else {
					OnExitGame();
				}
			}
			
		}
		
		// Frame-based decay, so the speed depends on frame rate. Example: one press from rest
		// gives 10, which falls by 0.1 per frame to under 5 in about 50 frames, then by 0.01 per
		// frame for about 500 more frames, and any negative value is clamped to 0.
		if (rotateAmount.z < 0f) {
			rotateAmount.z = 0f;
		} else if (rotateAmount.z < 5f) {
			rotateAmount.z -= 0.01f;
		} else if (rotateAmount.z < 30f) {
			rotateAmount.z -= 0.1f;
		} else if (rotateAmount.z < 45f) {
			rotateAmount.z -= 0.2f;
		} else {
			rotateAmount.z = 45f;
			rotateAmount.z -= 0.3f;
		}
			
		windmill.transform.Rotate(rotateAmount);
	}
	
	/// <summary>
	/// Highlights and enlarges the boy, dims the girl and moves the arrow under the boy. The
	/// character image slides out, swaps sprite, then slides back. Both colliders stay off until
	/// EnableButtons runs, so no second selection can start mid-animation.
	/// </summary>
	void OnSelectBoy() {
		if (selectedChar == 2) {
			AudioController.Play("button_select");
			
			selectedChar = 1;
			boyCharColor.active = true;
			iTween.ScaleTo(boyChar, iTween.Hash("x", 1f, "y", 1f));
			girlCharColor.active = false;
			iTween.ScaleTo(girlChar, iTween.Hash("x", 0.9f, "y", 0.9f));
			// First leg: the image slides to x 700 in 0.2s, then ChangeChar(1) swaps the sprite
			// while it is away. The second tween waits 0.5s, returns it to x 280 and re-enables
			// input.
			iTween.MoveTo(charImage, iTween.Hash("x", 700f, "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "ChangeChar", "oncompleteparams", 1));
			iTween.MoveTo(charImage, iTween.Hash("x", 280f, "time", 0.2f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "EnableButtons"));
			Vector3 pos = new Vector3(boyChar.transform.position.x, 146.5f, 600f);
			arrow.transform.position = pos;
			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;
			nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("mainBoyName").Replace("\\n","\n");
			nameText.GetComponent<tk2dTextMesh>().Commit();
			mainCharGender = "boy";
		}
	}
	
	/// <summary>
	/// Mirror of OnSelectBoy for the girl, using ChangeChar(2) and the girl name text.
	/// </summary>
	void OnSelectGirl() {
		if (selectedChar == 1) {
			AudioController.Play("button_select");
			
			selectedChar = 2;
			boyCharColor.active = false;
			iTween.ScaleTo(boyChar, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f));
			girlCharColor.active = true;
			iTween.ScaleTo(girlChar, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));
			iTween.MoveTo(charImage, iTween.Hash("x", 700f, "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "ChangeChar", "oncompleteparams", 2));
			iTween.MoveTo(charImage, iTween.Hash("x", 280f, "time", 0.2f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "EnableButtons"));
			Vector3 pos = new Vector3(girlChar.transform.position.x, 146.5f, 600f);
			arrow.transform.position = pos;
			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;
			nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("mainGirlName").Replace("\\n","\n");
			nameText.GetComponent<tk2dTextMesh>().Commit();
			mainCharGender = "girl";
		}
	}
	
	/// <summary>
	/// Any code other than 1 selects the girl sprite.
	/// </summary>
	void ChangeChar(int charCode) {
		if (charCode == 1) {
			charImage.GetComponent<tk2dSprite>().spriteId = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-boy");
		} else {
			charImage.GetComponent<tk2dSprite>().spriteId = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-girl");
		}
	}
	
	void EnableButtons() {
		boyChar.collider.enabled = true;
		girlChar.collider.enabled = true;
	}
	
	/// <summary>
	/// Each press adds 10 degrees per frame of spin, which Update then decays.
	/// </summary>
	void OnWindmillPress() {
		rotateAmount.z += 10f;
	}
	
	void OnAntennaPress() {
		iTween.ShakeRotation(antenna, iTween.Hash("z", 10f, "time", 1f));
	}
	
	void OnNewGame() {
		AudioController.Play("button_next");

		if (!premiumShopIsShowing && !popupIsShowing) {
			// Sliding the panel 1940 units left shows the character-choice page, where the Go
			// button is used.
			iTween.MoveTo (menuPanel, iTween.Hash ("x", -1940f, "time", 0.5f));
			selectedPage = 1;
			backButton.active = true;
			goButton.active = true;
			exitButton.SetActive (false);
		}
	}
	
	void OnCredits() {
		AudioController.Play("button_next");
		exitButton.SetActive(false);
		if (!premiumShopIsShowing && !popupIsShowing) {
			GameObject credits = Resources.Load("MainMenu/Credits") as GameObject;
			// Parented to menuPanel so the credits move together with the panel.
			creditsScreen = Instantiate(credits) as GameObject;
			creditsScreen.transform.parent = menuPanel.transform;
			iTween.MoveTo (menuPanel, iTween.Hash ("x", 1940f, "time", 0.5f));
			selectedPage = 4;
			backButton.active = true;
			exitButton.SetActive(false);
		}
	}
	
	void OnProfile() {
		AudioController.Play ("button_next");
		exitButton.SetActive (false);
		if (!premiumShopIsShowing && !popupIsShowing) {
			ProfileController.Instance.InitializeProfiles();
			iTween.MoveTo (menuPanel, iTween.Hash ("y", 2000f, "time", 0.5f));
			selectedPage = 5;
			backButton.active = true;
			exitButton.SetActive (false);
		}
	}
	
	/// <summary>
	/// Called through EventsManager with the chosen slot. The index is set before loading the save
	/// and volume, the choice is persisted, then Continue and the label are refreshed before going
	/// back home.
	/// </summary>
	void OnChooseProfile(int index) {
		GameData.Instance.PlayerIndex = index;
		GameData.Instance.LoadGame ();
		GameData.Instance.LoadVolume();

		GameData.Instance.SaveChosenPlayerIndex ();
		
		if (GameData.Instance.isPlayingFirstTime) {
			continueButton.SetActive (false);
		} else {
			continueButton.SetActive (true);
		}
		
		SetProfileText ();
		OnBackButtonPress ();
	}
	
	void SetProfileText() {
		// The label is one-based: PlayerIndex 0 shows "PROFILE 1". An object named ProfileText
		// must exist in the scene.
		GameObject.Find ("ProfileText").GetComponent<tk2dTextMesh>().text = "PROFILE " + (GameData.Instance.PlayerIndex + 1);
		GameObject.Find ("ProfileText").GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnPremium() {
		AudioController.Play("button_next");
		if (premiumShopIsShowing == false && popupIsShowing == false) {
			Vector3 pos = new Vector3(-110f, -179f, 300f);
			GameObject premiumPopup = Resources.Load("Shop/Premium_Shop") as GameObject;
			// No reference to the shop is kept. Its closing arrives as onPremiumShopCloseE, which
			// clears the flag and shows Exit again.
			Instantiate(premiumPopup, pos, gameObject.transform.rotation);
			
			premiumShopIsShowing = true;
			
			exitButton.SetActive(false);
		}
	}
	
	void OnContinue() {
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing) {
			GameData.Instance.LoadGame();
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	/// <summary>
	/// A returning player must confirm first. OK sends "newGame", which runs PerformNewGame, and
	/// Cancel restores the hidden buttons. A first-time player starts at once.
	/// </summary>
	void OnStartGame() {
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing) {
			if (!GameData.Instance.isPlayingFirstTime) {
				goButton.SetActive(false);
				backButton.SetActive(false);
				Vector3 pos = new Vector3(0, 0, -5f);
				GameObject logoutPopup = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> dicButton = new Dictionary<string, string>();
				dicButton.Add("OK","newGame");
				dicButton.Add("Cancel", "closePopupMainMenu");
				popupIsShowing = true;
				
				EventsManager.OnNotification(Localization.instance.Get("popupNewGameWarning"), dicButton);
			} else {		
				PerformNewGame();
			}
		}
	}
	
	/// <summary>
	/// Both branches reset data, store the gender, clear the first-time flag and save. First-time
	/// players also get chapter 0, level 1, index 0 and go to the cutscene; others go to the world
	/// map.
	/// </summary>
	void PerformNewGame() {
		if (GameData.Instance.isPlayingFirstTime) {
			GameData.Instance.InitData();
			GameData.Instance.charGender = mainCharGender;
			GameData.Instance.isPlayingFirstTime = false;
			
			GameData.Instance.SaveProgress();
			
			LevelData.Instance.chapter = 0;
			LevelData.Instance.level = 1;
			LevelData.Instance.levelIndex = 0;
			
			Application.LoadLevel("RCCutscene");
		} else {
			GameData.Instance.InitData();
			GameData.Instance.charGender = mainCharGender;
			GameData.Instance.isPlayingFirstTime = false;
			GameData.Instance.SaveProgress();		
			Application.LoadLevel("RCWorldMap");
		}
		
		// Application.LoadLevel takes effect after the current frame, so this analytics call still
		// runs.
		EventsManager.OnAnalyticsCheckCharacterGender(GameData.Instance.charGender);
	}
	
	/// <summary>
	/// Launches a fixed competition stage, chapter 2, level 2, index 21, through the loading
	/// screen.
	/// </summary>
	void OnCompetition() {
		LevelData.Instance.chapter = 2;
		LevelData.Instance.level = 2;
		LevelData.Instance.levelIndex = 21;
		LevelData.Instance.isCompetition = true;
		Application.LoadLevel("RCLoadingScreen");
	}
	
	/// <summary>
	/// Same as OnCompetition, but with the first stage of chapter 0.
	/// </summary>
	void OnCompetitionTutorial() {
		LevelData.Instance.chapter = 0;
		LevelData.Instance.level = 1;
		LevelData.Instance.levelIndex = 0;
		LevelData.Instance.isCompetition = true;
		Application.LoadLevel("RCLoadingScreen");
	}
	
	void OnPhotoBook() {
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing) {
			Vector3 pos = new Vector3(0, -800f, 700f);
			GameObject photobook = Resources.Load("MainMenu/PhotoBook") as GameObject;
			photobookScreen = Instantiate(photobook, pos, gameObject.transform.rotation) as GameObject;
			// Parenting after instantiation keeps the world position. With the panel at the
			// origin, the book starts 800 below it and arrives centered when the panel rises 800.
			photobookScreen.transform.parent = menuPanel.transform;
	
			iTween.MoveTo(menuPanel, iTween.Hash("y", 800f, "time", 0.5f));
			selectedPage = 2;
			backButton.active = true;
			exitButton.SetActive(false);
		}
	}
	
	void OnRecipeBook() {
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing) {
			Vector3 pos = new Vector3(0, 800f, 700f);
			GameObject recipebook = Resources.Load("MainMenu/RecipeBook") as GameObject;
			recipebookScreen = Instantiate(recipebook, pos, gameObject.transform.rotation) as GameObject;
			// Mirror of the photo book: it is placed 800 above and the panel moves down 800.
			recipebookScreen.transform.parent = menuPanel.transform;
	
			iTween.MoveTo(menuPanel, iTween.Hash("y", -800f, "time", 0.5f));
			selectedPage = 3;
			backButton.active = true;
			exitButton.SetActive(false);
		}
	}
	
	void OnBackButtonPress() {
		if (!popupIsShowing && !premiumShopIsShowing) {
			AudioController.Play("button_back");
			
			// Returns from any page, horizontal or vertical, by moving both x and y to 0. The
			// sub-page screens are destroyed only when the slide ends, so they stay visible while
			// the panel moves.
			iTween.MoveTo(menuPanel, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "oncomplete", "OnBackComplete", "oncompletetarget", gameObject));
			selectedPage = 0;
			backButton.active = false;
			goButton.active = false;
			exitButton.SetActive(true);
		}
	}
	
	void OnBackComplete() {
		// Each reference is cleared after destroy, so a later back press finds nothing left to
		// remove.
		if (creditsScreen) {
			Destroy(creditsScreen);
			creditsScreen = null;
		}
		
		if (photobookScreen) {
			Destroy(photobookScreen);
			photobookScreen = null;
		}
		
		if (recipebookScreen) {
			Destroy(recipebookScreen);
			recipebookScreen = null;
		}
	}
	
	/// <summary>
	/// Builds the share-dialog fields link, name, picture, caption and description, and passes them
	/// to the Android Facebook plugin.
	/// </summary>
	void OnPostFacebook() {
		var data = new Dictionary<string,object>()
		{
			{ "link", "http://prime31.com" },
			{ "name", "link name goes here" },
			{ "picture", "http://prime31.com/assets/images/prime31logo.png" },
			{ "caption", "the caption for the image is here" },
			{ "description", "description of what this share dialog is all about" }
		};
		
		FacebookAndroid.showFacebookShareDialog( data );
	}

	void OnPostTwitter() {
		Debug.Log ("posting to twitter");
		string text = "Just made ¥(score) playing Ramen Chain by @examplestudio support me to get an iPhone guys! #RamenChainPrizecompetition";
		// Posts a fixed message through SocialController; its result comes back as a post
		// notification.
		SocialController.Instance.PostToTwitter(text);
	}
	
	/// <summary>
	/// Type 0 means Facebook and any other value means Twitter; isSuccess picks the localization
	/// key. The popup is placed at this object's x and y, with z -5 to sit in front.
	/// </summary>
	void OnReceivePostNotification(int type, bool isSuccess) {
		Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5f);
		GameObject logoutPopup = Resources.Load("UI/PopUpScreen") as GameObject;
		string message;
		
		if (type == 0) {
			if (isSuccess) {
				popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
				message = "popupPostFacebookSuccess";
			} else {
				popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
				message = "popupPostFacebookFailed";
			}
		} else {
			if (isSuccess) {
				popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
				message = "popupPostTwitterSuccess";
			} else {
				popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
				message = "popupPostTwitterFailed";
			}
		}
		
		Dictionary<string, string> dicButton = new Dictionary<string, string>();
		// Closing uses the plain close action, which leaves the Back and Go buttons untouched.
		dicButton.Add("OK", "closePopupQuitGame");
		popupIsShowing = true;
		EventsManager.OnNotification(Localization.instance.Get(message), dicButton);
	}
	
	void OnToggleMusic() {
		AudioController.Play("button_select");
		float musicVolume;
		// Reads the live category volume, not GameData. Any value above 0, such as 0.5, turns it
		// off; 0 turns it back to 1. The result is saved.
		if (AudioController.GetCategoryVolume("Music") > 0) {
			musicVolume = 0f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		} else {
			musicVolume = 1f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}
		AudioController.SetCategoryVolume ("Music", musicVolume);
		GameData.Instance.musicVolume = musicVolume;
		GameData.Instance.SaveVolume ();
	}
	
	void OnToggleSound() {
		AudioController.Play("button_select");
		float soundVolume;
		// Same toggle as music, for the Sound category.
		if (AudioController.GetCategoryVolume("Sound") > 0) {
			soundVolume = 0f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		} else {
			soundVolume = 1f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}
		AudioController.SetCategoryVolume ("Sound", soundVolume);
		GameData.Instance.soundVolume = soundVolume;
		GameData.Instance.SaveVolume ();
	}
	
	/// <summary>
	/// Escape on the home page leads here. OK sends "quitGame", which saves progress before
	/// quitting.
	/// </summary>
	void OnExitGame() {
		if (!popupIsShowing && !premiumShopIsShowing) {
			Vector3 pos = new Vector3(0, 0, -5f);
			GameObject logoutPopup = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(logoutPopup, pos, gameObject.transform.rotation) as GameObject;
		
			Dictionary<string, string> dicButton = new Dictionary<string, string>();
			dicButton.Add("OK","quitGame");
			dicButton.Add("Cancel", "closePopupQuitGame");
			popupIsShowing = true;
		
			EventsManager.OnNotification(Localization.instance.Get("popupQuitGameWarning").Replace("\\n","\n"), dicButton);
		}
	}
	
}
