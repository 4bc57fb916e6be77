using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and a temporary PlayerPrefs file, and fails if a message
/// threw.
/// </summary>
public class EngineTest : IDisposable {
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	public EngineTest () {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		PlayerLoop.Reset();
	}

	public void Dispose () {
		Exception[] errors = PlayerLoop.errors.ToArray();
		PlayerLoop.Reset();
		File.Delete(prefsFile);
		Assert.Empty(errors);
	}

	/// <summary>
	/// A restart of the program: everything goes but the saved PlayerPrefs.
	/// </summary>
	protected static void Restart () {
		PlayerLoop.Reset();
	}

	protected static string Text (GameObject go) {
		return go.GetComponent<tk2dTextMesh>().text;
	}

	protected static bool Shows (GameObject go, string spriteName) {
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		return sprite.spriteId == sprite.GetSpriteIdByName(spriteName);
	}

	protected static PopupController Popup () {
		return UnityEngine.Object.FindObjectOfType<PopupController>();
	}

	/// <summary>
	/// Presses the popup's button with that label.
	/// </summary>
	protected static void Press (string label) {
		PopupController popup = Popup();
		int index = Array.FindIndex(popup.buttons, button => button.activeSelf && Text(button) == label);
		popup.gameObject.SendMessage("OnButton" + (index + 1));
		PlayerLoop.Step();
	}

	/// <summary>
	/// The screen point over a world position: the camera maps screen x and y to the same world x and y.
	/// </summary>
	protected static Vector2 At (Vector3 position) {
		return new Vector2(position.x, position.y);
	}

	protected static void Tap (Vector3 position) {
		Gesture.Mouse1Down(At(position));
		Gesture.Mouse1Up(At(position));
		PlayerLoop.Step();
	}
}
