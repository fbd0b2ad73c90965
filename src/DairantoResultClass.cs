/*
 * Manages a popup that fades in and out over its own game object, using a PopupFade built in
 * Awake. Visible runs the fade-in and enables the close buttons only once it finishes. Pressing
 * any close button disables all of them and then starts the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DairantoResultClass : MonoBehaviour
{
	public Button[] close;
	public Text kakutoku;
	public Text konkai;

	private PopupFade popupFade;
	void Awake()
	{
		popupFade = new PopupFade(this.gameObject);
	}
	
	public void Visible()
	{
		StartCoroutine(_Visible());
	}
	
	private IEnumerator _Visible()
	{
		yield return StartCoroutine(popupFade.FadeIn());
		
		// Buttons are enabled only after the fade-in coroutine completes, so a click cannot start
		// a fade-out while the fade-in is still running.
		foreach(Button b in close){
			b.enabled = true;
		}
	}
	
	private void Remove()
	{
		// Disabling first stops repeated clicks from starting overlapping fade-outs.
		foreach(Button b in close){
			b.enabled = false;
		}
		
		StartCoroutine(popupFade.FadeOut());
	}

	void Start()
	{
		foreach (Button b in close) {
			b.onClick.AddListener(() => {
				Remove();
			});
		}
	}
}
