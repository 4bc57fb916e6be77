// Stand-in for the iTween plug-in: MoveTo, MoveBy, ScaleTo, RotateBy, ShakeRotation and ValueTo as
// linear tweens on scaled time, ticked by the player loop. Keys are case-insensitive; oncomplete and
// onupdate are sent with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keys such as easetype, speed, position and ignoretimescale are not read here, whereas iTween
/// honours them.
/// </summary>
public class iTween {
	static List<iTween> tweens = new List<iTween>();

	GameObject target;
	string kind;
	Hashtable args;
	float delay;
	float duration;
	float elapsed;
	bool started;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void MoveBy (GameObject target, Hashtable args) { Add(target, "moveby", args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void RotateBy (GameObject target, Hashtable args) { Add(target, "rotate", args); }
	public static void ShakeRotation (GameObject target, Hashtable args) { Add(target, "shake", args); }
	public static void ValueTo (GameObject target, Hashtable args) { Add(target, "value", args); }

	static void Add (GameObject target, string kind, Hashtable args) {
		iTween tween = new iTween();
		tween.target = target;
		tween.kind = kind;
		tween.args = args;
		tween.delay = Number("delay", args, 0f);
		tween.duration = Number("time", args, 1f);
		tweens.Add(tween);
	}

	static float Number (string key, Hashtable args, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	bool isLocal { get { return args.ContainsKey("islocal") && (bool) args["islocal"]; } }

	Vector3 current {
		get {
			switch (kind) {
				case "scale": return target.transform.localScale;
				case "rotate": case "shake": return target.transform.rotation.eulerAngles;
				case "value": return new Vector3(Number("from", args, 0f), 0f, 0f);
				default: return isLocal ? target.transform.localPosition : target.transform.position;
			}
		}
		set {
			switch (kind) {
				case "scale": target.transform.localScale = value; break;
				case "rotate": case "shake": target.transform.rotation.eulerAngles = value; break;
				case "value": break;
				default:
					if (isLocal) target.transform.localPosition = value;
					else target.transform.position = value;
					break;
			}
		}
	}

	void Begin () {
		started = true;
		from = current;
		Vector3 given = new Vector3(Number("x", args, 0f), Number("y", args, 0f), Number("z", args, 0f));
		switch (kind) {
			case "moveby": to = from + given; break;
			case "rotate": to = from + given * 360f; break;
			case "shake": to = from; break;
			case "value": to = new Vector3(Number("to", args, 0f), 0f, 0f); break;
			default: to = new Vector3(Number("x", args, from.x), Number("y", args, from.y), Number("z", args, from.z)); break;
		}
	}

	/// <summary>
	/// Advances every tween by the frame's scaled time; a finished one sends its oncomplete.
	/// </summary>
	internal static void Tick () {
		foreach (iTween tween in tweens.ToArray()) {
			if (!tween.target) {
				tweens.Remove(tween);
				continue;
			}
			float step = Time.deltaTime;
			if (tween.delay > 0f) {
				tween.delay -= step;
				if (tween.delay > 0f) continue;
				step = -tween.delay;
			}
			if (!tween.started) tween.Begin();
			tween.elapsed += step;
			float t = tween.duration > 0f ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
			Vector3 value = tween.from + (tween.to - tween.from) * t;
			// This shake is a fixed sine that fades out, where iTween shakes by random amounts.
			if (tween.kind == "shake" && t < 1f) value = value + new Vector3(Number("x", tween.args, 0f), Number("y", tween.args, 0f), Number("z", tween.args, 0f)) * ((1f - t) * (float) Math.Sin(tween.elapsed * 60f));
			tween.current = value;
			if (tween.kind == "value") tween.Send("onupdate", value.x);
			if (t < 1f) continue;
			// Only "loop" repeats; iTween's "pingPong" ends here like a one-shot tween.
			if ((string) tween.args["looptype"] == "loop") {
				tween.elapsed = 0f;
				tween.current = tween.from;
				continue;
			}
			tweens.Remove(tween);
			tween.Send("oncomplete", tween.args["oncompleteparams"]);
		}
	}

	void Send (string key, object value) {
		if (!args.ContainsKey(key)) return;
		GameObject receiver = (args[key + "target"] as GameObject) ?? target;
		if (receiver) receiver.SendMessage((string) args[key], value);
	}

	internal static void Reset () { tweens.Clear(); }
}
