/*
 * Represents one ingredient the player can tick for delivery. Its price comes from the chapter's
 * ingredient list. Taps toggle it and adjust ShopController.totalOrder, and a delivery event
 * starts a loading bar on each selected item before every item is unselected.
 */
using UnityEngine;

public class ShopItemController : MonoBehaviour {
	
	public GameObject shopController;
	public GameObject image;
	public GameObject nameText;
	public GameObject priceText;
    public GameObject itemHighlight;
	
	public int shopItemNumber;
	public int ingredientPrice;

    public bool isSelected;
			
	// Use this for initialization
	void OnEnable(){
		Gesture.onMouse1DownE+=Pressed; 
        Gesture.onTouchDownE += Pressed;
		EventsManager.onUnselectShopItemE+=UnselectItems;
		EventsManager.onPurchaseIngredientE+=OnDeliveryPress;
		
	}
	
	void OnDisable(){
		Gesture.onMouse1DownE-=Pressed;
        Gesture.onTouchDownE -= Pressed;
		EventsManager.onUnselectShopItemE-=UnselectItems;
		EventsManager.onPurchaseIngredientE-=OnDeliveryPress;
        
	}
	
	void Start () {
	
		// The chapter's ingredient list maps shopItemNumber to an ingredient index, which then
		// picks the price from ingredientPriceArray.
		ingredientPrice = RecipeController.Instance.ingredientPriceArray[RecipeController.Instance.ingredientList[LevelData.Instance.chapter][shopItemNumber]];
		priceText.GetComponent<tk2dTextMesh>().text = "¥"+ingredientPrice.ToString();
		
		priceText.GetComponent<tk2dTextMesh>().Commit();
		
	}
	
	/// <summary>
	/// For a normal delivery, each selected item gets a loading bar placed 30 above it and 30 lower
	/// in z, parented to the item and started with 5. Every item then clears its highlight and
	/// selection, whatever the delivery type.
	/// </summary>
	void OnDeliveryPress(bool isNormalDelivery){
		if(isNormalDelivery){
			if(isSelected){
				GameObject bar = Resources.Load("UI/LoadingBar") as GameObject;
	       		GameObject barRes;
				Vector3 barPos = new Vector3(transform.position.x,transform.position.y+30,transform.position.z-30);
				barRes = Instantiate(bar,barPos, transform.rotation) as GameObject;
				
				barRes.transform.parent = gameObject.transform;
				
				barRes.GetComponent<LoadingBarController>().StartLoading(5);
			}
		}
		
        if (itemHighlight)
        {
            itemHighlight.active = false;
        }
        isSelected = false;
	}
	
	void UnselectItems(){
        if (itemHighlight)
        {
            itemHighlight.active = false;
        }
		isSelected = false;
	}
	
	/// <summary>
	/// Casts a ray from the pressed screen point and acts only when it hits this object and the
	/// game is not paused. Each tap toggles the selection and adds or subtracts the price; for
	/// example, a price of 200 takes totalOrder from 0 to 200 and back to 0. The tray amount is
	/// then refreshed.
	/// </summary>
	void Pressed(Vector2 pos){
		
		Ray ray  = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {

			if(hit.collider.gameObject == gameObject && !LevelController.Instance.gameIsPaused){

                AudioController.Play("button_select");

                if (!isSelected)
                {
                    itemHighlight.active = true;
                    isSelected = true;
                    shopController.GetComponent<ShopController>().totalOrder += ingredientPrice;
                }
                else
                {
                    itemHighlight.active = false;
                    isSelected = false;
                    shopController.GetComponent<ShopController>().totalOrder -= ingredientPrice;
                }

				EventsManager.UpdateTrayOrderAmount();
			}
			
		}
	}
	

}
