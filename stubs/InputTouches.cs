// Stand-in for the InputTouches plug-in: Gesture's static events, raised by a host for a mouse
// press or release or a drag (a host clicks; nothing raises the touch events here).
using System;
using UnityEngine;

public class DragInfo {
	public Vector2 pos;
	public int index;

	public DragInfo (Vector2 pos, int index) {
		this.pos = pos;
		this.index = index;
	}
}

public class Gesture {
	public static event Action<Vector2> onMouse1DownE;
	public static event Action<Vector2> onMouse1UpE;
	public static event Action<Vector2> onTouchDownE;
	public static event Action<Vector2> onTouchUpE;
	public static event Action<DragInfo> onDraggingStartE;
	public static event Action<DragInfo> onDraggingE;
	public static event Action<DragInfo> onDraggingEndE;

	public static void Mouse1Down (Vector2 pos) { onMouse1DownE?.Invoke(pos); }
	public static void Mouse1Up (Vector2 pos) { onMouse1UpE?.Invoke(pos); }
	public static void DraggingStart (DragInfo info) { onDraggingStartE?.Invoke(info); }
	public static void Dragging (DragInfo info) { onDraggingE?.Invoke(info); }
	public static void DraggingEnd (DragInfo info) { onDraggingEndE?.Invoke(info); }
}
