/*
 * Runs the raid gacha and character-awakening shop screen. Start loads the level and character
 * tables from CSV, fills the draw-count labels, builds twenty exchange boards and wires the
 * buttons to OneGachaUse, SomeGachaUse and each board's Buy. GachaUse charges 100 raid points per
 * draw and records prize tiers in GachaResultManager's count and num arrays. It then advances the
 * saved gacha level and calls ChangeGacha, and GachaResultManager.Init turns that tally into a
 * result panel and a lasting bonus. Buy charges a character's price, marks it awakened and applies
 * the accumulated gacha bonus to it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using MiniJSON;
using System.Linq;

public class GachaManager : MonoBehaviour
{
    /// <summary>
    /// Level table indexed by the player's gacha_limit; each row gives the draws needed to pass the
    /// level and the big, large, middle and small prize amounts.
    /// </summary>
    public GachaLevel[] gacha;
    /// <summary>
    /// Per-character exchange data; entry i belongs to board i and to CharaStateManager.chara[i].
    /// </summary>
    public GachaChara[] chara;

    public Text point;
    public Text one_count;
    public Text one_point;
    public Button one_button;
    public Text some_count0;
    public Text some_count;
    public Text some_point;
    public Button some_button;
    /// <summary>
    /// Number of draws the bulk button performs: raid points divided by 100, capped at 999999.
    /// </summary>
    public int max;

    public Image header;
    public GachaResultBoard[] result;
    public Button back;
    public Text[] gacha_level;
    public Text gacha_rest;

    public GameObject board;
    public Transform contents;
    public RaidEvlBoard[] brd;
    AtlasSprite atlasSprite;

    // Use this for initialization
    void Start()
    {
        // Runs before the boards are built, so a tally left by the last GachaUse is shown and
        // applied as this screen opens.
        SingletonMonoBehaviour<GachaResultManager>.Instance.Init();
        atlasSprite = new AtlasSprite("Shopchara/");
        back.onClick.AddListener(() =>
        {
            SceneManager.ChangeState(SceneManager.STATE.RAID);
            Sound.PlaySe("Enter");
        });

        gacha = CsvManager.ReadGachaLevel();
        chara = CsvManager.ReadGachaChara();

        brd = new RaidEvlBoard[20];

        one_count.text = "1回";
        one_point.text = "100";
        one_button.onClick.AddListener(() =>
       {
           OneGachaUse();
       });

        // Integer division drops leftover points: 12345 points gives 123 draws costing 12300.
        max = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetInt() / 100;
        max = Mathf.Min(999999, max);
        some_count0.text = max.ToString();
        some_count.text = max.ToString() + "回";
        some_point.text = (max * 100).ToString();
        some_button.onClick.AddListener(() =>
      {
          SomeGachaUse();
      });



        // Shows the level one-based and the draws left before it advances, e.g. level index 2 with
        // a count of 50 and 12 draws done shows "3" and "38".
        int lv = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit;
        int cnt = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count;
        foreach (var obj in gacha_level)
            obj.text = (lv + 1).ToString();
        gacha_rest.text = (gacha[lv].count - cnt).ToString();

        var evs = SingletonMonoBehaviour<CharaStateManager>.Instance.chara;
        //ボード作成
        for (int i = 0; i < brd.Length; i++)
        {
            // Sprites are looked up as "chara1" to "chara20" for the normal image and "chara101"
            // to "chara120" for the awakened one; chara and evs each need at least 20 entries.
            brd[i] = GlobalSpace.CreateObject(board, contents).GetComponent<RaidEvlBoard>();
            brd[i].chara[0].sprite = atlasSprite.GetSprite( "chara" + (i + 1).ToString());
            brd[i].chara[1].sprite = atlasSprite.GetSprite( "chara" + (i + 101).ToString());
            brd[i].names.text = chara[i].names;
            // Awakened characters show no price; the rest show their price, and their awakened
            // image stays a black silhouette until Buy restores its colour.
            if (evs[i].isEvl)
            {
                brd[i].isExchanged = true;
                brd[i].stone.text = " - ";
            }
            else
            {
                brd[i].isExchanged = false;
                brd[i].stone.text = chara[i].pt.GetStr(false, true);
                brd[i].chara[1].color = new Color(0, 0, 0, 1);
            }
            brd[i].desc.text = chara[i].pre_names + "が覚醒します。";
            brd[i].gm = this;
            brd[i].SetButton(i);
        }
    }
    /// <summary>
    /// Recomputes the bulk-draw count with the same cap as Start; Buy calls it after spending
    /// points.
    /// </summary>
    public void UpdateDisp()
    {
        max = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetInt() / 100;
        max = Mathf.Min(999999, max);
        some_count0.text = max.ToString();
        some_count.text = max.ToString() + "回";
        some_point.text = (max * 100).ToString();
    }
    // Update is called once per frame
    void Update()
    {
        point.text =
        SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetStr(false, true) + " SP";
    }

    /// <summary>
    /// Blocks re-entry into GachaUse; it is set only while a paid batch is being processed.
    /// </summary>
    bool isDrawing;
    public void OneGachaUse()
    {
        GachaUse(1);
    }
    public void SomeGachaUse()
    {
        GachaUse(max);
    }

    public void GachaUse(int n)
    {
        // Cost is 100 points per draw, e.g. 5000 for n = 50; it is computed before the guard and
        // simply dropped when n is below 1 or a batch is running.
        BigInt bigPoint = new BigInt(100);
        bigPoint.Mul(n);
        if (isDrawing || n < 1) return;
        // When points fall short, nothing is charged and nothing is tallied.
        if (SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.IsGreaterEqual(bigPoint))
        {
            isDrawing=true;
            Debug.Log("aa");
            SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Sub(bigPoint);
            // Tells GachaResultManager that its next Init should show and apply this tally.
            SingletonMonoBehaviour<GachaResultManager>.Instance.isExist = true;
            int lv = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit;
            int cnt = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count;
            for (int i = 0; i < n; i++)
            {
                // The truncated roll picks a tier: 0–1 big (about 2%), 2–5 large (about 4%), 6–20
                // middle (about 15%), the rest small (about 79%); each draw adds the current
                // level's amount for that tier to num and one to count.
                int r = (int)UnityEngine.Random.Range(0, 100.0f);
                int item_id = -1;
                if (r <= 1)
                {
                    item_id = 0;
                    SingletonMonoBehaviour<GachaResultManager>.Instance.num[item_id].Add(gacha[lv].big);
                }
                else if (r <= 5)
                {
                    item_id = 1;
                    SingletonMonoBehaviour<GachaResultManager>.Instance.num[item_id].Add(gacha[lv].large);
                }
                else if (r <= 20)
                {
                    item_id = 2;
                    SingletonMonoBehaviour<GachaResultManager>.Instance.num[item_id].Add(gacha[lv].middle);
                }
                else
                {
                    item_id = 3;
                    SingletonMonoBehaviour<GachaResultManager>.Instance.num[item_id].Add(gacha[lv].small);
                }
                SingletonMonoBehaviour<GachaResultManager>.Instance.count[item_id]++;

                // When the progress counter reaches the level's count, the next level row is used
                // and the counter restarts at zero, so later draws in the same batch get the new
                // level's amounts.
                if (++cnt >= gacha[lv].count)
                {
                    lv++;
                    cnt = 0;
                }
            }
            // Level and progress are written back once, after the whole batch.
            SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit = lv;
            SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count = cnt;

            SingletonMonoBehaviour<SceneManager>.Instance.ChangeGacha();
        }
        isDrawing = false;
    }

    /// <summary>
    /// Called from a board's buy button with its index. Boards already exchanged are ignored;
    /// otherwise raid points are checked against chara[id].pt and charged, and the character is
    /// awakened with its rate and given the gacha bonus.
    /// </summary>
    public void Buy(int id)
    {
        Debug.Log(brd[id].isExchanged);
        if (brd[id].isExchanged) return;
        if (SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.IsGreaterEqual(chara[id].pt))
        {
            brd[id].isExchanged = true;
            SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Sub(chara[id].pt);
            SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].isEvl = true;
            SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].evlRate = chara[id].rate;
            {//ガチャボーナスの制限
                // A gacha_bonus no larger than the BigInt built from (1, 6) is turned into a float
                // and scaled by 0.01, so 250 becomes 2.5; a larger bonus stays a BigInt and is
                // scaled with BigInt.Mul.
                BigInt max_bn = new BigInt(1, 6);
                if (max_bn.IsGreaterEqual(SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus))
                {
                    float n = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus.GetInt();
                    n *= 0.01f;
                    SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].SetCalculated(n);
                }
                else
                {
                    BigInt bonus = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus);
                    bonus.Mul(0.01f);
                    SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].SetCalculated(bonus);
                }
            }



            // Restores the awakened image from silhouette and clears the price.
            brd[id].chara[1].color = new Color(1, 1, 1, 1);

            brd[id].stone.text = " - ";

            UpdateDisp();
        }
    }
}
