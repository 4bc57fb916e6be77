using UnityEngine;

/// <summary>
/// The tray shop: the order's total, and its delivery button.
/// </summary>
public class ShopController : MonoBehaviour {
	public int totalOrder;
	public GameObject totalText;

	void OnEnable () {
		EventsManager.onUpdateTrayOrderAmountE += UpdateTotal;
	}

	void OnDisable () {
		EventsManager.onUpdateTrayOrderAmountE -= UpdateTotal;
	}

	void UpdateTotal () {
		totalText.GetComponent<tk2dTextMesh>().text = "¥" + totalOrder;
		totalText.GetComponent<tk2dTextMesh>().Commit();
	}

	void OnDeliveryPress () {
		AudioController.Play("button_next");
		EventsManager.OnPurchaseIngredient(true);
		totalOrder = 0;
		UpdateTotal();
	}
}
