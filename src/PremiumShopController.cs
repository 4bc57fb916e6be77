/*
 * Drives the premium shop screen: it shows store prices, asks the player to confirm a purchase,
 * hands the purchase to InAppManager and applies the reward when EventsManager reports success.
 * Button handlers open the shared popup prefab and send its text and button actions through
 * EventsManager.OnNotification. The button the player picks comes back as an action string to
 * OnNotificationAction, which either closes the popup or starts a purchase. disableAllButtons and
 * the back button are locked together while any popup, the converter or a store request is open,
 * and released together when it closes. Rewards and bonus flags are written to GameData and saved
 * at once.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections.Generic;

public class PremiumShopController : MonoBehaviour {

	public GameObject rotatingLight;
    public GameObject converterWindow;
    public GameObject backButton;
    public GameObject processingPage;
    public GameObject convertText;
    public GameObject purchasedOverlay;
    /// <summary>
    /// Each shopItems entry needs a tk2dButton and each priceTexts entry a tk2dTextMesh. priceTexts
    /// needs at least four entries, since UpdateIAPPrice writes one per iapItems slot.
    /// </summary>
    public GameObject[] shopItems;
    public GameObject[] priceTexts;

    /// <summary>
    /// The current popup instance; handlers overwrite it when they open a new one, and
    /// OnPhysicalBackPress uses it to decide whether back closes a popup or leaves the shop.
    /// </summary>
    GameObject popupScreen;
    /// <summary>
    /// Holds only the restore-finished popup, kept apart so the closePopupRestore action that
    /// closes it can also clear isRestoring.
    /// </summary>
    GameObject popupScreenRestore;
    /// <summary>
    /// True while a popup, the converter or a store request is open; every button handler checks it
    /// first so two flows cannot overlap.
    /// </summary>
    bool disableAllButtons;
    /// <summary>
    /// Displayed price strings, one per product slot; slot i belongs to productEnum i+1.
    /// </summary>
    List<string> iapItems;
    /// <summary>
    /// While true, OnIAPSuccessful applies rewards without opening a success popup.
    /// </summary>
    bool isRestoring;

	// Use this for initialization
	void OnEnable(){
		// Each subscription has a matching removal in OnDisable, so a disabled or destroyed shop
		// stops receiving store and popup events.
		EventsManager.onNotificationActionE += OnNotificationAction; 
        EventsManager.onIAPSuccessful += OnIAPSuccessful;
        EventsManager.onIAPFail += OnIAPFailed;
        EventsManager.onQueryFinished += OnIAPQueryFinished;
        EventsManager.onRestoreFail += OnPurchaseRestoreFailed;
        EventsManager.onRestoreFinished += OnPurchaseRestoreFinished;
        EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}

	void OnDisable(){
		EventsManager.onNotificationActionE -= OnNotificationAction;
        EventsManager.onIAPSuccessful -= OnIAPSuccessful;
        EventsManager.onIAPFail -= OnIAPFailed;
        EventsManager.onQueryFinished -= OnIAPQueryFinished;
        EventsManager.onRestoreFail -= OnPurchaseRestoreFailed;
        EventsManager.onRestoreFinished -= OnPurchaseRestoreFinished;
        EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}

	void Start () {
        // Buttons are given the main camera to hit-test against; this needs an object tagged
        // MainCamera in the scene.
        GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");
        for (int i = 0; i < shopItems.Length; i++)
        {
            shopItems[i].GetComponent<tk2dButton>().viewCamera = mainCam.GetComponent<Camera>();
        }
        for (int i = 0; i < priceTexts.Length; i++)
        {
            // Prices start fully transparent and become visible only in OnIAPQueryFinished, so the
            // placeholder strings are never shown.
            priceTexts[i].GetComponent<tk2dTextMesh>().color = new Color(1, 1, 1, 0);
        }

        // The overlay marks remove-ads as already owned; OnIAPSuccessful also turns it on when
        // that product is bought.
        if (GameData.Instance.hasRemovedAds)
        {
            purchasedOverlay.SetActive(true);

        }
        else
        {
            purchasedOverlay.SetActive(false);
        }

        processingPage.SetActive(false);

        converterWindow.SetActive(false);

        //rotate the light
        iTween.RotateBy(rotatingLight, iTween.Hash("z", 1f, "time", 30f, "looptype", "loop", "easetype", "linear"));

        // The localized text stores escape sequences literally, so the escaped yen code and the
        // two-character \n are swapped for a real yen sign and a real newline before display.
        string convertStr = Localization.instance.Get("popupConvertDiamond").Replace("\\u00A5", "¥");
        convertStr = convertStr.Replace("\\n", "\n");
        convertText.GetComponent<tk2dTextMesh>().text = convertStr;
        convertText.GetComponent<tk2dTextMesh>().Commit();

       
        // Four placeholder prices, one per purchasable product, so UpdateIAPPrice can run before
        // the store answers.
        iapItems = new List<string>();
        iapItems.Add("0.00");
        iapItems.Add("0.00");
        iapItems.Add("0.00");
        iapItems.Add("0.00");

        UpdateIAPPrice();

        //try to query if internet is reachable

        if (Application.internetReachability != NetworkReachability.NotReachable && !InAppManager.Instance.GetQueryStatus())
        {
            // The inventory query starts only when a network is reachable and GetQueryStatus
            // returns false; its result arrives later through OnIAPQueryFinished.
            InAppManager.Instance.TryQueryInventory();
        }

       
    }

    /// <summary>
    /// Copies each iapItems string into the priceTexts entry at the same index, then commits the
    /// mesh so the new text is rebuilt.
    /// </summary>
    void UpdateIAPPrice()
    {
        for (int i = 0; i < iapItems.Count; i++)
        {
            priceTexts[i].GetComponent<tk2dTextMesh>().text = iapItems[i];
            priceTexts[i].GetComponent<tk2dTextMesh>().Commit();
        }

    }

    /// <summary>
    /// Receives the action string of the popup button the player pressed.
    /// </summary>
    void OnNotificationAction(string actionName){
		switch(actionName){
		// Ends any popup flow: both popup objects are destroyed if present, and the back button,
		// the other buttons and the processing page go back to normal.
		case "closePopup":
			if (popupScreen) Destroy(popupScreen);
            if (popupScreenRestore) Destroy(popupScreenRestore);

			backButton.active = true;
			disableAllButtons = false;
                processingPage.SetActive(false);
			break;

            // Same as closePopup, but also leaves restore mode so later successful purchases show
            // their popup again.
            case "closePopupRestore":
                if (popupScreen) Destroy(popupScreen);
                if (popupScreenRestore) Destroy(popupScreenRestore);

                backButton.active = true;
                disableAllButtons = false;
                processingPage.SetActive(false);
                isRestoring = false;
                break;

            // The confirm popup is removed and the store request starts for product 1. Buttons
            // stay locked until OnIAPSuccessful or OnIAPFailed opens a result popup whose OK runs
            // closePopup.
            case "purchaseCoins1":
                Destroy(popupScreen);
                InAppManager.Instance.TryPurchase(1);
                processingPage.SetActive(true);
                break;

            case "purchaseCoins2":
                Destroy(popupScreen);
                InAppManager.Instance.TryPurchase(2);
                processingPage.SetActive(true);
                break;

            case "purchaseCoins3":
                Destroy(popupScreen);
                InAppManager.Instance.TryPurchase(3);
                processingPage.SetActive(true);
                break;
            // Product 4 is the one handled by the productEnum 4 branch of OnIAPSuccessful, which
            // removes ads.
            case "removeAds":
                Destroy(popupScreen);
                InAppManager.Instance.TryPurchase(4);
                processingPage.SetActive(true);
                break;
		}
	}

    /// <summary>
    /// Applies the reward for productEnum: 1, 2 and 3 add 10, 30 and 50 diamonds, 4 removes ads,
    /// and 5 sets slot 6 of purchasedResto and unlockedChapters. Any other value only saves.
    /// Branches 1 to 4 also report a product name and a decimal amount to analytics.
    /// </summary>
    void OnIAPSuccessful(string productID, int productEnum)
    {
        processingPage.SetActive(false);

        //add diamond
        if (productEnum == 1)
        {
            GameData.Instance.AddDiamond(10);
            EventsManager.OnAnalyticsCheckIAP("10 Diamonds", 0.99M);
        }
        else if (productEnum == 2)
        {
            GameData.Instance.AddDiamond(30);
            EventsManager.OnAnalyticsCheckIAP("30 Diamonds", 1.99M);
        }
        else if (productEnum == 3)
        {
            GameData.Instance.AddDiamond(50);
            EventsManager.OnAnalyticsCheckIAP("50 Diamonds", 2.99M);
        }
        else if (productEnum == 4)
        {
            //update ads status
            GameData.Instance.hasRemovedAds = true;
            purchasedOverlay.SetActive(true);
            EventsManager.OnAnalyticsCheckIAP("Remove Ads", 1.99M);
        }
        else if (productEnum == 5)
        {
            GameData.Instance.purchasedResto[6] = true;
            GameData.Instance.unlockedChapters[6] = true;
        }

        // Progress is saved right after the grant, so the reward is kept even if the popup is
        // never closed.
        GameData.Instance.SaveProgress();

        // While restoring, rewards are applied without a popup; the restore result is shown once
        // by OnPurchaseRestoreFinished or OnPurchaseRestoreFailed.
        if (!isRestoring)
        {
            // An open popup is left in place rather than stacked. Unity treats a destroyed object
            // as false, so a popup that was already closed does not block a new one.
            if (!popupScreen)
            {
                Vector3 popupPos = new Vector3(0, 0, -5);
                GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                Dictionary<string, string> buttons = new Dictionary<string, string>();
                buttons.Add("OK", "closePopup");

                EventsManager.OnNotification(Localization.instance.Get("popupIAPSuccess"), buttons);
            }
        }
    }

    /// <summary>
    /// Hides the processing page and shows the failure popup, whose OK runs closePopup to unlock
    /// the buttons.
    /// </summary>
    void OnPurchaseRestoreFailed(string message)
    {

        processingPage.SetActive(false);

        Vector3 popupPos = new Vector3(0, 0, -5);
        GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
        popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

        Dictionary<string, string> buttons = new Dictionary<string, string>();
        buttons.Add("OK", "closePopup");

        EventsManager.OnNotification(Localization.instance.Get("popupRestoreFailed"), buttons);
    }

    /// <summary>
    /// Uses popupScreenRestore and the closePopupRestore action, so closing this popup also clears
    /// isRestoring.
    /// </summary>
    void OnPurchaseRestoreFinished(string message)
    {
        processingPage.SetActive(false);

        Vector3 popupPos = new Vector3(0, 0, -5);
        GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
        popupScreenRestore = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

        Dictionary<string, string> buttons = new Dictionary<string, string>();
        buttons.Add("OK", "closePopupRestore");

        EventsManager.OnNotification(Localization.instance.Get("popupRestoreFinished"), buttons);
    }

    /// <summary>
    /// Any store failure hides the processing page and shows a failure popup; its OK runs
    /// closePopup to unlock the shop.
    /// </summary>
    void OnIAPFailed(string errorMessage)
    {
        processingPage.SetActive(false);

        Vector3 popupPos = new Vector3(0, 0, -5);
        GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
        popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

        Dictionary<string, string> buttons = new Dictionary<string, string>();
        buttons.Add("OK", "closePopup");

        EventsManager.OnNotification(Localization.instance.Get("popupIAPFailed"), buttons);
        
    }

    /// <summary>
    /// Makes the price texts visible and stores each product's formatted price in its slot. The
    /// loop reads exactly four products and writes to slot productEnum - 1, so the array needs at
    /// least four entries with enums 1 to 4. For example, productEnum 3 writes slot 2.
    /// </summary>
    void OnIAPQueryFinished(InAppPurchase.IAPProduct[] products)
    {
        Debug.Log("iap query finished");
        for (int i = 0; i < priceTexts.Length; i++)
        {
            priceTexts[i].GetComponent<tk2dTextMesh>().color = new Color(1, 1, 1, 1);
        }

        //save the price of each product to a string

        for (int i = 0; i < 4; i++)
        {
            Debug.Log(products[i].formattedPrice);
            iapItems[(products[i].productEnum - 1)] = products[i].formattedPrice;
        }

        UpdateIAPPrice();
    }

    /// <summary>
    /// Closes the open popup if popupScreen is set; otherwise it leaves the shop. A popup held only
    /// in popupScreenRestore does not count here.
    /// </summary>
    void OnPhysicalBackPress()
    {
        if (popupScreen)
        {
            OnNotificationAction("closePopup");
        }
        else
        {
            OnBackButtonPress();
        }
    }

    /// <summary>
    /// Grants one diamond only the first time, tracked by hasReceivedFBBonus. The social page opens
    /// on every press while the buttons are unlocked.
    /// </summary>
    void OnFacebookPress()
    {
       
		if(!disableAllButtons){
            //give diamond if never follow

            if (!GameData.Instance.hasReceivedFBBonus)
            {
                GameData.Instance.AddDiamond(1);

                Vector3 popupPos = new Vector3(0, 0, -5);
                GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                Dictionary<string, string> buttons = new Dictionary<string, string>();
                buttons.Add("Close", "closePopup");

                EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), buttons);

                // Buttons stay locked until the bonus popup's Close runs closePopup.
                backButton.active = false;
                disableAllButtons = true;

                GameData.Instance.hasReceivedFBBonus = true;

                GameData.Instance.SaveProgress();
            }

			Application.OpenURL("https://www.facebook.com/Fentazagames");
			
		}
	}
	
	/// <summary>
	/// Same flow as OnFacebookPress, with its own one-time flag, hasReceivedTwitterBonus.
	/// </summary>
	void OnTwitterPress(){
		if(!disableAllButtons){
            if (!GameData.Instance.hasReceivedTwitterBonus)
            {
                GameData.Instance.AddDiamond(1);

                Vector3 popupPos = new Vector3(0, 0, -5);
                GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                Dictionary<string, string> buttons = new Dictionary<string, string>();
                buttons.Add("Close", "closePopup");

                EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), buttons);

                backButton.active = false;
                disableAllButtons = true;

                GameData.Instance.hasReceivedTwitterBonus = true;

                GameData.Instance.SaveProgress();
            }

			Application.OpenURL("https://twitter.com/FentazaGames");
			
		}
	}
	
	/// <summary>
	/// Opens the store page before the flag is checked, so the page opens on every press while the
	/// diamond is granted once.
	/// </summary>
	void OnRatePress(){
		if(!disableAllButtons){
			Application.OpenURL("market://details?id=com.Fentaza.RamenChain");

            if (!GameData.Instance.hasReceivedRateBonus)
            {
                GameData.Instance.AddDiamond(1);

                Vector3 popupPos = new Vector3(0, 0, -5);
                GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                Dictionary<string, string> buttons = new Dictionary<string, string>();
                buttons.Add("Close", "closePopup");

                EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), buttons);

                backButton.active = false;
                disableAllButtons = true;

                GameData.Instance.hasReceivedRateBonus = true;

                GameData.Instance.SaveProgress();
            }
		}
	}
	
	/// <summary>
	/// The very first press grants one diamond. After that, a diamond is granted only when the
	/// stored day-of-year differs from today's. Example: with the last claim on day 45, a press on
	/// day 45 shows the unavailable popup, while a press on day 46 grants one diamond and stores
	/// 46. Only the day number is compared, not the year.
	/// </summary>
	void OnDailyBonusPress(){
		if(!disableAllButtons){
            if (GameData.Instance.hasReceivedDailyBonus)
            {
                if (GameData.Instance.lastDayReceivedDailyBonus != System.DateTime.Now.DayOfYear) //not the same day
                {
                    GameData.Instance.AddDiamond(1);
                    GameData.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear;

                    Vector3 popupPos = new Vector3(0, 0, -5);
                    GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                    popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                    Dictionary<string, string> buttons = new Dictionary<string, string>();
                    buttons.Add("Close", "closePopup");

                    EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), buttons);

                    backButton.active = false;
                    disableAllButtons = true;
                }
                else{
                    Vector3 popupPos = new Vector3(0, 0, -5);
                    GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                    popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                    Dictionary<string, string> buttons = new Dictionary<string, string>();
                    buttons.Add("Close", "closePopup");

                    EventsManager.OnNotification(Localization.instance.Get("popupBonusDiamondUnavailable"), buttons);

                    backButton.active = false;
                    disableAllButtons = true;
                }
               
            }
            else{
                GameData.Instance.AddDiamond(1);
                GameData.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear;

                Vector3 popupPos = new Vector3(0, 0, -5);
                GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
                popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

                Dictionary<string, string> buttons = new Dictionary<string, string>();
                buttons.Add("Close", "closePopup");

                EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), buttons);

                backButton.active = false;
                disableAllButtons = true;
            }

            // Set after either branch so the first-claim path runs only once. It is saved together
            // with any diamond or day change.
            GameData.Instance.hasReceivedDailyBonus = true;
            GameData.Instance.SaveProgress();
		}
	}
	
	/// <summary>
	/// Opens a confirm popup naming the product; OK sends purchaseCoins1 to OnNotificationAction
	/// and Close sends closePopup.
	/// </summary>
	void OnBuyCoins1(){
		if(!disableAllButtons){
            Vector3 popupPos = new Vector3(0, 0, -5);
            GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
            popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

            Dictionary<string, string> buttons = new Dictionary<string, string>();
			buttons.Add("OK", "purchaseCoins1");
			buttons.Add("Close", "closePopup");
			
			// Literal \n sequences in the localized template become newlines, and its [xxx] marker
			// is replaced with the localized product name.
			string s = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
            s = s.Replace("[xxx]", Localization.instance.Get("PremiumInApp1"));
			EventsManager.OnNotification(s, buttons);

			backButton.active = false;
			disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Same as OnBuyCoins1, for product 2.
	/// </summary>
	void OnBuyCoins2(){
		if(!disableAllButtons){
            Vector3 popupPos = new Vector3(0, 0, -5);
            GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
            popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

            Dictionary<string, string> buttons = new Dictionary<string, string>();
			buttons.Add("OK", "purchaseCoins2");
			buttons.Add("Close", "closePopup");
			
			string s = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
            s = s.Replace("[xxx]", Localization.instance.Get("PremiumInApp2"));
			EventsManager.OnNotification(s, buttons);

            backButton.active = false;
			disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Same as OnBuyCoins1, for product 3.
	/// </summary>
	void OnBuyCoins3(){
		if(!disableAllButtons){
            Vector3 popupPos = new Vector3(0, 0, -5);
            GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
            popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

            Dictionary<string, string> buttons = new Dictionary<string, string>();
			buttons.Add("OK", "purchaseCoins3");
			buttons.Add("Close", "closePopup");
			
			string s = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
            s = s.Replace("[xxx]", Localization.instance.Get("PremiumInApp3"));
			EventsManager.OnNotification(s, buttons);

            backButton.active = false;
			disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Also refuses to open when ads are already removed, so this button cannot start a second
	/// remove-ads purchase.
	/// </summary>
	void OnRemoveAds(){
		if(!disableAllButtons && !GameData.Instance.hasRemovedAds){

            Vector3 popupPos = new Vector3(0, 0, -5);
            GameObject template = Resources.Load("UI/PopUpScreen") as GameObject;
            popupScreen = Instantiate(template, popupPos, gameObject.transform.rotation) as GameObject;

            Dictionary<string, string> buttons = new Dictionary<string, string>();
			buttons.Add("OK", "removeAds");
			buttons.Add("Close", "closePopup");
			
			string s = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
            s = s.Replace("[xxx]", Localization.instance.Get("PremiumRemoveAds"));
			EventsManager.OnNotification(s, buttons);

			backButton.active = false;
			disableAllButtons = true;
		}
	}

    /// <summary>
    /// Starts a restore and locks the shop; isRestoring mutes per-item success popups until
    /// closePopupRestore clears it.
    /// </summary>
    void OnRestorePurchase()
    {
        if (!disableAllButtons)
        {
            Debug.Log("restoring purchase");
            InAppManager.Instance.TryRestorePurchase();

            disableAllButtons = true;
            backButton.active = false;
            processingPage.SetActive(true);
            isRestoring = true;
        }
    }
    
    /// <summary>
    /// Opens the converter window and asks listeners to redraw the wealth display; the lock holds
    /// until OnNoConvert.
    /// </summary>
    void OnConvertDiamond()
    {
        if (!disableAllButtons)
        {
            backButton.active = false;
            converterWindow.SetActive(true);
            EventsManager.OnUpdateWealth();

            disableAllButtons = true;
        }
    }

    /// <summary>
    /// Each press trades one diamond for 10000 money while any diamond is left. For example, 3
    /// diamonds and 500 money become 2 and 10500. With 0 diamonds, only the error sound plays.
    /// </summary>
    void OnYesConvert()
    {
        //yes clicked
        if (GameData.Instance.diamond > 0)
        {
            AudioController.Play("money");

            GameData.Instance.diamond -= 1;

            GameData.Instance.money += 10000;

            EventsManager.OnUpdateWealth();

            GameData.Instance.SaveProgress();

        }
        else{
            AudioController.Play("wrong_sound");
        }

    }

    /// <summary>
    /// Closes the converter and releases the lock set in OnConvertDiamond.
    /// </summary>
    void OnNoConvert()
    {
        //no clicked
        converterWindow.SetActive(false);
        backButton.active = true;
        disableAllButtons = false;
    }
	
	/// <summary>
	/// Tells listeners the shop closed, then destroys the shop object, which runs OnDisable and
	/// removes every subscription.
	/// </summary>
	void OnBackButtonPress(){
        AudioController.Play("button_back");
        EventsManager.OnPremiumShopClose();
		Destroy(gameObject);
	}
	
	

}
