/*
 * Tracks which customers a dragged drink overlaps, highlights the nearest one each physics step,
 * and hands the drink over when the drag ends. Trigger callbacks fill collidingCustomers.
 * FixedUpdate picks selectedCustomer and writes the drink's name and code onto its
 * CustomerController. OnDrinkDragEnd then acts on that choice and destroys the drink.
 */
using UnityEngine;
using System.Collections;

public class Drink : MonoBehaviour {
	
	public string drinkName = "";
	public int drinkCode;
	/// <summary>
	/// Customers whose triggers overlap this drink; entries can be destroyed objects, so the loops
	/// test each one before use.
	/// </summary>
	public ArrayList collidingCustomers;
	public GameObject drinkSlot;
	public GameObject selectedCustomer;
	
	void OnEnable () {
		EventsManager.onRemoveCustomerE += OnCustomerLeaving;	
		EventsManager.onDrinkDragEndE += OnDrinkDragEnd;
	}
	
	void OnDisable () {
		EventsManager.onRemoveCustomerE -= OnCustomerLeaving;	
		EventsManager.onDrinkDragEndE -= OnDrinkDragEnd;
	}
	
	void Start () {
		collidingCustomers = new ArrayList();
		// Position of drinkName in the recipe name list, or -1 when the name is not in it.
		drinkCode = System.Array.IndexOf(SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray, drinkName);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate(){
		UpdateSelectedCustomer();
	}
	
	/// <summary>
	/// Drops entries for the customer in the given seat, and any entries whose object is already
	/// destroyed.
	/// </summary>
	void OnCustomerLeaving(int seatNumber){
		GameObject drinkRange2 = null;
		// The loop runs backwards, so a removal does not shift an entry that is still to be checked.
		for (int i = collidingCustomers.Count - 1; i >= 0; i --){
			drinkRange2 = collidingCustomers[i] as GameObject;
			if (drinkRange2){
				if (drinkRange2.GetComponent<CustomerController>().seatNumber == seatNumber){
					collidingCustomers.Remove(drinkRange2);
				}
			}else{
				collidingCustomers.Remove(drinkRange2);	
			}
		}
	}
	
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Customer"){
			collidingCustomers.Add(col.gameObject);
		}
	}
	
	/// <summary>
	/// Leaving the trigger clears this customer's yellow highlight and drink flag, and its selection.
	/// </summary>
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Customer"){
			collidingCustomers.Remove(col.gameObject);
			if (selectedCustomer == col.gameObject) selectedCustomer = null;
			col.GetComponent<tk2dSprite>().color = Color.white;
			col.GetComponent<CustomerController>().drinkHighlight = false;
		}
	}
	
	private void UpdateSelectedCustomer(){	
		// Larger than any expected distance, so the first live customer becomes the nearest.
		float nearestDistance = 10000000000f;
		float currentDistance;
		GameObject currentCustomer = null;
		// With one overlap that customer is chosen directly, unless it is still fading in or out.
		if (collidingCustomers.Count == 1){
			foreach (GameObject customer in collidingCustomers){
				if (customer && !customer.GetComponent<CustomerController>().isFadingIn && !customer.GetComponent<CustomerController>().isFadingOut){
					Debug.Log("masuk sini cuka");
					customer.GetComponent<tk2dSprite>().color = Color.yellow;
					selectedCustomer = customer;
					selectedCustomer.GetComponent<CustomerController>().drinkHighlight = true;
					selectedCustomer.GetComponent<CustomerController>().drinkReceivedName = drinkName;
					selectedCustomer.GetComponent<CustomerController>().drinkReceivedCode = drinkCode;
				}
			}
		}else if (collidingCustomers.Count > 1){
			// Every overlapped customer is reset to white first, so only the nearest stays yellow;
			// e.g. at distances 40 and 25 the second wins.
			foreach (GameObject customer in collidingCustomers){
				if ((bool)customer){
					customer.GetComponent<tk2dSprite>().color = Color.white;
					customer.GetComponent<CustomerController>().drinkHighlight = false;
					currentDistance = Vector3.Distance(customer.transform.position, this.transform.position);
					if (currentDistance < nearestDistance){
						nearestDistance = currentDistance;
						currentCustomer = customer;
					}	
				}	
			}	
			if (currentCustomer && !currentCustomer.GetComponent<CustomerController>().isFadingIn && !currentCustomer.GetComponent<CustomerController>().isFadingOut){
				Debug.Log("masuk sini cuki");
				currentCustomer.GetComponent<tk2dSprite>().color = Color.yellow;
				selectedCustomer = currentCustomer;
				selectedCustomer.GetComponent<CustomerController>().drinkHighlight = true;
				selectedCustomer.GetComponent<CustomerController>().drinkReceivedName = drinkName;
				selectedCustomer.GetComponent<CustomerController>().drinkReceivedCode = drinkCode;
			}
		}	
	}
	
	void OnDrinkDragEnd(){
		// Delivery counts only when a customer is selected and their earningMultiplier is not
		// zero. The source slot's stock always drops for ocha, and drops for other drinks only
		// when they match the customer's order.
		if (collidingCustomers.Count != 0 && selectedCustomer && selectedCustomer.GetComponent<CustomerController>().earningMultiplier != 0){
			collidingCustomers.Clear();
			selectedCustomer.GetComponent<tk2dSprite>().color = Color.white;
			if (drinkName == "ocha") {
				drinkSlot.GetComponent<Ocha>().ingredientQuantity --;	
			}else{
				if (selectedCustomer.GetComponent<CustomerController>().drinkOrderName == drinkName){
					drinkSlot.GetComponent<DrinkSlots>().ingredientQuantity --;	
				}
			}
			Destroy(this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
		// Raised on both paths, so DrinkSlots.OnDrinkFinish can remove its held drink and allow a
		// new one.
		EventsManager.OnDrinkFinishProcessing();
	}
	
}
