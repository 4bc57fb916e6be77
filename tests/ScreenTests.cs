/*
 * Runs the loading screen, the music controller, the ending and prefab loading inside the engine,
 * then checks what each shows or does. Each test sets game data, loads a scene or instantiates
 * resources and wires controllers onto parts. It then advances the player loop with Step or Run
 * before asserting, so every check sees the effect of at least one loop pass after setup.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : EngineTest {
	[Fact]
	public void J18_TheLoadingScreenShowsAHintFillsTheBarAndOpensTheGame () {
		Application.LoadLevel("RCLoadingScreen");
		PlayerLoop.Step();
		// The controller is added after the level loads, and its bar and hint are assigned before
		// the next Step, so both are in place when the loop runs again.
		LoadingScreenController screen = Scene.Part("Loading").AddComponent<LoadingScreenController>();
		screen.LoadingBar = Scene.Part("Bar");
		screen.HintText = Scene.Part("Hint", typeof(tk2dTextMesh));
		PlayerLoop.Step();
		// The shown hint must equal one of the localized strings hint1 to hint20, since
		// Enumerable.Range(1, 20) yields 1 through 20.
		Assert.Contains(Text(screen.HintText), System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(1, 20), i => Localization.instance.Get("hint" + i)));
		PlayerLoop.Step();
		float filled = screen.LoadingBar.transform.localScale.x;
		// The bar must be partly filled, strictly between 0 and 1 on its x scale, so an empty or
		// full bar fails.
		Assert.True(filled > 0f && filled < 1f);
		PlayerLoop.Run(0.1f);
		Assert.Equal("RCGame", Application.loadedLevelName);
	}

	[Fact]
	public void J19_EachLevelGetsItsTrackAndTheSavedVolumes () {
		GameData.Instance.musicVolume = 0.5f;
		UnityEngine.Object.DontDestroyOnLoad(Scene.Part("Music", typeof(MusicController)));
		foreach ((string scene, int chapter, string track) in new[] { ("RCMainMenu", 0, "main_menu"), ("RCWorldMap", 0, "main_menu"), ("RCGame", 0, "chapter_1"),
			("RCGame", 5, "chapter_2"), ("RCDishes", 0, "dishes_song"), ("RCLoadingScreen", 0, null) }) {
			LevelData.Instance.chapter = chapter;
			Application.LoadLevel(scene);
			PlayerLoop.Step();
			// The loading screen's expected track is null, which is checked as dishes_song having
			// stopped after RCDishes.
			Assert.True(track == null ? !AudioController.IsPlaying("dishes_song") : AudioController.IsPlaying(track));
			Assert.Equal(0.5f, AudioController.GetCategoryVolume("Music"));
		}
		// Assert.Single requires exactly one main_menu entry although two scenes use that track,
		// so going from RCMainMenu to RCWorldMap must not play it again.
		Assert.Single(AudioController.playedSounds, "main_menu");
	}

	[Fact]
	public void J20_TheEndingShowsTheGirlAndCanBeSkippedAfterFiveSeconds () {
		GameData.Instance.charGender = "girl";
		Application.LoadLevel("RCEnding");
		PlayerLoop.Step();
		EndingController ending = Scene.Wire(Scene.Part("Ending").AddComponent<EndingController>());
		PlayerLoop.Step();
		Assert.Equal("Thank you for playing! Tap to go on.", Text(ending.endingText));
		Assert.True(Shows(ending.mainChar, "ending-main-2"));
		// At 4.5 seconds a tap is still ignored; another 0.6 seconds passes five seconds, and the
		// same tap then leads to RCWorldMap.
		PlayerLoop.Run(4.5f);
		ending.gameObject.SendMessage("OnImageTap");
		PlayerLoop.Step();
		Assert.Equal("RCEnding", Application.loadedLevelName);
		PlayerLoop.Run(0.6f);
		ending.gameObject.SendMessage("OnImageTap");
		PlayerLoop.Step();
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void EveryPrefabTheCodeLoadsInstantiatesWithItsScriptsRunning () {
		Scene.MainCamera();
		foreach (string name in RecipeController.Instance.ingredientArray) {
			Assert.NotNull(Object.Instantiate(Resources.Load("Ingredients/" + name)));
		}
		foreach (string path in new[] { "Drinks/Drinks", "UI/LoadingBar", "Shop/powerup", "Shop/Premium_Shop", "UI/PopUpScreen", "UI/Newspaper",
			"UI/SummaryScreen", "MainMenu/Credits", "MainMenu/PhotoBook", "MainMenu/RecipeBook", "WorldMap/ChapterSelect", "WorldMap/LevelDialog" }) {
			Assert.NotNull(Object.Instantiate(Resources.Load(path)));
		}
		PlayerLoop.Run(0.5f);
		Assert.NotNull(Object.FindObjectOfType<GalleryButtonController>());
	}
}
