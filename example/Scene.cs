using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds what a scene would hold, as the Unity editor would: objects with their components and
/// fields wired.
/// </summary>
public static class Scene {
	/// <summary>
	/// An object with the given components.
	/// </summary>
	public static GameObject Part (string name, params Type[] components) {
		GameObject go = new GameObject(name);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Fills each unset GameObject field of the component with a blank sprite, text, button and
	/// collider of the field's name.
	/// </summary>
	public static T Wire<T> (T component) where T : Component {
		foreach (FieldInfo field in typeof(T).GetFields()) {
			if (field.FieldType == typeof(GameObject) && field.GetValue(component) == null) {
				field.SetValue(component, Part(field.Name, typeof(tk2dSprite), typeof(tk2dTextMesh), typeof(tk2dButton), typeof(BoxCollider)));
			}
		}
		return component;
	}

	public static void MainCamera () {
		Part("Main Camera", typeof(Camera)).tag = "MainCamera";
	}

	/// <summary>
	/// The RCMainMenu scene: the camera, the music, the menu with every object its fields name,
	/// ProfileText and the profile slots.
	/// </summary>
	public static MainMenuController MainMenu () {
		Application.LoadLevel("RCMainMenu");
		PlayerLoop.Step();
		MainCamera();
		if (!UnityEngine.Object.FindObjectOfType<MusicController>()) {
			UnityEngine.Object.DontDestroyOnLoad(Part("Music", typeof(MusicController)));
		}
		Part("ProfileText", typeof(tk2dTextMesh));
		ProfileController profiles = Part("Profiles").AddComponent<ProfileController>();
		profiles.slotTexts = new GameObject[] { Part("Slot1", typeof(tk2dTextMesh)), Part("Slot2", typeof(tk2dTextMesh)), Part("Slot3", typeof(tk2dTextMesh)) };
		MainMenuController menu = Wire(Part("MainMenu").AddComponent<MainMenuController>());
		menu.versionText = Part("Version").AddComponent<tk2dTextMesh>();
		menu.boyChar.transform.position = new Vector3(150f, 0f, 0f);
		menu.girlChar.transform.position = new Vector3(400f, 0f, 0f);
		PlayerLoop.Step();
		return menu;
	}
}
