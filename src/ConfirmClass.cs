/*
 * Confirmation popup that fades in and enables its buttons once it is visible. Any close button
 * fades it out again, and the jump button switches to the payment shop state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmClass : MonoBehaviour {
	public Button[] close;
	public Button jump;


	PopupFade popupFade;

	void Awake() {
		popupFade = new PopupFade (this.gameObject);
	}

	public void Visible() {
		StartCoroutine(_Visible());
	}

	System.Collections.IEnumerator _Visible() {
		yield return StartCoroutine(popupFade.FadeIn ());
		foreach(Button btns in close) {
			btns.enabled = true;
		}
		jump.enabled = true;
	}

	/// <summary>
	/// The buttons are disabled before fading out, so no click lands while the popup is
	/// disappearing.
	/// </summary>
	void Remove() {
		foreach(Button btns in close) {
			btns.enabled = false;
		}
		jump.enabled = false;
		StartCoroutine(popupFade.FadeOut ());
	}

	void Start()
	{
		foreach (Button btns in close) {
			btns.onClick.AddListener (() => {
				Remove ();
			});
		}
		jump.onClick.AddListener (() => {
			SceneManager.ChangeState(SceneManager.SHOP_STATE.S_PAYMENT);
		});
	}
}
