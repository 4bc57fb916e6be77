/*
 * Handles the button that opens the normal shop by sliding levelPanel to x -1585. A press over it
 * swaps in the pressed sprite and hides the glow, and a release over it plays a sound, slides the
 * panel and raises the shop-open event. It also opens the shop without input when the
 * selector-complete event arrives while LevelData's goToLevelShop flag is set.
 */
using UnityEngine;

public class NormalShopButton : MonoBehaviour {
	public GameObject glow;
	public GameObject sprite;
	public GameObject levelPanel;

	void OnEnable () {
		// register onclick event
		Gesture.onMouse1DownE			+= Pressed;
		Gesture.onTouchDownE			+= Pressed;
		Gesture.onMouse1UpE				+= Unpressed;
		Gesture.onTouchUpE				+= Unpressed;
		EventsManager.onSelectorUpdateCompleteE	+= OnSelectorUpdateComplete;
	}

	void OnDisable () {
		// unregister onclick event
		Gesture.onMouse1DownE			-= Pressed;
		Gesture.onTouchDownE			-= Pressed;
		Gesture.onMouse1UpE				-= Unpressed;
		Gesture.onTouchUpE				-= Unpressed;
		EventsManager.onSelectorUpdateCompleteE	-= OnSelectorUpdateComplete;
	}

	void OnSelectorUpdateComplete () {
		if (LevelData.Instance.goToLevelShop) {
			iTween.MoveTo(levelPanel, iTween.Hash(
							"x", -1585f, "time", 0.5f,
							"onCompleteTarget", this.gameObject, "onComplete", "UpdateShopItemSelection"));
			// Clearing the flag makes this automatic open happen only once per request.
			LevelData.Instance.goToLevelShop	= false;
		}
	}

	void UpdateShopItemSelection ()  {
		EventsManager.OnUpdateItemButton();
	}

	void Pressed (Vector2 pos) {
		Ray ray		= Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			if (hit.collider.gameObject == this.gameObject) {
				glow.active		= false;
				sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_button3");
			}
		}
	}
	
	void Unpressed (Vector2 pos) {
		Ray ray		= Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			if (hit.collider.gameObject == this.gameObject) {
				AudioController.Play("button_next");
				iTween.MoveTo(levelPanel, iTween.Hash("x", -1585f, "time", 0.5f));
				EventsManager.OnLevelShopOpen();
			}
		}

		// Any release restores the glow and the normal sprite, even one whose press started
		// elsewhere.
		if (glow) {
			glow.active		= true;
			sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_button1");
		}
	}
}
