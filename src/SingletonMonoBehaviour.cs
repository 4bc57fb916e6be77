using UnityEngine;

/// <summary>
/// Instance is the one in the scene, else a new object holding T.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType<T>();
			}
			if (!instance) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
