/*
 * Runs one restaurant level: on start it reads the chapter and level from LevelData, sets the
 * starting reputation and time limit, picks chapter-specific sprites, and places the highest
 * purchased tier of each upgrade while setting the matching powerup values. A small state machine
 * then drives the level through Loadout, Intro, Begin, Closing and End, ticked every 0.15 seconds
 * by a CoroutineManager coroutine. The states and the event handlers share the public flags on
 * this object: OnGoPress and the iTween callback chain set flags that the states poll. Reputation
 * is changed by static EventsManager events, is clamped to 0..100, and ends the game at 0. Escape
 * toggles pause through Update.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelController : SingletonMonoBehaviour<LevelController>, ITFSMClient {
	/// <summary>
	/// Starts true; Begin clears it, Update uses it to choose between OnPause and OnResume, and
	/// OnPause refuses to run unless it is false.
	/// </summary>
	public bool gameIsPaused = true;
	/// <summary>
	/// Countdown in seconds. Start sets it to 180 in chapter 6 and 120 otherwise, StartTimer
	/// decrements it, and Begin leaves play once it is at or below 0.
	/// </summary>
	public int gameTimeInSecond;
	/// <summary>
	/// Kept in 0..100 by every handler that changes it; reaching 0 triggers OnGameOver, either from
	/// a handler or from the next FSM tick.
	/// </summary>
	public float reputation;
	
	public GameObject backgroundDay;
	public GameObject backgroundNight;
	public GameObject pantry;
	public GameObject wall;
	public GameObject rack;
	public GameObject table;
	public GameObject heart;
	public GameObject starBar;
	public GameObject loadout;
	
	
	public float moneyEarned;
	public float expenses;
	
	
	public bool bowlIsReady;
	/// <summary>
	/// Set by OnGoPress; the Loadout state polls it to move on to Intro.
	/// </summary>
	public bool loadoutIsClosed;
	/// <summary>
	/// Set by RemoveStartText at the end of the ready/go tween chain; the Intro state polls it to
	/// move on to Begin.
	/// </summary>
	public bool gameIsStarted;
	public bool isClosing;
	public bool isClosed;
	public bool trayIsOpened;
	/// <summary>
	/// Read by Begin and Closing to decide whether play ends straight in End or passes through
	/// Closing first.
	/// </summary>
	public bool restaurantIsEmpty;
	/// <summary>
	/// Loop condition of StartTimer. OnPause clears it, OnResume sets it, and the timer clears it
	/// itself when time runs out.
	/// </summary>
	public bool timerIsRunning;
	public bool repStarAcquired;
	public bool isTutorial;
	
	public GameObject pauseScreen;
	public GameObject gameOverScreen;
	public GameObject summaryScreen;
	
	public GameObject readyText;
	public GameObject lastOrderText;
	public GameObject goButton;
	
	/// <summary>
	/// Loop condition of ExecuteFSM, which sets it to true.
	/// </summary>
	private bool fsmIsRunning;
	
	/// <summary>
	/// The powerup fields are written by UpdateRestaurantUpgrade from the highest purchased tier in
	/// each upgrade slot. They keep their existing value when a slot has no purchase.
	/// </summary>
	public float powerupPatience;
	public float powerupProfit;
	public float powerupReputation;
	public float powerupRespawn;
	public float powerupRecycle;
	public int trashcanLevel;
	
	[HideInInspector]
	public bool repBoostEnabled;
	[HideInInspector]
	public bool coinBoostEnabled;
	[HideInInspector]
	public bool ochaBoostEnabled;

	
	/// <summary>
	/// Current and previous state for the ITFSMClient interface; this class reads and writes them
	/// only through these plain accessors.
	/// </summary>
	private TFSMState currentState;
	public TFSMState CurrentState {
		get { return currentState; }
		set { currentState = value; }
	}

	private TFSMState previousState;
	public TFSMState PreviousState {
		get { return previousState; }
		set { previousState = value; }
	}
	
	/// <summary>
	/// Entry to the ready/go sequence, reached from onStartGameE or from Intro when a level has no
	/// newspaper. Time.timeScale is set back to 1 first because iTween runs on scaled time by
	/// default, so the tweens would not advance at 0. The text slides to local y 0 over 1 second
	/// after a 1-second delay; iTween then calls ShowGoText by name on this object.
	/// </summary>
	void ShowReadyText() {
		Time.timeScale = 1.0f;
		iTween.MoveTo(readyText, iTween.Hash("y", 0f, "time", 1.0f, "delay", 1.0f, "isLocal", true, "easetype", "easeOutExpo", 
			"looptype", "none", "oncomplete", "ShowGoText", "oncompletetarget", gameObject));
	}
	
	void ShowGoText() {
		// Swaps the same sprite to the "start" frame and scales it to 1.5; on completion
		// RemoveStartText runs, which ends the chain.
		readyText.GetComponent<tk2dSprite>().spriteId = readyText.GetComponent<tk2dSprite>().GetSpriteIdByName("start"); 
		iTween.ScaleTo(readyText, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.5f, "easetype", "easeOutExpo",
			 "looptype", "none", "oncomplete", "RemoveStartText", "oncompletetarget", gameObject));
	}
	
	void RemoveLastOrderText() {
		// Completion callback of the tween started in Closing. It moves the last-order text to y
		// 500 over 1 second, with no isLocal option.
		iTween.MoveTo(lastOrderText, iTween.Hash("y", 500f, "time", 1.0f)); 
	}
	
	void RemoveStartText () {
		// Setting gameIsStarted here lets the Intro state move on to Begin on its next tick.
		readyText.active = false;
		gameIsStarted = true;
		AudioController.Play ("boiling_soup");
	}
	
	/// <summary>
	/// The events are static, so every subscription made here is removed in OnDisable. Without
	/// that, a disabled or destroyed controller would keep receiving them after a scene reload.
	/// </summary>
	void OnEnable() {
		EventsManager.onStartGameE += ShowReadyText;
		// The end of the tutorial starts the FSM. This is the only path that starts it for level
		// index 0, because Start skips StartFSM there.
		EventsManager.onTutorialEndE += StartFSM;
		EventsManager.onReduceHalfHealthE += OnReduceHalfHealth;
		EventsManager.onModifyCustomerRepE += OnCustomerRepModify;
	}
	
	void OnDisable() {
		EventsManager.onStartGameE -= ShowReadyText;
		EventsManager.onTutorialEndE -= StartFSM;
		EventsManager.onReduceHalfHealthE -= OnReduceHalfHealth;
		EventsManager.onModifyCustomerRepE -= OnCustomerRepModify;
	}

	/// <summary>
	/// Chapter is zero-based while the sprite names are one-based. For example, chapter 2 selects
	/// "day_3", "night_3", "table_3", "wall_3", "rack_3" and "servingtable_3".
	/// </summary>
	void Start() {
		if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0){
			reputation = 100;
		}else{
			reputation = 50;
		}
		
		if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 6){
			gameTimeInSecond = 180;
		}else{
			gameTimeInSecond = 120;
		}
		
		//background
		tk2dSprite sprite = backgroundDay.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("day_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		sprite = backgroundNight.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("night_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		
		//environment
		sprite = pantry.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("table_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		sprite = wall.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("wall_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		sprite = rack.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("rack_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		sprite = table.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("servingtable_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1));
		
		sprite = heart.GetComponent<tk2dSprite>();
		
		// Vector3 is a struct, so the position is copied, only x is changed, and the copy is
		// written back below; y and z stay as they were.
		Vector3 starBarPosition = starBar.transform.position;
		
		// Chapters 0 and 1 use "heart-top-3" with the star bar at x 2225, chapters 2 and 3 use
		// "heart-top-4" at x 2232, and every later chapter uses "heart-top-5" at x 2238.
		if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0 ||
			SingletonMonoBehaviour<LevelData>.Instance.chapter == 1){
			sprite.spriteId = sprite.GetSpriteIdByName("heart-top-3");
			starBarPosition.x = 2225f;
		} else if (SingletonMonoBehaviour<LevelData>.Instance.chapter == 2 ||
			SingletonMonoBehaviour<LevelData>.Instance.chapter == 3){
			sprite.spriteId = sprite.GetSpriteIdByName("heart-top-4");
			starBarPosition.x = 2232f;
		} else {
			sprite.spriteId = sprite.GetSpriteIdByName("heart-top-5");
			starBarPosition.x = 2238f;
		}
	
		starBar.transform.position = starBarPosition;
		
		//item
		UpdateRestaurantUpgrade();
		
		// Level index 0 closes the loadout without starting the FSM, which waits for
		// onTutorialEndE. A competition closes the loadout and starts the FSM, so Loadout passes
		// on its first tick. Any other level starts in Loadout and waits until loadoutIsClosed is
		// set.
		if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0) {	
			OnGoPress();
		} else {
			if(SingletonMonoBehaviour<LevelData>.Instance.isCompetition) {
				OnGoPress();
				StartFSM();
			} else {
				StartFSM();
			}
		}
		
		EventsManager.OnAnalyticsCheckCurrentScene();
	}
	
	void Update() {
		// Escape toggles pause. OnResume has no guard of its own, so this branch is the check for
		// it.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!gameIsPaused) {
				OnPause();
			} else {
				OnResume();
			}
		}
	}
	
	/// <summary>
	/// Purchases for the current chapter. The code reads it as five upgrade slots (first index) by
	/// four tiers (second index, 0 lowest).
	/// </summary>
	private bool [,] itemArray;
	private GameObject powerupPrefab;

	private GameObject Lamp1;
	private GameObject Lamp2;
	private GameObject Fan;
	private GameObject Special;	
	private GameObject Manekineko;

	private Vector3 itemPos;
	
	//load object and update
	private void UpdateRestaurantUpgrade() {
		itemArray = SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter];
		// One prefab serves every upgrade; each instance is told which animation clip to play,
		// with the tier's number as the suffix.
		powerupPrefab = Resources.Load("Shop/powerup") as GameObject;
		 
		for (int i=0; i < 5; i++) {
			for (int j=3; j >= 0; j--) {
				if (itemArray[i, j]) {
					// Slot 0 holds the lights. Chapters 0 and 1 place a pair at mirrored x
					// positions, while later chapters place a single centred object.
					if (i == 0) {
						if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0) {
							itemPos = new Vector3(-265f, 205f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("lantern_" + (j+1));
							//kanan

							itemPos = new Vector3(385f, 205f, 800f);
							Lamp2 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp2.GetComponent<tk2dSpriteAnimator>().Play("lantern_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1) {
							itemPos = new Vector3(-155f, 275f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("lamp_" + (j+1));

							itemPos = new Vector3(155f, 275f, 800f);
							Lamp2 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp2.GetComponent<tk2dSpriteAnimator>().Play("lamp_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2) {
							itemPos = new Vector3(0f, 286f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;							
							// The clip name carries both the chapter and the tier. For example,
							// chapter 2 at tier index 1 plays "ambient_3_2".
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1) + "_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3) {
							itemPos = new Vector3(0f, 286f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1) + "_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4) {
							itemPos = new Vector3(0f, 253f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1) +  "_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5) {
							itemPos = new Vector3(0f, 253f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1) + "_" + (j+1));
						} else {
							itemPos = new Vector3(0f, 253f, 800f);
							Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter+1) + "_"  + (j+1));
						}
						
						// Profit bonus by tier: 0.10, 0.20, 0.30, 0.50.
						if(j == 0) {
							powerupProfit = 0.10f;
						} else if(j == 1) {
							powerupProfit = 0.20f;
						} else if(j == 2) {
							powerupProfit = 0.30f;
						} else if(j == 3) {
							powerupProfit = 0.50f;
						}
					}
					
					// Slot 1 is placed at z 810 like the other decorations, with a clip chosen per
					// chapter: "fan_" for chapters 0 to 2 and "ac_" after that.
					if (i == 1) {
						if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0) {
							itemPos = new Vector3(-400f, 120f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1) {
							itemPos = new Vector3(-370f, 120f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2) {
							itemPos = new Vector3(-375f, 120f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3) {
							itemPos = new Vector3(-165f, 220f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4) {
							itemPos = new Vector3(0f, 245f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5) {
							itemPos = new Vector3(-200f, 230f, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j+1));
						} else {
							itemPos = new Vector3(0f, 245, 810f);
							Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j+1));
						}
											
						// Applied to whichever fan or AC instance was just spawned, whatever the
						// chapter.
						Fan.GetComponent<tk2dSprite>().FlipX = true;
						
						// Patience bonus by tier: 2, 4, 6, 10.
						if(j == 0) {
							powerupPatience = 2f;
						} else if(j == 1) {
							powerupPatience = 4f;
						} else if(j == 2) {
							powerupPatience = 6f;
						} else if(j == 3) {
							powerupPatience = 10f;
						}
					}
					
					// Slot 2 is one decoration per chapter, and chapter 6 and above fall through
					// to the "tv_" clip.
					if (i == 2) {
						if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 0) {
							itemPos = new Vector3(-325f, 75f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("bookshelves_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 1) {
							itemPos = new Vector3(382f, 175f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("painting_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 2) {
							itemPos = new Vector3(165f, 95f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("aquarium_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 3) {
							itemPos = new Vector3(115f, 130f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("poster_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 4) {
							itemPos = new Vector3(-250f, 105f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("jukebox_" + (j+1));
						} else if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5) {
							itemPos = new Vector3(-175f, 130f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("fountain_" + (j+1));
						} else {
							itemPos = new Vector3(0f, 150f, 810f);
							Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
							Special.GetComponent<tk2dSpriteAnimator>().Play("tv_" + (j+1));
						}
						
						// Reputation bonus multiplier by tier: 0.2, 0.4, 0.6, 1.0.
						// OnCustomerRepModify and AddReputationBonus read it.
						if(j == 0) {
							powerupReputation = 0.2f;
						} else if(j == 1) {
							powerupReputation = 0.4f;
						} else if(j == 2) {
							powerupReputation = 0.6f;
						} else if(j == 3) {
							powerupReputation = 1.0f;
						}
					}
					
					if (i == 3) {
						// Slot 3 sits at z 250, nearer than the z 800 to 810 decorations, and is
						// raised to y 95 only in chapter 5.
						if(SingletonMonoBehaviour<LevelData>.Instance.chapter == 5) {
							itemPos = new Vector3(390f, 95f, 250f);
						} else {
							itemPos = new Vector3(390f, 75f, 250f);
						}
						Manekineko = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
						
						// Respawn bonus by tier: 1, 2, 3, 5.
						if(j == 0) {
							powerupRespawn = 1f;
						} else if(j == 1) {
							powerupRespawn = 2f;
						} else if(j == 2) {
							powerupRespawn = 3f;
						} else if(j == 3) {
							powerupRespawn = 5f;
						}
						Manekineko.GetComponent<tk2dSpriteAnimator>().Play("cat_" + (j+1));
					}
					
					// Slot 4 spawns nothing here. It only sets the recycle fraction (0.2, 0.4,
					// 0.6, 1.0) and a trashcan level equal to the tier index plus 1.
					if (i == 4) {
						if(j == 0) {
							powerupRecycle = 0.2f;
							trashcanLevel = 1;
						} else if(j == 1) {
							powerupRecycle = 0.4f;
							trashcanLevel = 2;
						} else if(j == 2) {
							powerupRecycle = 0.6f;
							trashcanLevel = 3;
						} else if(j == 3) {
							powerupRecycle = 1.0f;
							trashcanLevel = 4;
						}
					}
					
					// Leaves the tier loop after the highest owned tier, so lower tiers of the
					// same slot are neither spawned nor applied.
					break;
				}
			}
		}			
	}
	
	/// <summary>
	/// Registers all five nested states against this type, puts this client into Loadout, and
	/// starts the tick loop.
	/// </summary>
	private void StartFSM() {
		TFSM.Instance.RegisterState<Loadout>(typeof(LevelController));
		TFSM.Instance.RegisterState<Intro>(typeof(LevelController));
		TFSM.Instance.RegisterState<Begin>(typeof(LevelController));
		TFSM.Instance.RegisterState<Closing>(typeof(LevelController));
		TFSM.Instance.RegisterState<End>(typeof(LevelController));
		
		TFSM.Instance.SetState(this, typeof(Loadout));
		CoroutineManager.StartCoroutine(ExecuteFSM());
	}
	
	/// <summary>
	/// On each tick the current state's logic runs, the loop waits 0.15 seconds, and then
	/// reputation is checked. A drop to 0 is therefore caught within one tick. OnGameOver and
	/// OnReset end the loop through CoroutineManager.DestroyAllCoroutines.
	/// </summary>
	IEnumerator ExecuteFSM() {
		fsmIsRunning = true;
		while(fsmIsRunning) {
			TFSM.Instance.Execute(this);
			yield return new CoroutineManager.WaitForSeconds(0.15f);
			if(reputation <= 0){
				OnGameOver();
			}
		}
	}
	
	/// <summary>
	/// Freezes game time, marks the level paused and closed, and stops the FSM and timer
	/// coroutines. The game-over count it raises is reported and reset by OnReturnMenu.
	/// </summary>
	void OnGameOver() {
		Time.timeScale = 0;
		gameIsPaused = true;
		isClosed = true;
		SingletonMonoBehaviour<LevelData>.Instance.numGameover++;
		CoroutineManager.DestroyAllCoroutines();
		if(gameOverScreen){
			gameOverScreen.SetActive(true);
		}
	}
	
	void OnReduceHealth() {
		// Subtracts one bar of reputation, using the chapter's singleBarLength. For example, a bar
		// of 20 takes reputation from 50 to 30.
		reputation -= SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter];
		reputation = Mathf.Clamp(reputation, 0f, 100f);
		if(reputation <= 0){
			OnGameOver();
		}
	}
	
	void OnReduceHalfHealth() {
		// Half a bar. For example, a bar of 20 takes reputation from 50 to 40.
		reputation -= SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]/2f;
		reputation = Mathf.Clamp(reputation, 0f, 100f);
		if(reputation <= 0){
			OnGameOver();
		}
	}
	
	/// <summary>
	/// State 0 costs one full bar. States 1, 2 and 3 earn a sixth, a third and half a bar. Any
	/// other value leaves repValue at 0 but still takes the gain branch. For example, with a bar of
	/// 30, state 3 adds 15, or 22.5 with repBoostEnabled.
	/// </summary>
	void OnCustomerRepModify (int customerState) {
		float repValue = 0;
		switch(customerState) {
		case (3):
			repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]/2f;
			break;
		case (2):
			repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]/3f;
			break;
		case (1):
			repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter]/6f;
			break;
		case (0):
			repValue = SingletonMonoBehaviour<LevelData>.Instance.singleBarLength[SingletonMonoBehaviour<LevelData>.Instance.chapter];
			break;
		default:
			break;
		}
		
		if(customerState == 0) {
			reputation -= repValue;
		} else {
			if(SingletonMonoBehaviour<LevelController>.Instance.repBoostEnabled){
				reputation += repValue*1.5f;
			}else{
				reputation += repValue;
			}
			
			// The bonus is based on the unboosted repValue. For example, repValue 15 with
			// powerupReputation 0.4 later adds 6.
			if (SingletonMonoBehaviour<LevelController>.Instance.powerupReputation > 0) {
					// A zero-distance MoveBy acts as a 0.3-second timer whose completion calls
					// AddReputationBonus with repValue.
					iTween.MoveBy(gameObject, iTween.Hash("x", 0f,
	                "time", 0.3f,
	                "oncompletetarget", gameObject,
	                "oncomplete", "AddReputationBonus",
	                "oncompleteparams", repValue));
			}
		}
		
		// Runs after both branches, so a loss below 0 lands exactly on 0 and ends the game.
		reputation = Mathf.Clamp(reputation, 0f, 100f);
		if(reputation <= 0){
			OnGameOver();
		}
	}
	
	/// <summary>
	/// Reads powerupReputation again when the delayed tween finishes, then clamps the result to
	/// 0..100.
	/// </summary>
	void AddReputationBonus(float bonus) {
		if (SingletonMonoBehaviour<LevelController>.Instance.powerupReputation > 0) {
			reputation += bonus * SingletonMonoBehaviour<LevelController>.Instance.powerupReputation;
			reputation = Mathf.Clamp(reputation, 0f, 100f);
		}
	}
	
	void OnPause() {
		// Pausing is refused while summaryScreen refers to a live object or the game is already
		// paused. The timer loop is also stopped through timerIsRunning.
		if (!summaryScreen && !gameIsPaused) {
			AudioController.Play("button_next");
			timerIsRunning = false;
			Time.timeScale = 0;
			gameIsPaused = true;
			pauseScreen.SetActive(true);
		}
	}
	
	void OnReturnMenu() {
		AudioController.Play("button_next");
		
		// Reports the one-based chapter, the level and the game-over count before resetting the
		// count to 0.
		EventsManager.OnAnalyticsCheckGameover(SingletonMonoBehaviour<LevelData>.Instance.chapter+1, SingletonMonoBehaviour<LevelData>.Instance.level, SingletonMonoBehaviour<LevelData>.Instance.numGameover);
		SingletonMonoBehaviour<LevelData>.Instance.numGameover = 0;
		
		// Time.timeScale is global and carries over scene loads, so it is restored before leaving
		// a paused or game-over scene.
		Time.timeScale = 1;
		Application.LoadLevel ("RCWorldMap");
	}
	
	void OnReset() {
		AudioController.Play("button_next");
		Time.timeScale = 1;
		// Stops the FSM and timer loops, and restores time scale, before RCGame is loaded again.
		CoroutineManager.DestroyAllCoroutines();
		Application.LoadLevel ("RCGame");
	}

	/// <summary>
	/// Undoes OnPause: the timer flag is set again, time runs at normal speed, and the pause screen
	/// is hidden.
	/// </summary>
	void OnResume() {
		AudioController.Play("button_next");
		timerIsRunning = true;
		Time.timeScale = 1;
		gameIsPaused = false;
		pauseScreen.SetActive(false);
	}
	
	void OnGoPress() {
		AudioController.Play("button_next");
		// Destroys the loadout object and sets the flag that the Loadout state polls.
		Destroy(loadout);
		loadoutIsClosed = true;
		goButton.active = false;
		
		EventsManager.UpdateOcha();
	}

	/// <summary>
	/// The first decrement happens before any wait. Starting from 120, the value is 119 at once and
	/// reaches 0 after 119 one-second waits, which also ends the loop.
	/// </summary>
	IEnumerator StartTimer() {
		timerIsRunning = true;
		while(timerIsRunning){
			gameTimeInSecond-- ;
			if(gameTimeInSecond <= 0){
				timerIsRunning = false;
			}
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Waiting state. A null result from ExecuteStateLogic asks for no transition; returning Intro
	/// happens once the loadout is closed.
	/// </summary>
	public class Loadout : TFSMState {
		public Loadout() {}
		public override void PrepareToExecute(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
		}
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
			if(levelController.loadoutIsClosed) {
				Debug.Log("masuk intro");
				return typeof(Intro);
			}
			return null;
		}
		public override void ExecutionDone(ITFSMClient obj) {
		}
	}
	
	public class Intro : TFSMState {
		public Intro() {}
		public override void PrepareToExecute(ITFSMClient obj) {
			// Spawns the newspaper prefab at z 25. Levels 7, 12, 20, 23, 33 and 40 get their own
			// sprite and a crunch sound, and the ready sequence is left to onStartGameE. Every
			// other level destroys the newspaper at once and starts the ready sequence itself.
			LevelController levelController = (LevelController) obj;
			
			//Spawn intro sprite
			GameObject introSprite;
			GameObject pfIntroSprite = Resources.Load("UI/Newspaper") as GameObject;
			
			Vector3 placeImageAt = new Vector3( 0f, 0f, 25f );
			introSprite = Instantiate(pfIntroSprite, placeImageAt, levelController.transform.rotation) as GameObject;

			if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 7) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("monk-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 12) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bule-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 20) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("sadako-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 23) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("yakuza-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 33) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("sumo-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 40) {
				introSprite.GetComponent<tk2dSprite>().spriteId = introSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("idol-newspaper");
				
				AudioController.Play("newspaper-crunching");
			} else {
				Destroy(introSprite);
				levelController.ShowReadyText();
			}
		}
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
			// The state stays here until the tween chain ending in RemoveStartText has run.
			if(levelController.gameIsStarted) {
				return typeof(Begin);
			}
			return null;
		}
		public override void ExecutionDone(ITFSMClient obj) {
		}
	}
	
	public class Begin : TFSMState {
		public Begin() {}
		/// <summary>
		/// Clears the tutorial flag, raises the spawn event, unpauses, and starts the one-second
		/// countdown coroutine.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj) {
			Debug.Log("masuk begin");
			LevelController levelController = (LevelController) obj;
			levelController.isTutorial = false;
			EventsManager.OnStartSpawn();
			levelController.gameIsPaused = false;
			CoroutineManager.StartCoroutine(levelController.StartTimer());
		}
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
			// When time is up, the level goes to Closing while customers remain and to End once
			// the restaurant is empty.
			if(levelController.gameTimeInSecond <= 0 && !levelController.restaurantIsEmpty) {
				return typeof(Closing);
			} else if(levelController.gameTimeInSecond <= 0 && levelController.restaurantIsEmpty) {
				return typeof(End);
			}
			return null;
		}
		public override void ExecutionDone(ITFSMClient obj) {
		}
	}
	
	public class Closing : TFSMState {
		public Closing() {}
		/// <summary>
		/// Marks closing and raises the closing event. The last-order text slides in only while
		/// customers remain, and its tween then calls RemoveLastOrderText.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
			levelController.isClosing = true;
			EventsManager.OnClosingTime();
			if(!levelController.restaurantIsEmpty) {
				iTween.MoveTo(levelController.lastOrderText, iTween.Hash("y", 0f, "time", 1.0f, "delay", 1.0f, "isLocal", true, "easetype", "easeOutExpo", "looptype", "none", "oncomplete", "RemoveLastOrderText", "oncompletetarget", levelController.gameObject));
			}
		}
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;
			// Waits for the restaurant to empty before ending.
			if(levelController.restaurantIsEmpty) {
				return typeof(End);
			}	
			return null;
		}
		public override void ExecutionDone(ITFSMClient obj) {
		}
	}
	
	public class End : TFSMState {
		public End() {}
		/// <summary>
		/// Shows an ad unless ads were removed, plays the fanfare, spawns the summary screen at x
		/// 2415, and stops game time.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj) {
			LevelController levelController = (LevelController) obj;

			if(!SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds) {
				SingletonMonoBehaviour<AdsManager>.Instance.DisplayAds();
			}

			AudioController.Play("win_fanfare");
			
			GameObject pfSummaryScreen = Resources.Load("UI/SummaryScreen") as GameObject;
			Vector3 spawnPosition = new Vector3(2415f, 375f, 50f);
			
			Instantiate(pfSummaryScreen, spawnPosition, levelController.gameObject.transform.rotation);
			Time.timeScale = 0f;
			levelController.gameIsPaused = false;
		} 
		/// <summary>
		/// Terminal state: it never requests a transition, so later ticks stay here.
		/// </summary>
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			return null;
		}
		public override void ExecutionDone(ITFSMClient obj) {
		}
	}
}
