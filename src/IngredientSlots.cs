/*
 * Runs one ingredient rack slot. It picks its sprite and prefab from the current chapter's
 * ingredient list, where -1 marks an unused slot. A press spawns an ingredient that follows the
 * drag, and the release raises the drag-end event if the bowl is ready. Slots 0 to 5 hold regular
 * ingredients whose rack sprite shows how much is left. Slots 6 and up are soup slots with a lid
 * that opens when the game or tutorial starts.
 */
using UnityEngine;
using System.Collections;

public class IngredientSlots : MonoBehaviour {
	
	public int ingredientID;	
	private GameObject levelController;
	private LevelController lvlController;	
	private GameObject ingredient;
	private GameObject ingredientObj;
	public int ingredientQuantity;
	public GameObject lid;
	public GameObject soupAnim;
	private bool ingredientIsCreated = false;
	private bool isDraggingIngredient = false;
	private bool slotIsPressed = false;	
	public GameObject rackController;
	public int slotNumber = 0;
	private tk2dSprite sprite;
	private string spriteName;
	private int ingredientDragIndex = -1;
	
	void Awake(){
		levelController = GameObject.FindGameObjectWithTag("GameController");
		lvlController = levelController.GetComponent<LevelController>();
	}
	
	void OnEnable(){
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		EventsManager.onStartSpawnE += OnStartGame;
		EventsManager.onTutorialStartE += OnStartGame;
	}
	
	void OnDisable(){
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		EventsManager.onStartSpawnE -= OnStartGame;
		EventsManager.onTutorialStartE -= OnStartGame;
	}
	
	void OnStartGame(){
		// An active soup slot slides its lid up 50 units while fading it out over half a second.
		// iTween calls Fading and DeactivateSoupLid by name, so renaming them breaks this. An
		// unused soup slot only loses its collider.
		if (slotNumber > 5 && lid && SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] != -1){
			iTween.MoveBy(lid, iTween.Hash("y", 50f, "time", .5f));
			iTween.ValueTo(lid, iTween.Hash("from", 1f, "to", 0f, "time", .5f, "onupdate", "Fading", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "oncomplete", "DeactivateSoupLid"));
		}else if (slotNumber > 5 && lid && SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1){
			gameObject.collider.enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		// Every slot starts full at 10, which selects the rack sprite ending in 10.
		ingredientQuantity = 10;
			
		if (slotNumber < 6){
			//if its normal ingredient
			
			if (SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1){
				gameObject.active = false;
			}else{
				ingredientID = SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber];
				string name = SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientID].ToLower();
				if (name == "kobe"){
					name += "_beef";				
				}
				// E.g. slot 2 with ingredient kobe gives "rack_3_kobe_beef", shown as sprite
				// "rack_3_kobe_beef10".
				spriteName = "rack_" + (slotNumber+1) + "_" + name;			
				spriteName = spriteName.ToLower();
				sprite = GetComponent<tk2dSprite>();
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName+ingredientQuantity);
				Debug.Log("sprite name "+ spriteName + ingredientQuantity);
			}
		}else{
			//if its soup
			if (SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1 && soupAnim) {
				soupAnim.active = false;
				gameObject.collider.enabled = false;
			}
		}
		
		// Start does not set ingredientID for soup slots, so their prefab follows the inspector
		// value.
		ingredient = Resources.Load("Ingredients/" + SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientID]) as GameObject;
	}

	protected void Fading (float newAlpha) {
		lid.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, Mathf.Clamp01(newAlpha));	
	}
	
	protected void DeactivateSoupLid () {
		lid.active = false;
	}
	
	void Pressed(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		RaycastHit hit;
		// Unlike the drink slot, the ingredient is spawned on press, and only if stock remains,
		// the game is not paused and the tray is closed.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity) && !ingredientIsCreated && hit.collider.gameObject == this.gameObject && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused && ingredientQuantity > 0 && !SingletonMonoBehaviour<LevelController>.Instance.trayIsOpened){
			
			Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 240f));
			ingredientObj = Instantiate(ingredient, vec, transform.rotation) as GameObject;
			ingredientObj.GetComponent<Ingredients>().ingredientSlot = this.gameObject;
			// List price divided by 10; e.g. 50 gives 5.0.
			float price = SingletonMonoBehaviour<RecipeController>.Instance.ingredientPriceArray[ingredientID] / (10f);
			ingredientObj.GetComponent<Ingredients>().ingredientPrice =  price;
			ingredientIsCreated = true;
			slotIsPressed = true;
		}
	}
	
	void Unpressed(Vector2 pos){
		//clik biasa
		if (!isDraggingIngredient && slotIsPressed){
			// A release without a drag is a plain tap, so the object spawned on press is removed.
			Destroy(ingredientObj.gameObject);
			ingredientIsCreated = false;
			slotIsPressed = false;
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo){
		// Dragging only follows a press that spawned an object on this slot.
		if (slotIsPressed){	
			ObjToCursor(dragInfo);
			ingredientDragIndex = dragInfo.index;
			isDraggingIngredient = true;
			slotIsPressed = false;
		}
	}
	
	void OnDragging(DragInfo dragInfo){
		if (isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			ObjToCursor(dragInfo);
		}
	}
	
	void ObjToCursor(DragInfo dragInfo){
		Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 240f));
		if (ingredientObj != null){
			ingredientObj.transform.position = vec;
		}
	}
	
	void OnDraggingEnd(DragInfo dragInfo){
		if (isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			CoroutineManager.StartCoroutine(DragEnded());
			Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 240f));
			if (ingredientObj != null){
				ingredientObj.transform.position = vec;
			}
			isDraggingIngredient = false;
			ingredientDragIndex = -1;
		}
	}
	
	IEnumerator DragEnded()
	{
		// Raised only when the bowl is ready; either way the held object is removed after 0.1
		// seconds and the rack sprite is refreshed.
		if (lvlController.bowlIsReady){
			EventsManager.OnIngredientDragEnd();	
		}
		yield return new CoroutineManager.WaitForSeconds(.1f);
		if (ingredientObj != null){
			Destroy(ingredientObj.gameObject);	
		}
		ingredientIsCreated = false;
		checkIngredientAmount();
	}
	
	/// <summary>
	/// The sprite changes at 10, 7 and 4, and on slots above 0 at each value below 4; other values
	/// keep the last sprite. At 0, slot 0 shows its base sprite with no number, while other slots
	/// deactivate themselves.
	/// </summary>
	public void checkIngredientAmount(){
		if (slotNumber < 6){
			if (ingredientQuantity == 10){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
				if (!gameObject.active) {
					gameObject.active = true;
				}
			}else if (ingredientQuantity == 0){
				if (slotNumber == 0){
					sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
				}else{
					gameObject.active = false;
				}
			}else if (ingredientQuantity == 7 || ingredientQuantity == 4){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
			}else if (slotNumber > 0 && ingredientQuantity < 4){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
			}
		}
	}
	
}
