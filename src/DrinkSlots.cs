/*
 * Runs one drink station. A tap queues a drink, a polling loop brews queued drinks into stock one
 * at a time, and a drag spawns a Drink from stock. Pressed and Unpressed add to drinkQueueLength,
 * CheckDrinkQueue starts BuyDrink while isCreating guards against overlap, and each brew moves one
 * unit from the queue into ingredientQuantity. OnDraggingStart spawns the drink and OnDragging
 * moves it. DragEnded raises the event the Drink answers, then removes any leftover object. Two
 * coroutines refresh labels and the lid every 0.1 seconds until OnDisable clears their flags.
 */
using UnityEngine;
using System.Collections;

public class DrinkSlots : MonoBehaviour {
	
	public GameObject quantityLabel;
	public GameObject queueQuantityLabel;
	public GameObject Lid;
	public tk2dTextMesh quantityTextMesh;
	public bool updateQuantityIsRunning = false;
	public bool checkQueueIsRunning = false;
	private GameObject drink;
	private GameObject drinkObj;
	public int ingredientQuantity;
	public GameObject productImage;
	public bool ingredientIsCreated = false;
	public bool isDraggingIngredient = false;
	public bool slotIsPressed = false;
	public GameObject rackController;
	public int slotNumber = 0;
	private tk2dSprite sprite;
	private string spriteName;
	private bool isCreating = false;
	private int drinkQueueLength = 0;
	private int ingredientDragIndex = -1;

	void Start () {
		bool insufficientSlot = false;
		// Chapter 0 allows slots 0 to 3, chapter 1 up to 4 and chapter 2 up to 5; e.g. slot 4 in
		// chapter 0 is locked, and other chapters lock none.
		if (slotNumber > 3 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 0){
			insufficientSlot = true;
		}else if (slotNumber > 4 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 1){
			insufficientSlot = true;
		}else if (slotNumber > 5 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 2){
			insufficientSlot = true;
		}
		if (insufficientSlot){
			// A locked slot has no collider, so the gesture handlers' raycasts never hit it, and
			// its lid stays shown.
			gameObject.collider.enabled = false;
			quantityLabel.active = false;
			queueQuantityLabel.active = false;
			Lid.active = true;
		}else{
			// The product sprite is looked up by "drink_" plus this slot's recipe name,
			// lowercased.
			spriteName = "drink_" + SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
			spriteName = spriteName.ToLower();
			sprite = productImage.GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
		
			drink = Resources.Load("Drinks/Drinks") as GameObject;
		
			quantityTextMesh = quantityLabel.GetComponent<tk2dTextMesh>();		
			CoroutineManager.StartCoroutine(UpdateDrinkQuantity());
			CoroutineManager.StartCoroutine(CheckDrinkQueue());
		}
	}
	
	void OnEnable(){
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		EventsManager.onDrinkFinishProcessingE += OnDrinkFinish;
	}
	
	void OnDisable(){
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		EventsManager.onDrinkFinishProcessingE -= OnDrinkFinish;
		updateQuantityIsRunning = false;
		checkQueueIsRunning = false;
	}
	
