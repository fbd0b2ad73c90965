/*
 * Gives a MonoBehaviour type a single shared instance, found in the scene and kept across scene
 * loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	private static	T	_instance;

	public static T Instance {
		get {
			if ( _instance == null ) {
				_instance = (T)FindObjectOfType(typeof(T));

				if ( _instance == null ) {
					Debug.LogError(typeof(T) + "is nothing");
				}
			}

			return _instance;
		}
	}

	protected void Awake () {
		// A duplicate destroys its whole GameObject, keeping the one Instance already holds.
		if (this != Instance) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
	}
}
