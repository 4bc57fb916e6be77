using UnityEngine;

/// <summary>
/// The drinks and ingredients of the seven chapters.
/// </summary>
public class RecipeController : SingletonMonoBehaviour<RecipeController> {
	// By drink slot.
	public string[] drinkNameArray = { "Ocha", "Cola", "Melon", "Beer", "Sake", "Yuzu" };
	public string[] ingredientArray = { "Noodles", "Egg", "Chashu", "Nori", "Negi", "Kobe", "Corn", "Shoyu", "Miso", "Tonkotsu" };
	// The price of 10 units, by ingredient.
	public int[] ingredientPriceArray = { 50, 40, 80, 30, 20, 150, 30, 60, 70, 90 };
	// By chapter and slot: slots 0-5 are racks, above 5 soups; -1 is absent.
	public int[][] ingredientList = {
		new int[] { 0, 1, 2, 3, -1, -1, 7, -1 },
		new int[] { 0, 1, 2, 3, 4, -1, 7, 8 },
		new int[] { 0, 1, 2, 3, 4, 6, 7, 8 },
		new int[] { 0, 1, 2, 5, 4, 6, 8, 9 },
		new int[] { 0, 1, 2, 5, 4, 6, 7, 9 },
		new int[] { 0, 1, 2, 5, 3, 6, 8, 9 },
		new int[] { 0, 1, 2, 5, 4, 6, 7, 9 }
	};
}
