/*
 * Shows the localized ending text and a main character sprite chosen by gender. A tap loads the
 * world map, but only after five seconds since the level loaded.
 */
using UnityEngine;

public class EndingController : MonoBehaviour {
	
	public GameObject mainChar;
	public GameObject endingText;
	bool canSkipEnding = false;
	// Use this for initialization
	void Start () {
		endingText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("EndingText");
		endingText.GetComponent<tk2dTextMesh>().Commit();
		if (SingletonMonoBehaviour<GameData>.Instance.charGender == "boy") {
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-1");
		}else{
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-2");
		}
		EventsManager.OnAnalyticsCheckCurrentScene();
	}
	
	void FixedUpdate(){
		// Before then OnImageTap does nothing.
		if (Time.timeSinceLevelLoad > 5) {
			canSkipEnding = true;
			endingText.active = true;
		}
	}
	
	void OnImageTap(){
		if (canSkipEnding) {
			Application.LoadLevel("RCWorldMap");
		}
	}
	

}
