/*
 * Runs the per-chapter upgrade shop screen through static EventsManager events subscribed while
 * enabled. Item selection moves the selector and, once it arrives, raises a selector-complete
 * event; description events fill the name, description and price texts. A purchase event checks
 * ownership and funds in GameData, charges diamonds or money when they suffice, marks the item
 * bought, may unlock the next one and saves. While the premium shop is open, premiumShopIsShowing
 * makes the back, purchase and get-diamond handlers do nothing until the premium-close event
 * clears it.
 */
using UnityEngine;

public class LevelShopController : MonoBehaviour {
	public GameObject		selector;
	public GameObject		selectedHouse;
	public GameObject		levelPanel;
	public GameObject		backButton;
	public GameObject		purchaseButton;
	public GameObject		getDiamondButton;
	public GameObject		diamondIcon;
	public GameObject		itemName;
	public GameObject		itemDesc;
	public GameObject		itemPrice;
	public GameObject		shopCamera;

	bool					premiumShopIsShowing;

	void OnEnable () {
		EventsManager.onLevelShopSelectorE			+= OnSelectItem;
		EventsManager.onUpdateShopItemDescriptionE	+= UpdateItemDescription;
		EventsManager.onPurchaseItemHandlerE		+= OnPurchaseItem;
		EventsManager.onPremiumShopCloseE			+= OnPremiumDialogClose;
		EventsManager.onShowDiamondE				+= OnShowDiamond;
		EventsManager.onHideDiamondE				+= OnHideDiamond;
		EventsManager.onPhysicalBackPressE			+= OnPhysicalBackPress;
	}

	void OnDisable () {
		EventsManager.onLevelShopSelectorE			-= OnSelectItem;
		EventsManager.onUpdateShopItemDescriptionE	-= UpdateItemDescription;
		EventsManager.onPurchaseItemHandlerE		-= OnPurchaseItem;
		EventsManager.onPremiumShopCloseE			-= OnPremiumDialogClose;
		EventsManager.onShowDiamondE				-= OnShowDiamond;
		EventsManager.onHideDiamondE				-= OnHideDiamond;
		EventsManager.onPhysicalBackPressE			-= OnPhysicalBackPress;
	}

	void OnShowDiamond () {
		diamondIcon.SetActive(true);
	}

	void OnHideDiamond () {
		diamondIcon.SetActive(false);
	}

	void Start () {
		diamondIcon.SetActive(false);

		backButton.GetComponent<tk2dButton>().viewCamera	= GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		purchaseButton.GetComponent<tk2dButton>().viewCamera= GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		getDiamondButton.GetComponent<tk2dButton>().viewCamera	= GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		string city	= string.Empty;
		// Maps the chapter index to the city suffix of the building sprite, e.g. chapter 4 gives
		// "building_tokyo"; only chapters 0 to 6 have a suffix.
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
			case 5:
				city				= "singapore";
				break;
			case 6:
				city				= "newyork";
				break;
		}
		
