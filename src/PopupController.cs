using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The popup of UI/PopUpScreen: shows the notification's text and a button for each entry, labelled
/// with its key; a pressed button raises its value as the notification action.
/// </summary>
public class PopupController : MonoBehaviour {
	public GameObject messageText;
	public GameObject[] buttons;
	string[] actions;

	void OnEnable () {
		EventsManager.onNotificationE += OnNotification;
	}

	void OnDisable () {
		EventsManager.onNotificationE -= OnNotification;
	}

	void OnNotification (string text, Dictionary<string, string> buttonActions) {
		messageText.GetComponent<tk2dTextMesh>().text = text;
		messageText.GetComponent<tk2dTextMesh>().Commit();
		actions = new string[buttons.Length];
		int i = 0;
		foreach (KeyValuePair<string, string> button in buttonActions) {
			buttons[i].GetComponent<tk2dTextMesh>().text = button.Key;
			buttons[i].GetComponent<tk2dTextMesh>().Commit();
			actions[i] = button.Value;
			i++;
		}
		for (int j = 0; j < buttons.Length; j++) {
			buttons[j].SetActive(j < i);
		}
	}

	void OnButton1 () {
		EventsManager.OnNotificationAction(actions[0]);
	}

	void OnButton2 () {
		EventsManager.OnNotificationAction(actions[1]);
	}
}
