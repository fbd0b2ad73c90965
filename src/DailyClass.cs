/*
 * One row of daily earnings: SetInit fills in a date and an amount, and the row for today
 * refreshes its amount from the player's daily record every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyClass : MonoBehaviour {
    public Text day;
    public Text value;
    private bool isToday;
    // Use this for initialization
    void Start () {
		
	}

    void Update() {
        if (isToday) {
            value.text = SingletonMonoBehaviour<GameManager>.Instance.p_state.daily[DateTime.Today].GetStr(false, false);
        }
    }

    public void SetInit(KeyValuePair<DateTime, BigInt> d) {
        DateTime today = DateTime.Today;
        // Equals compares the full DateTime, so only a key at midnight of today counts as today.
        if (today.Equals(d.Key)) {
            day.text = "本日";
            isToday = true;
        }
        else {
            day.text = d.Key.ToString("MM/dd");
        }
        value.text = d.Value.GetStr(false, false);
    }
}
