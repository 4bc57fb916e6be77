// this script controls the background music of all levels
using UnityEngine;

public class MusicController : MonoBehaviour {
	string	scenePath;

	/// <summary>
	/// Both hooks pick the track from the active scene name, so the music follows each scene load
	/// as well as enabling.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		scenePath	= Application.loadedLevelName;
		PlayMusic(scenePath);
	}

	void OnEnable () {
		scenePath	= Application.loadedLevelName;
		PlayMusic(scenePath);
	}

	void PlayMusic (string scene) {
		switch (scene) {
			// menu music
			case "RCSplashScreen":
				CheckAndPlayMusic("main_menu");
				break;
			
			case "RCMainMenu":		
				CheckAndPlayMusic("main_menu");
				break;

			case "RCWorldMap":		
				CheckAndPlayMusic("main_menu");
				break;

			case "RCEnding":
				CheckAndPlayMusic("main_menu");
				break;
			
			// game music
			case "RCGame":
				// Game scenes play chapter_N with N one more than the chapter, so chapter 2 plays
				// chapter_3, while chapter 5 reuses chapter_2.
				if (LevelData.Instance.chapter == 5)
					CheckAndPlayMusic("chapter_2");
				else 
					CheckAndPlayMusic("chapter_" + (LevelData.Instance.chapter + 1));
				break;

			case "RCCompetition":	
				CheckAndPlayMusic("chapter_" + (LevelData.Instance.chapter + 1));
				break;

			case "RCDishes":
				CheckAndPlayMusic("dishes_song");
				break;
		
			case "RCLoadingScreen":
				AudioController.StopMusic();
				break;

			default:
				break;
		}
		// Stored volumes are reapplied after every scene, unlisted ones included.
		AudioController.SetCategoryVolume("Music", GameData.Instance.musicVolume);
		AudioController.SetCategoryVolume("Sound", GameData.Instance.soundVolume);
	}

	void CheckAndPlayMusic (string music) {
		// A track that is already playing is left alone, so moving between menu scenes keeps the
		// same music running.
		if (!AudioController.IsPlaying(music)) {
			AudioController.SetCategoryVolume("Music", 1f);	// need to set because scene load resets to percent before. 
			AudioController.PlayMusic(music);
			AudioController.SetCategoryVolume("Music", GameData.Instance.musicVolume);																	
		}
	}
}
