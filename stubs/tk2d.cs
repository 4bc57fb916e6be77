// Stand-in for the tk2d 2D Toolkit plug-in (tk2dSprite, tk2dTextMesh, tk2dSpriteAnimator,
// tk2dButton): the state the game sets, nothing drawn. Art is a blank placeholder, so every sprite
// name simply has a stable id.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public int spriteId;
	public Color color = Color.white;
	public bool FlipX;

	public int GetSpriteIdByName (string name) {
		// FNV-1a of the name: the same id for the same name in every run.
		uint hash = 2166136261;
		foreach (char c in name) hash = (hash ^ c) * 16777619;
		return (int) (hash & 0x7fffffff);
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;

	public void Commit () {}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string currentClip;

	public void Play (string name) { currentClip = name; }
}

/// <summary>
/// In the game a tapped button sends its message to its target; a host does that with SendMessage.
/// </summary>
public class tk2dButton : MonoBehaviour {
	public Camera viewCamera;
}