	void Pressed(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		RaycastHit hit;
		// Only marks the press; the queue changes on release, so a press that turns into a drag
		// does not queue.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity) && !ingredientIsCreated && hit.collider.gameObject == this.gameObject && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused){
			slotIsPressed = true;
		}
	}
	
		
	void Unpressed(Vector2 pos){
		if (!isDraggingIngredient && slotIsPressed && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused){
			ingredientIsCreated = false;
			slotIsPressed = false;
			// Queue and stock together are capped at 3; e.g. stock 1 and queue 1 make 2, so the
			// queue grows to 2, but stock 2 and queue 1 make 3 and nothing is added.
			if (drinkQueueLength + ingredientQuantity < 3) {
				drinkQueueLength ++;
			}
			Debug.Log(drinkQueueLength);
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo){
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
		RaycastHit hit;
		// A drag starts only with stock above zero and no brew in progress.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity) && !ingredientIsCreated && hit.collider.gameObject == this.gameObject && ingredientQuantity > 0 && !isCreating && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused){					
			Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175f));		
			drinkObj = Instantiate(drink, vec, transform.rotation) as GameObject;
			drinkObj.GetComponent<Drink>().drinkName = SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
			drinkObj.GetComponent<tk2dSprite>().spriteId = drinkObj.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
			drinkObj.GetComponent<Drink>().drinkSlot = this.gameObject;
			ingredientIsCreated = true;
			
			isDraggingIngredient = true;
			
			ObjToCursor(dragInfo);
			// Remembers the touch index so move and end events from other fingers are ignored; -1
			// means no drag.
			ingredientDragIndex = dragInfo.index;
			// Clearing the press here stops the release after this drag from also queuing a drink.
			slotIsPressed = false;
		}
	}
	
	void OnDragging(DragInfo dragInfo){
		if (isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			ObjToCursor(dragInfo);
		}
	}
	
	void ObjToCursor(DragInfo dragInfo){
		Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175f));
		if (drinkObj != null){
			drinkObj.transform.position = vec;
		}
	}
	
	void OnDraggingEnd(DragInfo dragInfo){
		if (isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			CoroutineManager.StartCoroutine(DragEnded());
			isDraggingIngredient = false;
			ingredientDragIndex = -1;
		}
	}
	
	IEnumerator DragEnded()
	{
		Debug.Log("masuk sini cukimai");
		EventsManager.OnDrinkDragEnd();
		// The short wait lets the Drink handle the event first, possibly lowering this slot's
		// stock and destroying itself, before any remaining object is removed here.
		yield return new CoroutineManager.WaitForSeconds(.1f);
		if (drinkObj != null){
			Destroy(drinkObj.gameObject);	
		}
		ingredientIsCreated = false;
	}
	
	IEnumerator UpdateDrinkQuantity(){
		updateQuantityIsRunning = true;
		while (updateQuantityIsRunning){
			quantityTextMesh.text = ingredientQuantity.ToString();		
			quantityTextMesh.Commit();			
			queueQuantityLabel.GetComponent<tk2dTextMesh>().text = drinkQueueLength.ToString();
			queueQuantityLabel.GetComponent<tk2dTextMesh>().Commit();
			// The queue label is only switched on when more than one drink waits; CheckDrinkQueue
			// hides it again.
			if (drinkQueueLength > 1){
				queueQuantityLabel.active = true;
			}
			yield return new CoroutineManager.WaitForSeconds(.1f);
		}
	}
	
	IEnumerator BuyDrink(){
		// One brew takes one second, after which a unit moves from the queue into stock and the
		// next brew may start.
		yield return new CoroutineManager.WaitForSeconds(1);
		ingredientQuantity ++;
		drinkQueueLength --;
		isCreating = false;
		if (SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0){
			SingletonMonoBehaviour<TutorialController>.Instance.drinkHasCreated = true;	
		}
	}
	
	void OnDrinkFinish(){
		if (drinkObj){
			Destroy(drinkObj);
			ingredientIsCreated = false;
		}	
	}
	
	IEnumerator CheckDrinkQueue(){
		checkQueueIsRunning = true;
		while (checkQueueIsRunning){
			// Starts at most one brew at a time; isCreating stays set until BuyDrink finishes.
			if (drinkQueueLength > 0 && !isCreating){
				GameObject loadingBarPrefab = (GameObject) Resources.Load("UI/LoadingBar");
				Vector3 barPos = new Vector3(transform.position.x, transform.position.y + 50, transform.position.z - 30);
				GameObject loadingBar = Instantiate(loadingBarPrefab, barPos, transform.rotation) as GameObject;
				loadingBar.transform.parent = gameObject.transform;
				loadingBar.GetComponent<LoadingBarController>().StartLoading(1);
				isCreating = true;
				Lid.active = true;
				CoroutineManager.StartCoroutine(BuyDrink());
				AudioController.Play("make_drink");
			}

			// Hides the queue label when idle or when at most one drink is queued.
			if (!isCreating || drinkQueueLength == 1 || drinkQueueLength == 0){
				queueQuantityLabel.active = false;
			}
			// The lid opens only once nothing is brewing and nothing is queued.
			if (!isCreating && drinkQueueLength == 0){
				Lid.active = false;
			}
			yield return new CoroutineManager.WaitForSeconds(.1f);
		}
	}

}
