/*
 * Manages one slot in a chapter's item shop: it looks up its item data, shows a locked, unlocked
 * or purchased look, and tracks whether it is the selected slot. Slots coordinate only through
 * EventsManager events. A click clears every slot's selection before marking its own, and a
 * purchase check is sent to all slots so only the selected one raises OnPurchaseItem.
 */
using UnityEngine;

public class ShopItemButton : MonoBehaviour {

    public int category;
    public int itemId;
    public GameObject sprite;
    public GameObject icon;
    public bool isLocked;

    /// <summary>
    /// Item data for this slot, loaded in Start from the current chapter, category and itemId.
    /// </summary>
    ShopItemData.ItemDetails item;
    public bool isSelected;

	// Use this for initialization
	void OnEnable(){
		EventsManager.onClearItemSelectionE += ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE += OnCheckPurchase;
		EventsManager.onUpdateItemButtonE += UpdateItemButton;
	}
	
	void OnDisable(){
		EventsManager.onClearItemSelectionE -= ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE -= OnCheckPurchase;
		EventsManager.onUpdateItemButtonE -= UpdateItemButton;
	}

    void Start()
    {
        item = ShopItemData.Instance.GetItemByCategoryAndId(LevelData.Instance.chapter, category, itemId);

        // Category 0, item 0 is the default selection, so when the shop opens it moves the
        // selector there and fills in the description.
        if (category == 0 && itemId == 0)
        {
            EventsManager.OnLevelShopSelector(transform.position.x, transform.position.y);
            EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc,item.itemPrice, true);

            isSelected = true;
        }

        UpdateItemButton();
    }

    void OnClick()
    {
        AudioController.Play("button_select");
        // Locked items ignore clicks apart from the sound.
        if (GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId])
        {
            EventsManager.OnLevelShopSelector(transform.position.x, transform.position.y);
            // The clear reaches every button, this one included, so isSelected must be set after
            // this call.
            EventsManager.OnClearItemSelection();
           	isSelected = true; 
			// itemId 3 shows the diamond display and passes false as the last description
			// argument; all other items hide it and pass true.
			if(itemId == 3 ){
				EventsManager.OnShowDiamond();
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc,item.itemPrice, false);
			}
			else{
				EventsManager.OnHideDiamond();
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc,item.itemPrice, true);
			}
		}
    }

	void OnCheckPurchase(){

        if (isSelected)
        {
            EventsManager.OnPurchaseItem(category, itemId);  
        }
    }

    void ClearItemSelection()
    {
        isSelected = false;
    }

    /// <summary>
    /// Unlocked slots get the item box and a black icon, and locked slots get the locked box with
    /// the icon hidden. A purchased item then turns the icon white.
    /// </summary>
    void UpdateItemButton()
    {
        if (GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId])
        {
            sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_item");
            icon.active = true;
            icon.GetComponent<tk2dSprite>().spriteId = icon.GetComponent<tk2dSprite>().GetSpriteIdByName(item.itemSpriteID);

            icon.GetComponent<tk2dSprite>().color = Color.black;

            isLocked = false;
        }
        else
        {
            sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_locked");
            icon.active = false;
            isLocked = true;
        }

        if (GameData.Instance.purchasedItems[LevelData.Instance.chapter][category, itemId])
        {
            icon.GetComponent<tk2dSprite>().color = Color.white;
        }

    }
}
