/*
 * Each gallery entry button works out whether its entry is locked from GameData, then shows either
 * a placeholder thumbnail or the entry's own sprite. It does this on Start and again whenever play
 * returns from pause. While enabled, it listens for mouse and touch presses and for photobook
 * events. A press that raycasts onto this button makes it the single selected entry: it first
 * broadcasts a selection clear, then fills the shared detail image, name and description with
 * either the entry's content or locked and download text. Category selection turns each button's
 * collider on or off, so only buttons in the chosen category can be hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GalleryButtonController : MonoBehaviour {
	public string category;
	public string name;
	public GameObject descriptionText;
	public GameObject nameText;
	public GameObject selector;
	public GameObject detailImage;
	public GameObject downloadButton;
	bool isLocked = false;
	bool isSelected = false;
	
	static Dictionary<string, int> dz = new Dictionary<string, int> ();

	/// <summary>
	/// These three names have no case in UpdateGallery, so they are never locked, and Start fills
	/// the shared detail panel with their content straight away.
	/// </summary>
	void Start () {
		UpdateGallery ();
		if (name == "MCboy" || name == "monk" ||  name  == "shop_1") {
			downloadButton.SetActive (false);
			detailImage.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
			descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Desc").Replace("\\n", "\n");
			descriptionText.GetComponent<tk2dTextMesh>().Commit();
			nameText.active = true;
			nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Name").Replace("\\n", "\n");
			nameText.GetComponent<tk2dTextMesh>().Commit();
		}
	}

	/// <summary>
	/// Most cases only ever set isLocked to true, so those entries stay locked for this object's
	/// lifetime. Only sis, john and mario reassign it both ways on each call.
	/// </summary>
	void UpdateGallery(){
		switch (name) {
			case "tourist":
				if (!GameData.Instance.unlockedChapters[1]){
					isLocked = true;
				}
			break;
			case "yakuza":
				if (!GameData.Instance.unlockedChapters[2]){
					isLocked = true;
				}
			break;
			case "ghost":
				if (!GameData.Instance.unlockedChapters[2]){
				isLocked = true;
				}
			break;
			case "sumo":
				if (!GameData.Instance.unlockedChapters[3]){
					isLocked = true;
				}
			break;
			case "idol":
				if (!GameData.Instance.unlockedChapters[4]){
					isLocked = true;
				}
				break;
			case "bodyguard":
				if (!GameData.Instance.unlockedChapters[4]){
				isLocked = true;
				}
				break;
			case "chong":
				if (!GameData.Instance.unlockedChapters[5]){
				isLocked = true;
				}
				break;
			case "hobo":
				if (!GameData.Instance.unlockedChapters[6]){
				isLocked = true;
				}
				break;
			case "SGboy":
				if (!GameData.Instance.unlockedChapters[5]){
					isLocked = true;
				}
				break;
			case "SGgirl":
				if (!GameData.Instance.unlockedChapters[5]){
					isLocked = true;
				}
				break;
				case "sis":
				if (!GameData.Instance.sisHasUnlocked){
					isLocked = true;
				}
				else{
					isLocked = false;
				}
				break;
			case "john":
				if (!GameData.Instance.johnHasUnlocked) {
					isLocked = true;
				}
				else{
					isLocked = false;
				}
				break;
			case "mario":
				if (!GameData.Instance.marioHasUnlocked) {
					isLocked = true;
				}
				else{
					isLocked = false;
				}
				break;
			case "shop_2":
				if (!GameData.Instance.unlockedChapters[1]){
					isLocked = true;
				}
				break;
			case "shop_3":
				if (!GameData.Instance.unlockedChapters[2]){
					isLocked = true;
				}
				break;
			case "shop_4":
				if (!GameData.Instance.unlockedChapters[3]){
					isLocked = true;
				}
				break;
			case "shop_5":
				if (!GameData.Instance.unlockedChapters[4]){
					isLocked = true;
				}
				break;
			case "shop_6":
				if (!GameData.Instance.unlockedChapters[5]){
					isLocked = true;
				}
				break;
			case "shop_7":
				if (!GameData.Instance.unlockedChapters[6]){
					isLocked = true;
				}
				break;
				default:
				break;
			}
			// Sprite IDs are looked up in the detail image's sprite collection and applied to this
			// button's own sprite. Buttons in the "shop" category keep whatever sprite they
			// already have.
			if (isLocked && category != "shop") {
				gameObject.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName("thumbnail");
			}
			else if(category != "shop"){
				gameObject.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
			}
			// This refreshes the panel when an entry that is already selected becomes unlocked,
			// for example after returning from pause.
			if (isSelected && !isLocked) {
				iTween.MoveTo(selector, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 0.2f));
				detailImage.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
				descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Desc").Replace("\\n", "\n");
				descriptionText.GetComponent<tk2dTextMesh>().Commit();
				nameText.active = true;
				nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Name").Replace("\\n", "\n");
				nameText.GetComponent<tk2dTextMesh>().Commit();
				downloadButton.SetActive(false);
			}
		}
	
	private void OnEnable(){
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		EventsManager.onReturnFromPauseE += UpdateGallery;
		EventsManager.onClearPhotobookSelectionE += ClearSelection;
		EventsManager.onPhotobookSelectionE += OnCategorySelect;
	}
	
	private void OnDisable(){
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		EventsManager.onReturnFromPauseE -= UpdateGallery;
		EventsManager.onClearPhotobookSelectionE -= ClearSelection;
		EventsManager.onPhotobookSelectionE -= OnCategorySelect;
	}
	/// <summary>
	/// A button whose category doesn't match gets its collider disabled, so the raycast in Pressed
	/// can no longer hit it.
	/// </summary>
	void OnCategorySelect(string categoryName){
		if (category != categoryName) {
			gameObject.collider.enabled = false;
		}
		else{
			gameObject.collider.enabled = true;
		}
		if (categoryName == "normal" || categoryName == "shop") {
			downloadButton.SetActive (false);
		} else if (isSelected && isLocked) {
			// Only the three guest entries show a download button, only while locked, and only when
			// a category other than "normal" or "shop" is chosen.
			if (name == "john" || name == "sis" || name == "mario"){
				downloadButton.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Only the flag is reset here; the selector and detail panel keep their current content until
	/// another button is pressed.
	/// </summary>
	void ClearSelection(){
		isSelected = false;
	}
	void Pressed(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		// Physics.Raycast reports the nearest collider, so this button reacts only when it is the
		// frontmost object under the press.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity ) && hit.collider.gameObject == gameObject) {
			AudioController.Play("button_select");
			// The clear event resets isSelected on every subscribed button, including this one, so
			// the flag must be set after it. In the other order, no button would end up selected.
			EventsManager.ClearPhotobookSelection();
			isSelected = true;
			if (isLocked){
				if (name == "mario"){
					downloadButton.SetActive(true);
					// The button's DownloadLinkController is given a key matching this entry
					// before the button is shown.
					downloadButton.GetComponent<DownloadLinkController>().name = "trainlegend";
					descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("DownloadTrainLegend").Replace("\\n", "\n");
				}
				else if (name == "sis"){
					downloadButton.SetActive(true);
					downloadButton.GetComponent<DownloadLinkController>().name = "cutekill";
					descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("DownloadCuteKill").Replace("\\n", "\n");
				}
				else if (name == "john"){
					downloadButton.SetActive (true);
					downloadButton.GetComponent<DownloadLinkController>().name = "infinitesky";
					descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("DownloadInfiniteSky").Replace("\\n", "\n");
				}
				else{
					downloadButton.SetActive(false);
					descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("Locked");
				}
				// A single Commit covers all four locked branches, so each one only assigns the
				// text.
				descriptionText.GetComponent<tk2dTextMesh>().Commit();
				iTween.MoveTo(selector, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 0.2f));
				detailImage.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName("thumbnail");
				// Locked entries hide the name line and show the placeholder thumbnail instead of
				// the entry art.
				nameText.active = false;
			}
			else{
				downloadButton.SetActive(false);
				iTween.MoveTo(selector, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 0.2f));
				detailImage.GetComponent<tk2dSprite>().spriteId = detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
				descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Desc").Replace("\\n", "\n");
				descriptionText.GetComponent<tk2dTextMesh>().Commit();
				nameText.active = true;
				nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name + "Name").Replace("\\n", "\n");
				nameText.GetComponent<tk2dTextMesh>().Commit();
			}
		}
	}
}
