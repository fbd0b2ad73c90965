/*
 * Scene singleton that owns the live PlayerState, keeps the money and attack labels in step with
 * it, and drives idle income. Start either wipes save data when the stored app version differs or
 * loads the saved managers, and in both cases then reads the player state back from storage.
 * Update adds attack times frame time as money outside battle, saves everything once a second
 * (every 10 seconds in battle), and advances digit_step when money outgrows the display window.
 * Pausing and quitting save everything and record the end time.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMonoBehaviour<GameManager> {
    public Text money_text;
    public Text attack_text;
    private float timer;
    private TitleManager tm;
    /// <summary>
    /// If the stored version differs from this string, Start erases all saves and starts over.
    /// </summary>
    private string app_version = "1.0.1";
    
    public PlayerState p_state { get; set; }
    public DateTime EndTime { get; set; }
    public TutorialState tutorial_state { get; set; }

    public void SetAttack() {
        p_state.attack = CharaStateManager.Instance.CulAttack();
        attack_text.text = p_state.attack.GetStr();
    }

    public BigInt GetAttack() {
        return p_state.attack;
    }

    public void SetMoney(BigInt a) {
        p_state.money.Set(a);
        money_text.text = p_state.money.GetStr();
    }

    /// <summary>
    /// Besides the total, keeps a per-day sum keyed by today's date. A new day's entry is a copy of
    /// a, so later changes to a do not touch it.
    /// </summary>
    public void AddMoney(BigInt a) {// 追加する金額
        p_state.money.Add(a);
        money_text.text = p_state.money.GetStr();
        if(p_state.daily.ContainsKey(System.DateTime.Today)){
            p_state.daily[System.DateTime.Today].Add(a);
        }
        else{
            p_state.daily[System.DateTime.Today] = new BigInt(a);
        }
    }

    /// <summary>
    /// Returns false and leaves money unchanged when money is less than a.
    /// </summary>
    public bool SubMoney(BigInt a) {
        if(!p_state.money.IsGreaterEqual(a)) {
            return false;
        }
        p_state.money.Sub(a);
        money_text.text = p_state.money.GetStr();
        return true;
    }

    public bool SubStone(int num) {
        if(p_state.Stone < num) {
            return false;
        }
        p_state.Stone -= num;
        return true;
    }

    void Start() {
        // On a mismatch the defaults are written first and the version last. Both branches then
        // reload p_state from storage, so p_state always comes from the saved copy.
        if(StateFileManager.Instance.LoadAppVersion() != app_version) {
            SceneManager.Instance.First();
            PreviewLabs.PlayerPrefs.DeleteAll();
            StateFileManager.Instance.SavePlayerState(new PlayerState());
            CharaStateManager.Instance.ResetCharaState();
            BossStateManager.Instance.ResetBossState();
            ProductStateManager.Instance.ResetProductState();
            StateFileManager.Instance.SaveAppVersion(app_version);
            StateFileManager.Instance.SaveEndTime(DateTime.Now);
            StateFileManager.Instance.SaveTutorial(new TutorialState(TutorialState.State.T1));
        }
        else {
            SceneManager.Instance.Init();
            CharaStateManager.Instance.LoadCharaState();
            BossStateManager.Instance.LoadBossState();
            ProductStateManager.Instance.LoadProductState();
            StartCoroutine(CallReturnApp());
        }
        EndTime = StateFileManager.Instance.LoadEndTime();
        p_state = StateFileManager.Instance.LoadPlayerState();
        tutorial_state = StateFileManager.Instance.LoadTutorial();
        SceneManager.Instance.Tutorial(tutorial_state);
        // Passing the player's own money here just refreshes the money label.
        SetMoney(p_state.money);
        SetAttack();
        
        if(SplashManager.Instance != null) {
            StartCoroutine(SplashManager.Instance.FadeOut());
        }
    }

    private IEnumerator CallReturnApp() {
        yield return new WaitForSeconds(0.1f);
        TitleManager tm = null;
        while(!tm) {
            GameObject title = GameObject.Find("TitleManager");
            if(title) tm = title.GetComponent<TitleManager>();
            if(!tm) yield return null;
        }
        tm.ReturnApp();
    }

    void Update() {
        if(SceneManager.Instance.GetState() == SceneManager.STATE.BATTLE) {// バトル中は毎秒勝手に加算しない
            // One timer serves both modes; in battle no income is added and saving waits for 10
            // seconds.
            timer += Time.deltaTime;
            if(timer < 10f) return;
            timer = 0f;
            AllSave(false);
            return;
        }

        // Per-frame income is a copy of attack scaled by frame time; for example, attack 600 over
        // 0.016 s gives 9.6, which rounds to 10.
        BigInt attack_once = new BigInt(p_state.attack);
        attack_once.Mul(Time.deltaTime);
        AddMoney(attack_once);

        timer += Time.deltaTime;

        if(timer < 1f) return;
        timer = 0f;
        AllSave(false);

        // When money gains a limb above the shown window, the window moves up one step, and attack
        // and the reinforce screen are refreshed.
        if(GetMoney().CheckDigitChange()) {
            p_state.digit_step += 1;
            SetAttack();
            if(SceneManager.Instance.state == SceneManager.STATE.REINFORCE) {
                GameObject.FindObjectOfType<ReinforceManager>().UpdateAll();
            }
        }

        // If per-frame income rounds to zero, the full attack is added here once per second
        // instead; for example, attack 20 at 0.016 s gives 0.32, which rounds to 0.
        if(attack_once.IsEqual(new BigInt())) {
            AddMoney(p_state.attack); //画面生成直後のみ加算
        }
    }

    public BigInt GetMoney() {
        return p_state.money;
    }

    public void OnApplicationQuit() {
        Debug.Log("アプリ終了");
        AllSave(true);
        //time保管
        CheckAndSaveEndTime();
        GoogleIAB.unbindService();
    }

    void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus == true) {
            Debug.Log("バックグラウンドに以降");
            AllSave(true);
            
            //time保管
            CheckAndSaveEndTime();
        }
        else {
            Debug.Log("バックグラウンドから復帰");
        }
    }

    //全セーブ
    void AllSave(bool isMes) {
        StateFileManager.Instance.SavePlayerState(p_state);
        StateFileManager.Instance.SaveCharaState();
        StateFileManager.Instance.SaveExCharaState();
        StateFileManager.Instance.SaveBossState();
        StateFileManager.Instance.SaveRaidBossState();
        StateFileManager.Instance.SaveProductState();
        StateFileManager.Instance.SaveRaidItemState();
        StateFileManager.Instance.SaveTutorial(tutorial_state);
        
        if(isMes) 
            Debug.Log("セーブが完了しました");
    }

    private void CheckAndSaveEndTime() {
        // If the clock is more than one second behind the saved end time, EndTime is left
        // unchanged.
        if (DateTime.Now.Subtract(EndTime).TotalSeconds < -1) {
            Debug.Log("時刻が不正です。");
            return;
        }
        EndTime = DateTime.Now;
        StateFileManager.Instance.SaveEndTime(EndTime);
        
    }
}
