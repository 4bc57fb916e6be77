/*
 * Holds an ingredient's name, its source slot and its price.
 */
using UnityEngine;

public class Ingredients : MonoBehaviour {
	
	public string ingredientName = "";
	public GameObject ingredientSlot;
	public float ingredientPrice;
}
