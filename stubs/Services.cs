// Stand-ins for the ad, billing and social services, which are not here. AdsManager records each
// ad. InAppManager is billing that answers unpaid: only a test's own call may make a purchase
// succeed. SocialController is offline, so a post fails.
using System.Collections;

public class AdsManager : SingletonMonoBehaviour<AdsManager> {
	public int adsShown;

	public void DisplayAds () { adsShown++; }
}

public class InAppPurchase {
	public class IAPProduct {
		public string formattedPrice;
		public int productEnum;
	}
}

public class InAppManager : SingletonMonoBehaviour<InAppManager> {
	public bool GetQueryStatus () { return false; }
	public void TryQueryInventory () {}
	public void TryPurchase (int productEnum) { StartCoroutine(Answer(() => EventsManager.OnIAPFail("unpaid"))); }
	public void TryRestorePurchase () { StartCoroutine(Answer(() => EventsManager.OnRestoreFail("nothing to restore"))); }

	// The store answers in a later frame.
	IEnumerator Answer (System.Action answer) {
		yield return null;
		answer();
	}

	/// <summary>
	/// For tests only: the store's answer to a paid purchase.
	/// </summary>
	public void CompletePurchaseForTest (int productEnum) { EventsManager.OnIAPSuccessful("product" + productEnum, productEnum); }
}

public class SocialController : SingletonMonoBehaviour<SocialController> {
	/// <summary>
	/// Offline: the post notification says a Twitter post (type 1) failed.
	/// </summary>
	public void PostToTwitter (string text) { EventsManager.OnPostNotification(1, false); }
}
