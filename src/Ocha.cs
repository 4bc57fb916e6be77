using UnityEngine;

/// <summary>
/// The ocha pot's stock.
/// </summary>
public class Ocha : MonoBehaviour {
	public int ingredientQuantity;
}
