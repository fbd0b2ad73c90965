/*
 * Splash screen singleton that additively loads the "Start" scene on wake and later fades its
 * child image out before destroying itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashManager : SingletonMonoBehaviour<SplashManager> {

	// Use this for initialization
	void Awake () {
		// Runs the singleton base setup before the scene load.
		base.Awake();
		Application.LoadLevelAdditive("Start");
	}
	
	public IEnumerator FadeOut () {
		var img = GetComponentInChildren<Image>();
		float time = 0;
		// Alpha falls as 1 - elapsed, so the fade takes about one second; at 0.4 seconds the alpha
		// is 0.6.
		while(time < 1){
			time += Time.deltaTime;
			img.color = new Color(1.0f,1.0f,1.0f,1.0f-time);
			yield return 0;
		}
		DestroyObject(gameObject);
	}
}
