/*
 * Each game event is a static C# event paired with a raiser method that invokes it through ?., so
 * a raise with no listeners does nothing. Listeners run synchronously inside the raiser, in the
 * order they subscribed, and an exception thrown by one stops the rest and reaches the raiser. The
 * events are static, so their listeners outlive any level. The shown listeners, PopupController
 * and ShopController, add their handler in OnEnable and remove it in OnDisable, because a handler
 * added twice would run twice. The shown raisers are the popup buttons, the profile slots, the
 * photo book tabs, the newspaper, the tutorial and the tray shop.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's events. Each raiser calls its event when someone listens; the raisers of events that
/// nothing here raises are the program's calls for the parts that are not in it (customers, bowls,
/// dialogs). The analytics events have no listener here.
/// </summary>
public static class EventsManager {
	// main menu, popups and profiles
	public static event Action<string, Dictionary<string, string>> onNotificationE;
	/// <summary>
	/// Raised by PopupController's OnButton1 and OnButton2 with the value it stored for that
	/// button, so the string is whatever the notification's dictionary paired with the pressed
	/// label.
	/// </summary>
	public static event Action<string> onNotificationActionE;
	/// <summary>
	/// Carries a profile slot index, 0 to 2, from ProfileController's OnProfile1 to OnProfile3; it
	/// is the same kind of index that GameData.HasSave takes.
	/// </summary>
	public static event Action<int> onChooseProfileE;
	public static event Action<int, bool> onPostNotificationE;
	public static event Action onPhysicalBackPressE;
	public static event Action onPremiumShopCloseE;
	public static event Action onReturnFromPauseE;
	public static event Action onClearPhotobookSelectionE;
	/// <summary>
	/// PhotobookTab raises it with its category field, after playing button_select.
	/// </summary>
	public static event Action<string> onPhotobookSelectionE;

	/// <summary>
	/// PopupController labels its buttons with the dictionary's keys and stores the values as
	/// actions, both in the dictionary's enumeration order; if {"YES": "a", "NO": "b"} enumerates
	/// YES first, button 1 reads YES and raises "a".
	/// </summary>
	public static void OnNotification (string text, Dictionary<string, string> buttons) { onNotificationE?.Invoke(text, buttons); }
	public static void OnNotificationAction (string actionName) { onNotificationActionE?.Invoke(actionName); }
	public static void OnChooseProfile (int index) { onChooseProfileE?.Invoke(index); }
	public static void OnPostNotification (int type, bool isSuccess) { onPostNotificationE?.Invoke(type, isSuccess); }
	public static void OnPhysicalBackPress () { onPhysicalBackPressE?.Invoke(); }
	public static void OnPremiumShopClose () { onPremiumShopCloseE?.Invoke(); }
	public static void OnReturnFromPause () { onReturnFromPauseE?.Invoke(); }
	public static void ClearPhotobookSelection () { onClearPhotobookSelectionE?.Invoke(); }
	public static void OnPhotobookSelection (string category) { onPhotobookSelectionE?.Invoke(category); }

	// billing
	public static event Action<string, int> onIAPSuccessful;
	public static event Action<string> onIAPFail;
	public static event Action<InAppPurchase.IAPProduct[]> onQueryFinished;
	public static event Action<string> onRestoreFail;
	public static event Action<string> onRestoreFinished;

	public static void OnIAPSuccessful (string productId, int productEnum) { onIAPSuccessful?.Invoke(productId, productEnum); }
	public static void OnIAPFail (string errorMessage) { onIAPFail?.Invoke(errorMessage); }
	public static void OnQueryFinished (InAppPurchase.IAPProduct[] products) { onQueryFinished?.Invoke(products); }
	public static void OnRestoreFail (string message) { onRestoreFail?.Invoke(message); }
	public static void OnRestoreFinished (string message) { onRestoreFinished?.Invoke(message); }

	// world map and level shop
	public static event Action onLevelDialogOpenE;
	public static event Action onLevelDialogCloseE;
	public static event Action<int> onUnlockChapterE;
	public static event Action onLevelShopOpenE;
	public static event Action onLevelShopCloseE;
	public static event Action<float, float> onLevelShopSelectorE;
	public static event Action onSelectorUpdateCompleteE;
	public static event Action<string, string, int, bool> onUpdateShopItemDescriptionE;
	public static event Action onClearItemSelectionE;
	public static event Action onCheckPurchaseSelectionE;
	public static event Action<int, int> onPurchaseItemHandlerE;
	public static event Action onUpdateItemButtonE;
	public static event Action onUpdateWealthE;
	public static event Action onShowDiamondE;
	public static event Action onHideDiamondE;

	public static void OnLevelDialogOpen () { onLevelDialogOpenE?.Invoke(); }
	public static void OnLevelDialogClose () { onLevelDialogCloseE?.Invoke(); }
	public static void OnUnlockChapter (int chapter) { onUnlockChapterE?.Invoke(chapter); }
	public static void OnLevelShopOpen () { onLevelShopOpenE?.Invoke(); }
	public static void OnLevelShopClose () { onLevelShopCloseE?.Invoke(); }
	public static void OnLevelShopSelector (float x, float y) { onLevelShopSelectorE?.Invoke(x, y); }
	public static void OnSelectorUpdateComplete () { onSelectorUpdateCompleteE?.Invoke(); }
	public static void UpdateShopItemDescription (string name, string desc, int price, bool showYen) { onUpdateShopItemDescriptionE?.Invoke(name, desc, price, showYen); }
	public static void OnClearItemSelection () { onClearItemSelectionE?.Invoke(); }
	public static void OnCheckPurchaseSelection () { onCheckPurchaseSelectionE?.Invoke(); }
	public static void OnPurchaseItem (int category, int itemId) { onPurchaseItemHandlerE?.Invoke(category, itemId); }
	public static void OnUpdateItemButton () { onUpdateItemButtonE?.Invoke(); }
	public static void OnUpdateWealth () { onUpdateWealthE?.Invoke(); }
	public static void OnShowDiamond () { onShowDiamondE?.Invoke(); }
	public static void OnHideDiamond () { onHideDiamondE?.Invoke(); }

	// a shift
	public static event Action onStartGameE;
	public static event Action onTutorialStartE;
	public static event Action onTutorialEndE;
	public static event Action onStartSpawnE;
	public static event Action onClosingTimeE;
	public static event Action onReduceHalfHealthE;
	public static event Action<int> onModifyCustomerRepE;
	/// <summary>
	/// The int is a seat number, the same kind of value as CustomerController.seatNumber.
	/// </summary>
	public static event Action<int> onRemoveCustomerE;
	public static event Action onDrinkDragEndE;
	public static event Action onDrinkFinishProcessingE;
	public static event Action onIngredientDragEndE;
	public static event Action onUpdateOchaE;
	public static event Action onUnselectShopItemE;
	/// <summary>
	/// ShopController.OnDeliveryPress raises it with true, then zeroes totalOrder, refreshes the
	/// total and starts a 5 s restock; listeners run inside this call, so they finish before those
	/// steps.
	/// </summary>
	public static event Action<bool> onPurchaseIngredientE;
	/// <summary>
	/// ShopController answers by writing "¥" plus its totalOrder into totalText, so totalOrder must
	/// be set before the raise; with 120 the text reads ¥120.
	/// </summary>
	public static event Action onUpdateTrayOrderAmountE;

	/// <summary>
	/// NewspaperController raises this on a tap and destroys itself only after the listeners have
	/// returned.
	/// </summary>
	public static void OnStartGame () { onStartGameE?.Invoke(); }
	/// <summary>
	/// TutorialController raises this from Start only when LevelData.levelIndex is 0, after
	/// unpausing LevelController.
	/// </summary>
	public static void OnTutorialStart () { onTutorialStartE?.Invoke(); }
	/// <summary>
	/// Raised once, from TutorialController's Update, on the first frame where drinkHasCreated is
	/// true while the tutorial runs.
	/// </summary>
	public static void OnTutorialEnd () { onTutorialEndE?.Invoke(); }
	public static void OnStartSpawn () { onStartSpawnE?.Invoke(); }
	public static void OnClosingTime () { onClosingTimeE?.Invoke(); }
	public static void OnReduceHalfHealth () { onReduceHalfHealthE?.Invoke(); }
	public static void OnModifyCustomerRep (int customerState) { onModifyCustomerRepE?.Invoke(customerState); }
	public static void OnRemoveCustomer (int seatNumber) { onRemoveCustomerE?.Invoke(seatNumber); }
	public static void OnDrinkDragEnd () { onDrinkDragEndE?.Invoke(); }
	public static void OnDrinkFinishProcessing () { onDrinkFinishProcessingE?.Invoke(); }
	public static void OnIngredientDragEnd () { onIngredientDragEndE?.Invoke(); }
	public static void UpdateOcha () { onUpdateOchaE?.Invoke(); }
	public static void OnUnselectShopItem () { onUnselectShopItemE?.Invoke(); }
	public static void OnPurchaseIngredient (bool isNormalDelivery) { onPurchaseIngredientE?.Invoke(isNormalDelivery); }
	public static void UpdateTrayOrderAmount () { onUpdateTrayOrderAmountE?.Invoke(); }

	// analytics
	public static event Action<string> onAnalyticsCheckCurrentSceneE;
	public static event Action<string> onAnalyticsCheckCharacterGenderE;
	public static event Action<string, decimal> onAnalyticsCheckIAPE;
	public static event Action<int, int, int> onAnalyticsCheckGameoverE;
	public static event Action<int, int, string> onAnalyticsCheckUpgradeE;

	/// <summary>
	/// Unlike the other raisers, this one takes no argument and sends the level name current at the
	/// moment of the raise, so in the example host's first scene listeners get "RCMainMenu".
	/// </summary>
	public static void OnAnalyticsCheckCurrentScene () { onAnalyticsCheckCurrentSceneE?.Invoke(UnityEngine.Application.loadedLevelName); }
	public static void OnAnalyticsCheckCharacterGender (string gender) { onAnalyticsCheckCharacterGenderE?.Invoke(gender); }
	/// <summary>
	/// The price stays a decimal all the way to the listeners, so it reaches them with no float
	/// rounding.
	/// </summary>
	public static void OnAnalyticsCheckIAP (string product, decimal price) { onAnalyticsCheckIAPE?.Invoke(product, price); }
	public static void OnAnalyticsCheckGameover (int chapter, int level, int count) { onAnalyticsCheckGameoverE?.Invoke(chapter, level, count); }
	public static void OnAnalyticsCheckUpgrade (int chapter, int level, string itemName) { onAnalyticsCheckUpgradeE?.Invoke(chapter, level, itemName); }
}
