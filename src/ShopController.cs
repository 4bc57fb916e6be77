using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The tray shop: the order's total, and its delivery button.
/// </summary>
public class ShopController : MonoBehaviour {
	public int totalOrder;
	public GameObject totalText;
	// The racks, indexed by slot number: a tray item's shopItemNumber.
	public IngredientSlots[] racks;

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
		// The selected items are noted before the event unselects them.
		List<int> delivered = new List<int>();
		foreach (ShopItemController item in FindObjectsOfType<ShopItemController>()) {
			if (item.isSelected) {
				delivered.Add(item.shopItemNumber);
			}
		}
		EventsManager.OnPurchaseIngredient(true);
		totalOrder = 0;
		UpdateTotal();
		CoroutineManager.StartCoroutine(Restock(delivered));
	}

	// The racks fill once the items' 5 s loading bars have.
	IEnumerator Restock (List<int> delivered) {
		yield return new CoroutineManager.WaitForSeconds(5f);
		foreach (int slot in delivered) {
			racks[slot].ingredientQuantity = 10;
			racks[slot].checkIngredientAmount();
		}
	}
}
