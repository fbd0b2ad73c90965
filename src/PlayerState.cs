/*
 * Serializable record of one player's saved progress, given starting values by the constructor and
 * changed in place by the game. UseStamina moves the stamina time, and IsPopUpReview counts
 * launches for the review prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class PlayerState {
    public BigInt money { get; set; }
    public Dictionary<DateTime, BigInt> daily { get; set; }
    public BigInt attack { get; set; }
    public int continue_minutes { get; set; }
    public int tap_x { get; set; }
    public int FarmLevel { get; set; }
    public int Stone { get; set; }
    public float ComboTimer { get; set; }
    public BigInt ComboMoney { get; set; }
    public long ComboCount { get; set; }
    public int Stamina { get; set; }
    public DateTime StaminaDate { get; set; }
    public BigInt RaidPoint { get; set; }
    public int RaidOldCount { get; set; }
    public bool IsRaidResult { get; set; }
    public int LaunchCount { get; set; }
    public bool IsUnpop { get; set; }
    public int digit_step { get; set; }
    public int gacha_limit { get; set; }
    public int gacha_count { get; set; }
    public BigInt gacha_bonus { get; set; }
    public string UUID { get; set; }

    public PlayerState() {
        money = new BigInt(1000);
        daily = new Dictionary<DateTime, BigInt>();
        attack = new BigInt();
        continue_minutes = 30;
        tap_x = 1;
        FarmLevel = 0;
        Stone = 100;
        ComboTimer = 0f;
        ComboMoney = new BigInt();
        ComboCount = 0;
        Stamina = 3;
        StaminaDate = DateTime.Now;
        RaidPoint = new BigInt();
        RaidOldCount = -1;
        IsRaidResult = false;
        LaunchCount = 3;
        IsUnpop = false;
        digit_step = 0;
        gacha_limit = 0; //連続で引いた回数
        gacha_count = 0; //総ガチ回数
        gacha_bonus = new BigInt(100); //現在のボーナス倍率
        this.UUID = System.Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Spends one stamina and moves StaminaDate 3 minutes later, first restarting it from now if it
    /// was already past. If that puts it 540 seconds or more ahead, it is pulled back to now plus 3
    /// minutes; for example, a time 7 minutes ahead becomes 10 and then 3.
    /// </summary>
    public void UseStamina() {
        Stamina -= 1;
        
        if(StaminaDate.Subtract(DateTime.Now).TotalSeconds < 0) {
            StaminaDate = DateTime.Now;
        }
        StaminaDate = StaminaDate.AddMinutes(3);
        if(StaminaDate.Subtract(DateTime.Now).TotalSeconds >= 540) {
            StaminaDate = DateTime.Now.AddMinutes(3);
        }
    }

    /// <summary>
    /// A LaunchCount of 999 turns the prompt off for good. Otherwise each call counts up and
    /// returns true on multiples of 5, so starting from the default 3, the second call (count 5)
    /// returns true.
    /// </summary>
    public bool IsPopUpReview(){
        if(LaunchCount == 999){// 一度ポップアップを表示したらもう表示しないようにする
            return false;
        }
        const int REVIEW_SPAN = 5; // 何回起動したら表示するか
        if( (++LaunchCount)%REVIEW_SPAN == 0 ){
            return true;
        }

        return false;
    }
}
