/*
 * Title screen controller. On start it resumes an unfinished tutorial step on its screen. It also
 * credits offline earnings through a welcome popup and, when eligible, shows a review popup. It
 * provides debug actions that reset the saved version or double money, stones or raid points.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class TitleManager : MonoBehaviour {
	public GameObject welcome;
	public GameObject review;
	
	void Start () {
		// Each tutorial step reopens the screen it belongs to. T0, END and the steps from T8
		// onward fall through and leave the scene state unchanged.
		switch(GameManager.Instance.tutorial_state.state){
		case TutorialState.State.T1:
		case TutorialState.State.T2:
		case TutorialState.State.T5:
		case TutorialState.State.T6:
			SceneManager.ChangeState(SceneManager.STATE.FARM);
			TutorialManager.Instance.OnTutorial(GameManager.Instance.tutorial_state.state, 2);
			break;
		case TutorialState.State.T7:
			SceneManager.ChangeState(SceneManager.STATE.BATTLE);
			TutorialManager.Instance.OnTutorial(GameManager.Instance.tutorial_state.state, 0.5f);
			break;
		case TutorialState.State.T3:
			// Only T3 also resets FarmLevel to 0 before reopening the farm shop.
			GameManager.Instance.p_state.FarmLevel = 0;
			SceneManager.Instance.s_state = SceneManager.SHOP_STATE.S_FARM;
			SceneManager.ChangeState(SceneManager.STATE.SHOP);
			TutorialManager.Instance.OnTutorial(GameManager.Instance.tutorial_state.state, 0.5f);
			break;
		case TutorialState.State.T4:
			SceneManager.Instance.s_state = SceneManager.SHOP_STATE.S_FARM;
			SceneManager.ChangeState(SceneManager.STATE.SHOP);
			TutorialManager.Instance.OnTutorial(GameManager.Instance.tutorial_state.state, 0.5f);
			break;
		default:
			break;
		}
		
		GetComponent<Button>().onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			SceneManager.ChangeState(SceneManager.STATE.FARM);
		});
		Sound.PlayBgm("farm");
	}

	/// <summary>
	/// Computes offline income as attack times seconds away, capped at continue_minutes. For
	/// example, with 30 minutes allowed and 7200 seconds away, 1800 seconds count, and an attack of
	/// 5 earns 9000.
	/// </summary>
	public void ReturnApp(){
		float before = (float)DateTime.Now.Subtract(GameManager.Instance.EndTime).TotalSeconds;
		Debug.Log("前回退避時から"+(int)before+"秒経過");
		// A negative gap, meaning the clock is earlier than EndTime, credits nothing and shows no
		// popups.
		if(before < 0) return;
		before = Math.Min(GameManager.Instance.p_state.continue_minutes * 60, before);
		BigInt earn_money = new BigInt(GameManager.Instance.p_state.attack);
		earn_money.Mul(before);
		// The popup shows the amount before it is added to the player's money.
		PopUpProce(earn_money);
		GameManager.Instance.AddMoney(earn_money);
	}
	
	public void PopUpProce(BigInt earn_money){
		CreateWelcomePop(earn_money);
		StartCoroutine(CreateReviewPop());
	}
	
	private void CreateWelcomePop(BigInt earn){
		// The popup is parented to this object's parent and centred there.
		WelcomPopClass w = GlobalSpace.CreateObject(welcome, transform.parent).GetComponent<WelcomPopClass>();
		w.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		w.Extension.onClick.AddListener(()=>{
			// This sets the shop tab for later. The popup's own handler for the same button
			// performs the scene change.
			SceneManager.Instance.s_state = SceneManager.SHOP_STATE.S_BATTLE;
		});
		w.num.text = earn.GetStr(false, false);
		w.ContinueTime_num.text = GameManager.Instance.p_state.continue_minutes.ToString() + "分間";
	}

	private IEnumerator CreateReviewPop(){
		// When the player is not eligible for review, the coroutine ends without creating
		// anything.
		if(!GameManager.Instance.p_state.IsPopUpReview())yield break;
		ReviewPopClass rev = GlobalSpace.CreateObject(review, transform.parent).GetComponent<ReviewPopClass>();
		rev.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

	/// <summary>
	/// Overwrites the saved version with a random number string, shows a confirmation, and quits
	/// the app half a second later.
	/// </summary>
	public void ResetVersion(){
		Sound.PlaySe("Enter");
		StateFileManager.Instance.SaveAppVersion(UnityEngine.Random.Range(0, Int32.MaxValue).ToString());
		GameObject.Find("ResetText").GetComponent<Text>().text = "初期化しました！";
		StartCoroutine(Stop());
	}

	private IEnumerator Stop(){
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}


	public void UpMoney(){
		Sound.PlaySe("Enter");
		GameManager.Instance.p_state.money.Mul(2.0f);
		StartCoroutine(ShowResult("MoneyText"));
	}

	public void UpStone(){
		Sound.PlaySe("Enter");
		// The bonus is applied before doubling, so 500 stones become 3000.
		GameManager.Instance.p_state.Stone += 1000;
		GameManager.Instance.p_state.Stone *= 2;
		StartCoroutine(ShowResult("StoneText"));
	}

	public void UpPoint(){
		Sound.PlaySe("Enter");
		GameManager.Instance.p_state.RaidPoint.Mul(2.0f);
		StartCoroutine(ShowResult("PointText"));
	}

	private IEnumerator ShowResult(string str){
		Text t = GameObject.Find(str).GetComponent<Text>();
		string init = t.text;
		t.text = "2倍にしました！";
		yield return new WaitForSeconds(1.0f);
		// Restores the old text only if it still shows the confirmation. A second quick tap
		// captures the confirmation as its "old" text and then leaves the restored original in
		// place.
		if(t.text == "2倍にしました！")t.text = init;
	}
}