		// replace the right sprite
		selectedHouse.GetComponent<tk2dSprite>().spriteId		= selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName("building_" + city);
	}

	void OnSelectItem (float x, float y) {
		 // The selector lands 4 units left of and 3 above the given point over 0.5 s; iTween then
		 // calls OnSelectorUpdateComplete on this object by name, so that method must keep its
		 // name.
		 iTween.MoveTo(selector, iTween.Hash("x", x - 4f, "y", y + 3f, "time", 0.5f,
							"oncompletetarget", this.gameObject, "oncomplete", "OnSelectorUpdateComplete"));
	}

	void OnSelectorUpdateComplete () {
		EventsManager.OnSelectorUpdateComplete();
	}

	/// <summary>
	/// name and desc are localization keys, and price is shown as given: 300 becomes "¥300" with
	/// showYen or "300" without.
	/// </summary>
	void UpdateItemDescription (string name, string desc, int price, bool showYen) {
		itemName.GetComponent<tk2dTextMesh>().text		= Localization.instance.Get(name);
		itemDesc.GetComponent<tk2dTextMesh>().text		= Localization.instance.Get(desc);
		
		// tk2dTextMesh only rebuilds its mesh on Commit, so each text change is followed by one.
		itemName.GetComponent<tk2dTextMesh>().Commit();
		itemDesc.GetComponent<tk2dTextMesh>().Commit();

		if (showYen) {
			itemPrice.GetComponent<tk2dTextMesh>().text	= "¥" + price;
		}
		else {
			itemPrice.GetComponent<tk2dTextMesh>().text	= "" + price;
		}
		itemPrice.GetComponent<tk2dTextMesh>().Commit();
	}

	void 	OnPurchaseButtonPress () {
		if (!premiumShopIsShowing) {
			AudioController.Play("button_next");
			EventsManager.OnCheckPurchaseSelection();
		}
	}

	void OnPurchaseItem (int category, int itemId) {

		// An item already owned only plays the error sound; nothing is charged, refreshed or
		// saved.
		if (GameData.Instance.purchasedItems[LevelData.Instance.chapter][category, itemId]) {
			AudioController.Play("wrong_sound");
		}
		else {
			// get selected item to purchase
			ShopItemData.ItemDetails item		= ShopItemData.Instance.GetItemByCategoryAndId(LevelData.Instance.chapter, category, itemId);
			Debug.Log("money is " + GameData.Instance.money);
			Debug.Log("item price is " + item.itemPrice);
			// Prices below 100 are paid in diamonds and others in money: an item at 50 needs at
			// least 50 diamonds, one at 300 needs at least 300 money.
			if (item.itemPrice < 100) {
				if (GameData.Instance.diamond >= item.itemPrice) {
					AudioController.Play("money");
					GameData.Instance.AddDiamond(-item.itemPrice);
					GameData.Instance.purchasedItems[LevelData.Instance.chapter][category, itemId]	= true;
					// The chapter sent to analytics is one-based, so chapter 0 is reported as 1.
					EventsManager.OnAnalyticsCheckUpgrade((int)(LevelData.Instance.chapter+1), LevelData.Instance.level, item.itemName);

					// Buying item 0, 1 or 2 unlocks the next item of the same category; item 3 and
					// above unlock nothing.
					if (itemId < 3) {
						GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId+1]		= true;
					}
				}
				else {
					AudioController.Play("wrong_sound");
				}
			}
			else {
				if (GameData.Instance.money >= item.itemPrice) {
					AudioController.Play("money");
					GameData.Instance.AddMoney(-item.itemPrice);
					GameData.Instance.purchasedItems[LevelData.Instance.chapter][category, itemId]	= true;
					EventsManager.OnAnalyticsCheckUpgrade((int)(LevelData.Instance.chapter+1), LevelData.Instance.level, item.itemName);

					if (itemId < 3) {
						GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId+1]		= true;
					}
				}
				else {
					AudioController.Play("wrong_sound");
				}
			}

			// These run whether or not the purchase went through, so wealth and item buttons are
			// refreshed and progress is saved after a failed attempt too.
			EventsManager.OnUpdateWealth();
			EventsManager.OnUpdateItemButton();
			GameData.Instance.SaveProgress();
		}
	}

	void OnBackButtonPressed () {
		if (!premiumShopIsShowing) {
			AudioController.Play("button_back");

			 // Slides the level panel back to x -225, the reverse of the -1585 move that opens the
			 // shop.
			 iTween.MoveTo(levelPanel, iTween.Hash("x", -225f, "time", 0.5f));
			EventsManager.OnLevelShopClose();
		}
	}

	void OnGetDiamond () {
		if (!premiumShopIsShowing) {
			AudioController.Play("button_next");

			Vector3 spawnPos	= new Vector3(-112f, -180f, 80f);
			// The premium shop prefab is spawned from Resources at a fixed position, and the shop
			// camera stays off until OnPremiumDialogClose runs.
			GameObject dialog		=  Resources.Load("Shop/Premium_Shop") as GameObject;
			Instantiate(dialog, spawnPos, this.gameObject.transform.rotation);
			shopCamera.active	= false;
			premiumShopIsShowing= true;
		}
	}

	void OnPremiumDialogClose () {
		premiumShopIsShowing= false;
		shopCamera.active	= true;
	}

	void OnPhysicalBackPress () {
		OnBackButtonPressed();
	}
}
