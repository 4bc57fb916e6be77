/*
 * Drives one city button on the world map, with levelNum as its chapter index. At start it darkens
 * locked chapters, shows the arrow only when enough stars are held, and may reopen the level
 * dialog to return to the shop. A press over the city enlarges it; a release over it after such a
 * press stores the chapter in LevelData and spawns either the level dialog or the chapter-select
 * dialog. dialogIsShowing, set and cleared by the dialog open and close events, blocks presses and
 * spawns while a dialog is up.
 */
using UnityEngine;

public class MapCityController : MonoBehaviour {
	public GameObject		house;
	public GameObject		titleText;
	public GameObject		arrow;

	public int 				levelNum;

	GameObject				chapterPrefab;
	GameObject				levelPrefab;
	GameObject				dialog;

	Vector3					chapterScreenPos;
	tk2dSprite				selectedHouseSprite;
	tk2dSprite				selectedPostcardSprite;

	bool					dialogIsShowing	= false;
	bool					buttonIsPressed	= false;

	void OnEnable () {
		// register onclick event
		Gesture.onMouse1DownE			+= Pressed;
		Gesture.onTouchDownE			+= Pressed;
		Gesture.onMouse1UpE				+= Unpressed;
		Gesture.onTouchUpE				+= Unpressed;

		// show button status
		EventsManager.onLevelDialogOpenE	+= OnDialogOpen;
		EventsManager.onLevelDialogCloseE	+= OnDialogClose;
		EventsManager.onUnlockChapterE		+= OnChapterUnlocked;
	}

	void OnDisable () {
		// unregister onclick event
		Gesture.onMouse1DownE			-= Pressed;
		Gesture.onTouchDownE			-= Pressed;
		Gesture.onMouse1UpE				-= Unpressed;
		Gesture.onTouchUpE				-= Unpressed;

		// show button status
		EventsManager.onLevelDialogOpenE	-= OnDialogOpen;
		EventsManager.onLevelDialogCloseE	-= OnDialogClose;
		EventsManager.onUnlockChapterE		-= OnChapterUnlocked;
	}

	void OnDialogOpen () {
		dialogIsShowing = true;
	}

	void OnDialogClose () {
		dialogIsShowing = false;
	}

	void OnChapterUnlocked (int chapterNum) {
		if (chapterNum == levelNum) {
			// Undoes the locked look from Start: arrow off, title on and both sprites back to full
			// white.
			arrow.active	= false;
			titleText.active= true;
			house.GetComponent<tk2dSprite>().color		= new Color(1f, 1f, 1f, 1f);
			this.gameObject.GetComponent<tk2dSprite>().color	= new Color(1f, 1f, 1f, 1f);
		}
	}

	// Use this for initialization
	void Start () {
		// Stars needed to unlock each chapter, indexed by levelNum, so levelNum must be 0 to 4
		// when the chapter is locked.
		int[] unlockStarTable = { 0, 15, 45, 85, 120 };

		chapterPrefab					= Resources.Load("WorldMap/ChapterSelect") as GameObject;
		levelPrefab						= Resources.Load("WorldMap/LevelDialog") as GameObject;
		chapterScreenPos				= new Vector3(0f, 0f, 100f);

		// go back to shop if needed
		if (LevelData.Instance.goToLevelShop && GameData.Instance.purchasedResto[LevelData.Instance.chapter] && !dialogIsShowing) {
			Vector3 spawnPos	= new Vector3(0f, 25f, 100f);
			dialog		= Instantiate(levelPrefab, spawnPos, this.gameObject.transform.rotation) as GameObject;
			EventsManager.OnLevelDialogOpen();
		}

		if (!GameData.Instance.unlockedChapters[levelNum]) {
			 titleText.active		= false;
			 house.GetComponent<tk2dSprite>().color		= new Color(0f, 0f, 0f, 1f);
			 this.gameObject.GetComponent<tk2dSprite>().color	= new Color(0f, 0f, 0f, 0f);

			// turn off arrow if not reaching the star requirement
			if (unlockStarTable[levelNum] > GameData.Instance.star) {
				arrow.active	= false;
			}
		}
		else {
			arrow.active	= false;
		}
	}

	void Pressed (Vector2 pos) {
		Ray ray		= Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			if (hit.collider.gameObject == this.gameObject && !dialogIsShowing) {
				buttonIsPressed	= true;
				// Scale 0.35 marks the pressed state; Unpressed returns it to 0.3.
				this.gameObject.transform.localScale	= new Vector3(0.35f, 0.35f, 1f);
			}
		}
	}
	
	void Unpressed (Vector2 pos) {
		Ray ray		= Camera.main.ScreenPointToRay(pos);
		// The scale is restored on any release after a press, even one that ends off this city.
		if (buttonIsPressed) {
			this.gameObject.transform.localScale	= new Vector3(0.3f, 0.3f, 1f);
		}

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			if (hit.collider.gameObject == this.gameObject && !dialogIsShowing && buttonIsPressed) {
				AudioController.Play("button_next");
	
				// show city selected popup
				LevelData.Instance.chapter	= levelNum;

				string city	= string.Empty;
				switch(LevelData.Instance.chapter) {
					case 0:
						city				= "hakodate";
						break;
					case 1:
						city				= "kitakata";
						break;
					case 2:
						city				= "fukuoka";
						break;
					case 3:
						city				= "sapporo";
						break;
					case 4:
						city				= "tokyo";
						break;
				}

				// With purchasedResto set for the chapter the level dialog opens; otherwise
				// chapter select opens at chapterScreenPos.
				if (GameData.Instance.purchasedResto[LevelData.Instance.chapter] && !dialogIsShowing) {
					Vector3 spawnPos	= new Vector3(0f, 25f, 100f);
					dialog		= Instantiate(levelPrefab, spawnPos, this.gameObject.transform.rotation) as GameObject;
				}
				else if (!dialogIsShowing) {			
					dialog		= Instantiate(chapterPrefab, chapterScreenPos, this.gameObject.transform.rotation) as GameObject;
				}
				EventsManager.OnLevelDialogOpen();
			}
		}
		// Any release ends the press, so a later release needs a new press on this city.
		buttonIsPressed	= false;
	}
}
