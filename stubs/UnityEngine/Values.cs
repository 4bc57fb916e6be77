// Stand-in for Unity's value types and helpers (Vector2, Vector3, Quaternion, Color, Mathf, Random,
// Ray, RaycastHit, Debug, enums and attributes): only what the game's scripts call.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float) Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	/// <summary>
	/// Kept as Euler angles in degrees; the game only rotates about z.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01 (float value) { return Clamp(value, 0f, 1f); }
	}

	public static class Random {
		internal static System.Random generator = new System.Random(1);
		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range (int min, int max) { return generator.Next(min, max); }
	}

	public struct Ray {
		public Vector3 origin;
		public Ray (Vector3 origin) { this.origin = origin; }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { Escape }
	public enum ThreadPriority { Normal, High }
	public enum NetworkReachability { NotReachable }

	public class HideInInspector : Attribute {}
}
