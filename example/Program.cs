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
		string shown = "";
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
			string now = Shown(menu);
			if (now != shown && now != "") {
				shown = now;
				Console.WriteLine(shown);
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

	/// <summary>
	/// The chosen character, the profile and the open popup with its buttons.
	/// </summary>
	static string Shown (MainMenuController menu) {
		if (!menu) return "";
		string shown = "Character: " + Text(menu.nameText).Replace("\n", " - ") + " | " + Text(GameObject.Find("ProfileText"));
		GameObject popup = GameObject.Find("PopUpScreen(Clone)");
		if (popup) {
			PopupController controller = popup.GetComponent<PopupController>();
			shown += " | Popup: " + Text(controller.messageText).Replace("\n", " ");
			for (int i = 0; i < controller.buttons.Length; i++) {
				if (controller.buttons[i].activeSelf) shown += " [" + (i + 1) + ": " + Text(controller.buttons[i]) + "]";
			}
		}
		return shown;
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
