/*
 * Keeps the gacha tally that GachaManager.GachaUse fills: count holds draws per prize tier and num
 * the summed amounts, with tiers ordered big, large, middle, small. When isExist was set by a
 * draw, Init shows the tally on GachaManager's result boards, adds it to the player's gacha_bonus,
 * recomputes attack and empties the tally.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using MiniJSON;

public class GachaResultManager : SingletonMonoBehaviour<GachaResultManager>
{
    GachaManager _gm;
    /// <summary>
    /// Looked up by scene search on first use, then cached.
    /// </summary>
    GachaManager gm
    {
        get
        {
            if (_gm == null)
            {
                _gm = FindObjectOfType<GachaManager>();
            }
            return _gm;
        }
    }

    public Sprite tex;
    public int[] count { get; set; }
    public BigInt[] num { get; set; }
    public bool isExist;
    // Use this for initialization
    void Start()
    {
        isExist = false;
        count = new int[4];
        num = new BigInt[4];
        for (int i = 0; i < count.Length; i++)
        {
            count[i] = 0;
            num[i] = new BigInt();
        }
        Init();
    }

    public void Init()
    {
        // All boards are hidden first, so with no pending tally no results are shown.
        foreach (var obj in gm.result)
            obj.gameObject.SetActive(false);
        if (!isExist) return;

        isExist = false;
        gm.result[0].gameObject.SetActive(true);
        gm.result[1].gameObject.SetActive(true);
        // Attack is read here before the bonus is applied and read again after SetAttack, giving
        // before and after figures.
        gm.result[1].count.text = SingletonMonoBehaviour<GameManager>.Instance.GetAttack().GetStr(false,false) + " /秒";
        {
            BigInt bonus = new BigInt();
            // Boards 2–5 show tiers 0–3; a tier with no draws stays hidden and adds nothing to the
            // bonus.
            for (int i = 2; i < 6; i++)
            {
                if (count[i - 2] == 0) continue;

                gm.result[i].gameObject.SetActive(true);
                gm.result[i].count.text = "× " + count[i - 2].ToString();
                gm.result[i].percent.text = num[i - 2].GetStr(false, true) + " %";

                bonus.Add(num[i - 2]);
            }

            SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus.Add(bonus);
            SingletonMonoBehaviour<CharaStateManager>.Instance.SetGachaBonus();
            SingletonMonoBehaviour<GameManager>.Instance.SetAttack();
            gm.result[1].percent.text = SingletonMonoBehaviour<GameManager>.Instance.GetAttack().GetStr(false, false) + " /秒";
            for (int i = 0; i < count.Length; i++)
            {
                count[i] = 0;
                num[i] = new BigInt();
            }
        }

    }
}
