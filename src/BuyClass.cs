/*
 * Purchase popup for a character the player does not own yet. ReinforceManager fills its texts, id
 * and rm, and Visible fades it in. The buy button hands the id back to BuyProceBuyAfter and then
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BuyClass : MonoBehaviour {

	public ReinforceManager rm;

	public int id;
	public Text names;
	public Text power_up;
	public Text price;
	public Image chara;

	public Button buy_btn;
	public Text mess;
	public Button black;
	public bool isProce;

	PopupFade popupFade;

	void Awake() {
		popupFade = new PopupFade (this.gameObject);
	}

	public void Visible() {
		StartCoroutine(_Visible());
	}

	/// <summary>
	/// The buttons are enabled only after the fade-in finishes, so clicks during the fade do
	/// nothing.
	/// </summary>
	IEnumerator _Visible() {
		yield return StartCoroutine(popupFade.FadeIn ());
		buy_btn.enabled = true;
		black.enabled = true;
	}

	void Remove() {
		buy_btn.enabled = false;
		black.enabled = false;
		StartCoroutine(popupFade.FadeOut ());
	}

	void Start () {
		buy_btn.onClick.AddListener(() => {
			rm.BuyProceBuyAfter(id);
			Remove();
		});

		black.onClick.AddListener(()=> {
			Remove();
		});
	}
}
