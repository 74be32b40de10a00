using UnityEngine;

/// <summary>
/// One live instance of T, kept across scene loads: the one in the scene, else a copy of the prefab
/// that Resources holds under the type's name.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					GameObject prefab = (GameObject)Resources.Load(typeof(T).Name);
					instance = ((GameObject)Instantiate(prefab)).GetComponent<T>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
