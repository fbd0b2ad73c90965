/*
 * Stamina recovery popup. Every frame it redraws three stamina icons, a countdown and the stone
 * count from player state. Its buttons buy a full refill for 100 stones, open the payment shop, or
 * close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class RecoverClass : MonoBehaviour {

	public Text mes;
	public Button zen;
	public Button kou;
	public Button black;
	public Text medal;
	public RaidReferManager rrm;
	public Image[] stamina;
	public Text rest_time;

	PopupFade popupFade;
	bool isProce;

	void Awake() {
		popupFade = new PopupFade (this.gameObject);
	}

	public void Visible() {
		StartCoroutine(_Visible());
	}

	IEnumerator _Visible() {
		yield return StartCoroutine(popupFade.FadeIn ());
		black.enabled = true;
	}

	void Remove() {
		black.enabled = false;
		StartCoroutine(popupFade.FadeOut ());
	}

	void Start()
	{
		black.onClick.AddListener(() => {
			Remove ();
			Sound.PlaySe ("Enter");
		});

		zen.onClick.AddListener(() => {
			Sound.PlaySe("Enter");
			// Stamina tops out at three, so pressing this on a full bar spends nothing.
			if(GameManager.Instance.p_state.Stamina == 3) {
				return;
			}
			if(GameManager.Instance.SubStone(100)) {
				// StaminaDate is moved an hour into the past, so Update's countdown clamps to 0
				// and shows 00:00 after a refill.
				GameManager.Instance.p_state.StaminaDate = DateTime.Now.Subtract(new TimeSpan(1,0,0));
				GameManager.Instance.p_state.Stamina = 3;
			} else {
				mes.text = "ダイヤが足りません。\n購入ボタンを押してダイヤを追加して下さい。";
			}
		});

		kou.onClick.AddListener (() => {
			Sound.PlaySe("Enter");
			SceneManager.ChangeState(SceneManager.SHOP_STATE.S_PAYMENT);
		});
	}

	void Update() {
		int sec = (int)GameManager.Instance.p_state.StaminaDate.Subtract(DateTime.Now).TotalSeconds;
		int s = GameManager.Instance.p_state.Stamina;
		StaminaUpdate(s);
		sec = Mathf.Max(0,sec);
		// Keeps only the remainder within a 180-second cycle. For example, 250 seconds left
		// becomes 70, which is shown as 01:10.
		while(sec >= 180) {
			sec -= 180;
		}
		rest_time.text = string.Format("{0:00}:{1:00}",sec/60%60,sec%60);
		medal.text = GameManager.Instance.p_state.Stone.ToString();
	}

	public void StaminaUpdate(int cnt) {
		// Slot i shows the filled sprite when cnt is greater than i. For example, cnt 2 gives
		// filled, filled, empty.
		bool[] cnts = new bool[3] {cnt > 0,cnt > 1,cnt > 2};
		for(int i = 0; i < 3; ++i) {
			stamina[i].sprite = (cnts[i])? rrm.stamina_tex[0]: rrm.stamina_tex[1];
		}
	}
	
}
