using UnityEngine;

/// <summary>
/// The decorations of the level shop, named after the animations LevelController plays.
/// </summary>
public class ShopItemData : SingletonMonoBehaviour<ShopItemData> {
	public class ItemDetails {
		public string itemName;
		public string itemDesc;
		public int itemPrice;
		public string itemSpriteID;
	}

	// By chapter.
	string[] lamps = { "lantern", "lamp", "ambient_3", "ambient_4", "ambient_5", "ambient_6", "ambient_7" };
	string[] specials = { "bookshelves", "painting", "aquarium", "poster", "jukebox", "fountain", "tv" };
	// Tiers 0-2 cost coins; tier 3 costs diamonds.
	int[] coinPrices = { 200, 500, 1000 };

	/// <summary>
	/// Categories: 0 lamp, 1 fan or AC, 2 the chapter's special piece, 3 cat, 4 trash can.
	/// </summary>
	public ItemDetails GetItemByCategoryAndId (int chapter, int category, int itemId) {
		string kind;
		switch (category) {
			case 0:
				kind = lamps[chapter];
				break;
			case 1:
				kind = chapter < 3 ? "fan" : "ac";
				break;
			case 2:
				kind = specials[chapter];
				break;
			case 3:
				kind = "cat";
				break;
			default:
				kind = "trashcan";
				break;
		}
		ItemDetails item = new ItemDetails();
		item.itemName = "shopName_" + kind;
		item.itemDesc = "shopDesc_" + category;
		item.itemPrice = itemId < 3 ? coinPrices[itemId] * (chapter + 1) : 10 + 5 * chapter;
		item.itemSpriteID = kind + "_" + (itemId + 1);
		return item;
	}
}
