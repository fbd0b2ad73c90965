/*
 * Persistent controller for screen transitions. Static methods set the shop or record sub-state,
 * then a coroutine saves farm combo data, fades out, loads a scene named after the state, sets
 * banner visibility and fades back in. State changes are published through reactive properties
 * that are sampled every frame. The banner ad is created hidden at startup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;

public class SceneManager : SingletonMonoBehaviour<SceneManager> {

	public const float TRANS_SECOND = 0.5f;

	public enum STATE{
		FARM,
		BATTLE,
		REINFORCE,
		RAID,
		SHOP,
		OTHER,
		TITLE,
		RAID_BATTLE,
	}

	public enum SHOP_STATE{
		S_FARM,
		S_BATTLE,
		S_RAID,
		S_PAYMENT
	}

	public enum OTHER_STATE{
		O_STAGE,
		O_CHARA,
		O_ENEMY,
		O_BOSS,
		O_DATE
	}

	public STATE state{ get; set; }
	public SHOP_STATE s_state{ get; set; }
	public OTHER_STATE o_state{ get; set; }

	public int bannerFootId{get;set;}

	/// <summary>
	/// Each property samples its field on every Update and emits only when the value changes, so
	/// subscribers see each transition once.
	/// </summary>
	public static IReactiveProperty<STATE> state_change ;
	public static IReactiveProperty<SHOP_STATE> shop_state_change ;
	public static IReactiveProperty<OTHER_STATE> record_state_change ;

	void Awake(){
		base.Awake ();
		state = STATE.TITLE;
		s_state = SHOP_STATE.S_BATTLE;
		state_change = this.UpdateAsObservable ().Select (_ => state).DistinctUntilChanged ().ToReactiveProperty ();
		shop_state_change = this.UpdateAsObservable ().Select (_ => s_state).DistinctUntilChanged ().ToReactiveProperty ();
		record_state_change = this.UpdateAsObservable ().Select (_ => o_state).DistinctUntilChanged ().ToReactiveProperty ();

		IMobileSdkAdsUnityPlugin.registerInline ("PUBLISHER_ID", "MEDIA_ID", "SPOT_ID");
		IMobileSdkAdsUnityPlugin.start("SPOT_ID");
		// The banner is created once here and hidden; TransState only toggles its visibility.
		bannerFootId = IMobileSdkAdsUnityPlugin.show("SPOT_ID", IMobileSdkAdsUnityPlugin.AdType.AD_TYPE_DEFAULT, IMobileSdkAdsUnityPlugin.AdAlignPosition.AD_ALIGN_POSITION_CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.AD_VALIGN_POSITION_TOP);
		IMobileSdkAdsUnityPlugin.setVisibility (bannerFootId,false);
	}

	public void First(){
		Application.LoadLevelAdditive ("STORY");
	}

	public void Tutorial(TutorialState tut){
		if (tut.state != TutorialState.State.END) {
			Application.LoadLevelAdditive ("TUTORIAL");
		}
	}

	public void Init(){
		Application.LoadLevelAdditive ("TITLE");
	}

	void Update(){
		if (UnityEngine.Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
			Debug.Log("input escape");
		}
	}

	public STATE GetState(){
		return state;
	}

	public static void ChangeState(STATE st){
		Instance._ChangeState (st);

	}

	public static void ChangeState(SHOP_STATE s_st){
		// The sub-state is set before the transition starts, because TransState reads it to choose
		// the scene name.
		Instance.s_state = s_st;
		Instance._ChangeState (STATE.SHOP);
	}

	public static void ChangeState(OTHER_STATE o_st){
		Instance.o_state = o_st;
		Instance._ChangeState (STATE.OTHER);
	}

	private void _ChangeState(STATE st){
		StartCoroutine (TransState (st));
	}
		

	IEnumerator TransState(STATE st){

		Resources.UnloadUnusedAssets ();

		// The state still holds the screen being left, so combo progress is copied from the farm
		// into the player state before the farm scene unloads.
		if (state == STATE.FARM) {
			FarmManager farm = GameObject.Find ("FarmManager").GetComponent<FarmManager> ();
			PlayerState tmp = GameManager.Instance.p_state;
			tmp.ComboTimer = farm.ComboTimer;
			tmp.ComboCount = farm.ComboCount;
			tmp.ComboMoney.Set(farm.ComboMoney);
		}

		if(state == SceneManager.STATE.RAID){
			DestroyObject (GameObject.Find ("Result"));
		}

		yield return StartCoroutine (FadeManager.Instance.FadeOut (0.25f));

		state = st;
		Debug.Log("Scene to "+state);
		UnityEngine.Application.LoadLevel ("BLANK");

		string nextScene;
		// Scene names are the enum names: SHOP with S_RAID loads scene "S_RAID", and FARM loads
		// "FARM".
		if (st == STATE.SHOP) {
			nextScene = s_state.ToString ();
		} else if (st == STATE.OTHER) {
			nextScene = o_state.ToString ();
		} else {
			nextScene = state.ToString ();
		}

		UnityEngine.Application.LoadLevel (nextScene);

		bool isVisible = true;
		TutorialState ts = GameManager.Instance.tutorial_state;
		if (!ts.isEnd ()) {
			// Until the tutorial ends, the banner stays hidden on each screen whose tutorial step
			// flag is not yet set, for example BATTLE while isT8 is false.
			if (ts.isPrevMiddle () || state == SceneManager.STATE.BATTLE && !ts.isT8 || state == SceneManager.STATE.REINFORCE && !ts.isT9 || state == SceneManager.STATE.RAID && !ts.isT10 || state == SceneManager.STATE.SHOP && s_state == SceneManager.SHOP_STATE.S_BATTLE && !ts.isT11 || state == SceneManager.STATE.SHOP && s_state == SceneManager.SHOP_STATE.S_RAID && !ts.isT12) {
				isVisible = false;
			}
		}

		// The title screen and the O_STAGE record screen never show the banner.
		if (state == SceneManager.STATE.OTHER && o_state == SceneManager.OTHER_STATE.O_STAGE) {
			isVisible = false;
		}
		if (state == SceneManager.STATE.TITLE) {
			isVisible = false;
		}
		IMobileSdkAdsUnityPlugin.setVisibility (bannerFootId,isVisible);

		yield return StartCoroutine (FadeManager.Instance.FadeIn (0.25f));
	}

	public void ChangeGacha(){
		FadeManager.Instance.LoadLevel ("Raid_Gacha", TRANS_SECOND);
	}
}
