/*
 * Popup shared by bulk level-up and limit break for one character. ReinforceManager fills it and
 * sets id. Its buttons call back with that id to run the action, to cancel, or to stop a running
 * bulk loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ReinforceIkkatsuClass : MonoBehaviour {

	public ReinforceManager rm;
	public int id;

	public Button black;

	public Image chara;
	public Text number;
	public Button Ikkatsu;

	public GameObject mes;
	public Text lev;
	public Text lim;

	public Image ikkatsu_img;
	public Image ikkatsu_btn_img;

	public Button trans;

	PopupFade popupFade;
	
	void Awake() {
		popupFade = new PopupFade (this.gameObject);
	}

	public void Visible() {
		StartCoroutine(_Visible());
	}

	/// <summary>
	/// The three buttons wake only after the fade-in, and Remove disables them before fading out,
	/// so no action can fire mid-fade.
	/// </summary>
	IEnumerator _Visible() {
		yield return StartCoroutine(popupFade.FadeIn ());
		Ikkatsu.enabled = true;
		black.enabled = true;
		trans.enabled = true;
	}

	public void Remove() {
		Ikkatsu.enabled = false;
		black.enabled = false;
		trans.enabled = false;
		StartCoroutine(popupFade.FadeOut ());
	}

	// Use this for initialization
	void Start () {
		Ikkatsu.onClick.AddListener(() => {
			rm.IkkatsuProce(id);
			Sound.PlaySe("purchase");
		});

		black.onClick.AddListener(() => {
			rm.IkkatsuPopOff(id);
			Sound.PlaySe("Enter");
		});

		trans.onClick.AddListener(() => {
				rm.LoopEnd(id);
				Sound.PlaySe("Enter");
			}
		);
	}		
}
