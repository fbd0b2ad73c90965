/*
 * Singleton popup that shows a raid result. Callers set medal_v and point_v before showing it. The
 * receive button adds them to the player's stones and raid points, clears IsRaidResult and closes
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


public class RaidResultClass : SingletonMonoBehaviour<RaidResultClass>
{

	public Text term;

	public Text rank;

	public Text count;

	public Text medal;

	public Text point;


	public Button receive;

	public Button[] close;


	/// <summary>
	/// Reward amounts that the receive handler adds to the player's state and then resets.
	/// </summary>
	public int medal_v {
		get; set;
	}

	public int point_v {
		get; set;
	}


	PopupFade popupFade;

	void Awake() {
		popupFade = new PopupFade (this.gameObject);
	}

	public void Visible() {
		StartCoroutine(_Visible());
	}

	IEnumerator _Visible() {
		yield return StartCoroutine(popupFade.FadeIn ());
		foreach(Button btns in close) {
			btns.enabled = true;
		}
		receive.enabled = true;
	}

	void Remove() {
		foreach(Button btns in close) {
			btns.enabled = false;
		}
		receive.enabled = false;
		StartCoroutine(popupFade.FadeOut ());
	}

	void Start()
	{
		foreach (Button btns in close) {
			btns.onClick.AddListener (() => {
				Remove ();
			});
		}
		receive.onClick.AddListener(() => {
			GameManager.Instance.p_state.Stone += medal_v;
			GameManager.Instance.p_state.RaidPoint.Add(new BigInt(point_v));
			// Zeroing both values means a second press of receive grants nothing more.
			medal_v = 0;
			point_v = 0;
			Sound.PlaySe("Enter");
			GameManager.Instance.p_state.IsRaidResult = false;
			Remove ();
		});
	}
}
