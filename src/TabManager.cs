/*
 * Drives the tab bar. Tapping tab button i requests scene state i, and every state change redraws
 * the tabs and toggles the attacks-per-second display.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class TabManager : SingletonMonoBehaviour<TabManager>{
	public Sprite[] off_tex;
	public Sprite[] on_tex;
	public Button[] btn;
	public GameObject attack_per_second;

	public bool isChanging{get;set;}
	
	void Start(){
		for(int i=0;i<btn.Length;i++){
			// Captures a per-iteration copy so each closure keeps its own index.
			int tmp = i;
			// タブボタンが押されたら、ステート変更
			btn[tmp].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.5)).Subscribe(x=>{Sound.PlaySe("Enter");SceneManager.ChangeState((SceneManager.STATE)tmp);});
		}

		//ステートが変更されたとき
		SceneManager.state_change.Subscribe(x=>{
			// タブを変更する
			ChangeTabDisplay(x);
		});
	}

	/// <summary>
	/// Requires off_tex and on_tex to have an entry for every button index and the mapped state
	/// index.
	/// </summary>
	void ChangeTabDisplay (SceneManager.STATE state){
		for(int i=0;i<btn.Length;i++){
			btn[i].GetComponent<Image>().sprite = off_tex[i];
		}
		int ton = (int)state;
		// RAID_BATTLE has no tab of its own, so it lights the RAID tab.
		if(state == SceneManager.STATE.RAID_BATTLE)ton = (int)SceneManager.STATE.RAID;
		btn[ton].GetComponent<Image>().sprite = on_tex[ton];

		if(state == SceneManager.STATE.BATTLE || state == SceneManager.STATE.REINFORCE || state == SceneManager.STATE.SHOP){
			attack_per_second.SetActive(true);
		}else{
			attack_per_second.SetActive(false);
		}
	}
}
