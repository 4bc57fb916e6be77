using System;
using UnityEngine;

/// <summary>
/// A console host for the first scene, RCMainMenu. Each line of standard input is a button message
/// sent to the menu (OnSelectGirl, OnNewGame, OnStartGame...), `escape` for the back key,
/// `popup N` or `profile N` for a popup's or a profile slot's button, or `wait N` for N seconds.
/// </summary>
public static class Program {
	public static void Main () {
		PlayerLoop.Reset();
		MainMenuController menu = Scene.MainMenu();
		string level = Application.loadedLevelName;
		Console.WriteLine("Level loaded: " + level);
		string name = "";
		string message = "";
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ');
			float seconds = 0.5f;
			if (words[0] == "wait") {
				seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
			} else if (words[0] == "escape") {
				Console.WriteLine("> escape");
				Input.ReleaseKey(KeyCode.Escape);
			} else if (words[0] == "popup") {
				Send(GameObject.Find("PopUpScreen(Clone)"), "OnButton" + words[1]);
			} else if (words[0] == "profile") {
				Send(GameObject.Find("Profiles"), "OnProfile" + words[1]);
			} else if (words[0] != "") {
				Send(menu ? menu.gameObject : null, words[0]);
			}
			PlayerLoop.Run(seconds);
			if (menu && Text(menu.nameText) != name) {
				name = Text(menu.nameText);
				Console.WriteLine("Character: " + name.Replace("\n", " - "));
			}
			GameObject popup = GameObject.Find("PopUpScreen(Clone)");
			message = popup ? message : "";
			if (popup && Text(popup.GetComponent<PopupController>().messageText) != message) {
				PopupController controller = popup.GetComponent<PopupController>();
				message = Text(controller.messageText);
				Console.WriteLine("Popup: " + message.Replace("\n", " ") + " [1: " + Text(controller.buttons[0]) + ", 2: " + Text(controller.buttons[1]) + "]");
			}
			if (Application.loadedLevelName != level) {
				level = Application.loadedLevelName;
				Console.WriteLine("Level loaded: " + level);
			}
			if (Application.quitRequested) {
				Console.WriteLine("The game quits.");
				return;
			}
		}
	}

	static string Text (GameObject go) {
		return go.GetComponent<tk2dTextMesh>().text;
	}

	static void Send (GameObject target, string message) {
		Console.WriteLine("> " + message);
		if (target) target.SendMessage(message);
		else Console.WriteLine("(nothing here takes it)");
	}
}
