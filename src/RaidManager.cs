/*
 * Drives the raid lobby. Start picks the current raid period from the CSV list, resets the saved
 * boss when the period has changed, wires the fight, muso, shop and recovery buttons and starts a
 * ranking sync. Every frame, UpdateDisp redraws points and boss HP and derives stamina from the
 * saved recovery time. MusoGiri fights repeated bosses in one go, using factors from the Cul
 * helpers, which read raid_item.index: slots 0–1 summons, 2 repeat count, 3 and 6 attack bombs, 4
 * and 7 decay bombs, 5 and 8 damage bombs. In each pair, the first slot works fully against boss
 * index 0 and the second against index 1.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using MiniJSON;
using System.Collections.Generic;
using System.Linq;

public class RaidList
{
    /// <summary>
    /// Pairs a raid period's start time with its boss id.
    /// </summary>
    public RaidList(DateTime d,int i) { start = d; id = i; }
    public DateTime start { get; set; }
    public int id { get; set; }
}

public class RaidManager : MonoBehaviour
{
    //演出オブジェクト
    public GameObject result;

    public RaidReferManager rrm;
    // 回復オブジェクト
    public RecoverClass kaihuku;
    public RaidList now_list { get; set; }
    /// <summary>
    /// Blocks the battle buttons while one press is handled; the stamina-shortage paths and
    /// MusoGiri clear it, while a started normal fight leaves it set.
    /// </summary>
    bool isProce;
    Dictionary<string, object> json;
    /// <summary>
    /// Reachability is read once in Start; when it was false, SyncRanking makes no network calls.
    /// </summary>
    bool OnLine;

    // Use this for initialization
    void Start()
    {
        OnLine = Application.internetReachability != NetworkReachability.NotReachable;
        Sound.PlayBgm("raid");
        // 回復パネルpop up
        rrm.kaihuku.onClick.AddListener(() =>
        {
            kaihuku.gameObject.SetActive(true);
            kaihuku.Visible();
            kaihuku.mes.text = "100ダイヤを使用してスタミナを全回復しますか？";
            Sound.PlaySe("Enter");
        });

        rrm.fight_conf.onClick.AddListener(() =>
        {
            if (isProce)  return;
            isProce = true;
            Sound.PlaySe("Enter");

            // A normal fight needs one stamina; the battle state is requested before the stamina
            // is spent.
            if (SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina < 1)
            {
                kaihuku.gameObject.SetActive(true);
                kaihuku.Visible();
                kaihuku.mes.text = "スタミナが足りません。\n100ダイヤを使用してスタミナを全回復しますか？";
                isProce = false;
                return;
            }
            SceneManager.ChangeState(SceneManager.STATE.RAID_BATTLE);
            SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();

        });
        // 無双斬ボタン
        rrm.muso_conf.onClick.AddListener(() =>
        {
            if (isProce) return;
            isProce = true;
            Sound.PlaySe("Enter");
            // The muso button needs full stamina, exactly 3, and spends all three before MusoGiri
            // runs.
            if (SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina != 3)
            {
                kaihuku.gameObject.SetActive(true);
                kaihuku.Visible();
                kaihuku.mes.text = "スタミナが足りません。\n100ダイヤを使用してスタミナを全回復しますか？";
                Sound.PlaySe("Enter");
                isProce = false;
                return;
            }
            SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
            SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
            SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();

            MusoGiri();
        });
        rrm.shop.onClick.AddListener(() =>
        {
            SceneManager.ChangeState(SceneManager.SHOP_STATE.S_RAID);
            Sound.PlaySe("Enter");
        });
        RaidList[] lists = CsvManager.ReadRaidList();
        // Entries are walked in order: now_list ends as the last one whose start has passed, and
        // the first start still in the future ends the current period; the term shown runs from
        // seven days before that start to one second before it.
        foreach (var list in lists)
        {
            DateTime now = DateTime.Now;
            if (now.Subtract(list.start).TotalSeconds < 0) //現在から差っ引いた時間
            {
                rrm.term.text = list.start.Subtract(new TimeSpan(7,0,0,0)).ToString("MM月dd日HH:mm") + "\n〜" + list.start.Subtract(new TimeSpan(0,0,1)).ToString("MM月dd日HH:mm");
                Debug.Log("終了日時:" + list.start);
                break; // 終了日時の取得
            }
            now_list = list;
        }

        // An id of -1 means no boss has been saved yet, so one is created for the current period
        // and saved.
        if (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id == -1)
        {
            Debug.Log("レイドボスの初期化");
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state = new RaidBossStateClass(now_list.id);
            // セーブ
            SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidBossState();
        }
        // A different id means the period has changed: the old boss level minus one is kept as
        // last period's defeat count, a new boss is saved, and IsRaidResult tells GetRanking to
        // show last period's reward.
        if (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id != now_list.id)
        {
            SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level -1;
            Debug.Log("レイドボスの初期化");
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state = new RaidBossStateClass(now_list.id);
            // セーブ
            SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidBossState();
            SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult = true;
        }

        // Boss ids are one-based; index 0 selects the first image, name and description, and any
        // other index selects the second.
        int index = (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id -1);//キャラクター画像
        rrm.chara.sprite = rrm.chara_tex[index];
        rrm.boss_name.text = index == 0 ? "巨猫人ニャーズ" : "海の魔物クラーケン";
        rrm.desc.text = index == 0 ? "いにしえの言い伝えですべてのネコ達に災いをもたらすと言われている伝説の巨猫人" : "深海に住む巨大な化物でネコ島のすべてのネコをエサだと思っている、、、" ;

        // Shows (slot 2 + 1) × 100, e.g. 300 when slot 2 holds 2.
        rrm.max_taoseru.text = ( (SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[2] + 1) * 100).ToString();

        StartCoroutine(SyncRanking());
        UpdateDisp();

    }

    /// <summary>
    /// Called from Update every frame. StaminaDate is when stamina is full again, with each point
    /// taking 180 seconds: 0 or fewer seconds left gives 3, under 180 gives 2, under 360 gives 1,
    /// otherwise 0.
    /// </summary>
    public void UpdateDisp()
    {
        rrm.point.text = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetStr(false, true) + " SP";
        rrm.hp.text = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.GetStr(false,false);
        rrm.level.text = "Lv." + SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level +"出現!!";
        rrm.gage.UpdateGage(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.max_hp.GetRate(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp));
        //-------------------------------------------------------------------//
        // 体力の回復
        // 現在から回復日時を引いて回復
        int rest_time = (int)(SingletonMonoBehaviour<GameManager>.Instance.p_state.StaminaDate.Subtract(DateTime.Now).TotalSeconds);

        if (rest_time <= 0) SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 3;
        else if (rest_time < 180) SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 2;
        else if (rest_time < 360) SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 1;
        else SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 0;

        int st = SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina;
        rrm.StaminaUpdate(st);

        // After clamping at zero, the loop strips whole 180-second steps and leaves the wait for
        // the next point: 400 seconds left gives stamina 0 and shows "00:40". The largest value
        // shown is "02:59".
        rest_time = Mathf.Max(0, rest_time);

        while (true)
        {
            if (rest_time < 180) break;
            rest_time -= 180;
        }
        rrm.rest_time.text = string.Format("{0:00}:{1:00}", rest_time / 60 % 60, rest_time % 60);
    }

    /// <summary>
    /// Posts the player UUID, the fixed key "cat_island", the current defeat count (boss level
    /// minus one) and the Unix time; the response or error is only logged.
    /// </summary>
    IEnumerator SendRanking()
    {
        string url = "http://ranking-server.example/cgi-bin/sp_btl/add.cgi";
        WWWForm form = new WWWForm();
        form.AddField("u", SingletonMonoBehaviour<GameManager>.Instance.p_state.UUID);
        form.AddField("a", "cat_island");
        form.AddField("c", (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level -1).ToString());
        form.AddField("t", GetUnixTime().ToString());
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    /// <summary>
    /// Fetches the player's ranking JSON and shows the current rank and the top users' defeat
    /// counts, filling top_user in list order, so top_user needs at least as many entries as
    /// top_ranking. A status of "1" stops before any reward handling.
    /// </summary>
    IEnumerator GetRanking()
    {
        string url = "http://ranking-server.example/cat_island/" + SingletonMonoBehaviour<GameManager>.Instance.p_state.UUID + ".json";
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }

        Debug.Log(www.text);
        json = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
        rrm.rank.text = json["now_rank"].ToString() + "位";
        var ranking = json["top_ranking"] as List<object>;
        int cnt = 0;
        foreach (var p in ranking)
        {
            var rank = (Dictionary<string, object>)p;
            rrm.top_user[cnt++].text = rank["count"].ToString() + "体討伐";
        }

        if (json["status"].ToString() == "1")
        {
            Debug.Log("日時が不正です");
            yield break;
        }
        Debug.Log("切り替えからの経過分:" +DateTime.Now.Subtract(now_list.start).TotalMinutes);
        // Last period's reward is handled only when IsRaidResult is set and at least 10 minutes
        // have passed since the current period began.
        if (SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult)
        {
            DateTime now = DateTime.Now;
            if (now.Subtract(now_list.start).TotalMinutes >= 10)
            {
                int old_rank = int.Parse(json["old_rank"].ToString());
                // With no defeats last period, or an old_rank of 0, there is nothing to reward, so
                // the flag is cleared and no popup is made.
                if (SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount <= 0 || old_rank == 0)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult = false;
                    yield break;
                }
                RaidResultClass res = GlobalSpace.CreateObject(rrm.RaidResult, rrm.hosyu_pop.transform.parent).GetComponent<RaidResultClass>();
                res.Visible();
                res.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -30);
                res.term.text = now_list.start.Subtract(new TimeSpan(7,0,0,0)).ToString("MM月dd日HH:mm") + " 〜 " + now_list.start.Subtract(new TimeSpan(0,0,0,1)).ToString("MM月dd日HH:mm");
                res.rank.text = old_rank.ToString() + "位";
                res.count.text = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount.ToString() + "体";

                int t_medal = 0;
                int t_point = 0;
                // Adding 1 recovers the boss level reached. Clear rewards stack by threshold,
                // while rank rewards take one branch. For example, 349 defeats gives level 350,
                // worth 1000 SP and 100 diamonds, and rank 7 adds 500 diamonds, for a total of
                // 1000 SP and 600 diamonds.
                int level = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount +1;
                //クリア報酬
                if (level >= 100) t_point       += 1000;
                if (level >= 300) t_medal       += 100;
                if (level >= 500) t_point       += 5000;
                // 順位報酬
                if (old_rank == 1) { t_medal += 10000;  t_point += 1000000; }
                else if (old_rank == 2) { t_medal += 3000; t_point += 100000; }
                else if (old_rank == 3)  {t_medal += 1000; t_point += 10000; }
                else if (old_rank <= 10) { t_medal += 500; }
                else if (old_rank <= 50) { t_medal += 300; }
                // A rank beyond 50 with no clear reward still earns 100 SP.
                if (t_point == 0 && t_medal == 0)   t_point += 100;
                res.point.text = t_point.ToString() + "SP";
                res.medal.text = t_medal.ToString() + "ダイヤ";
                // Numeric rewards are passed alongside the text.
                res.point_v = t_point;
                res.medal_v = t_medal;
            }
        }
    }

        /// <summary>
        /// Converts local now to UTC and counts whole seconds since the Unix epoch, dropping the
        /// fraction.
        /// </summary>
        public static long GetUnixTime()
    {
        DateTime u = DateTime.Now;
        u = u.ToUniversalTime();//UTC(協定世界時刻)に変換
        DateTime unix = new DateTime(1970, 1, 1);
        return (long)(u - unix).TotalSeconds;
    }


    /// <summary>
    /// The send coroutine finishes before the fetch starts.
    /// </summary>
    IEnumerator SyncRanking()
    {
        if (!OnLine) yield break;
        yield return StartCoroutine(SendRanking());
        yield return StartCoroutine(GetRanking());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateDisp();
    }

    /// <summary>
    /// Fights up to repeatCount bosses at once. Bomb damage is computed from the base attack before
    /// that attack is multiplied by 11, and their sum is the threshold each boss's HP must fall
    /// below.
    /// </summary>
    public void MusoGiri()
    {
        
        int index = (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id - 1); // キャラクター画像
        Debug.Log("it:" + index);
        BigInt attack = CulRaidAttack(index);
        BigInt constAttack = CulConstDamage(attack, index);
        attack.Mul(11);
        attack.Add(constAttack);
        // Each round, boss HP is multiplied by the product of the decay-bomb and summon factors,
        // e.g. 0.8 × 0.9 keeps 0.72 of the HP.
        float constRate = CulConstRate(index);
        constRate *= CulSummon(index);
        BigInt backupHP = new BigInt(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp);
        DairantoItem[] dairantoItem = CsvManager.ReadRaidItemDairanto();
        int itemId = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[2];
        // Slot 2 at 0 gives 100 rounds; otherwise the count comes from the repeat-item row at slot
        // value minus one.
        int repeatCount = itemId == 0 ? 100: dairantoItem[itemId -1].count; // 繰り返しカウント

        int cnt, wkPoint;
        int gettedPoint = 0;
        for (cnt = 0; cnt < repeatCount; cnt++)
        {
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(constRate);
            // If HP is still at or above the threshold, the run stops: on the first round the
            // decay is undone from backupHP, and later rounds call Heal.
            if (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.IsGreaterEqual(attack)) // hpが0以下になったら止める
            {
                if (cnt == 0) SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Set(backupHP);
                else SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.Heal();
                break;
            }
            // Each defeat pays 200 plus the boss level minus one, e.g. 204 SP at level 5, before
            // LevelUp.
            wkPoint = 200 + (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level - 1);
            gettedPoint += wkPoint;
            SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Add(new BigInt(wkPoint));
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.LevelUp();
        }
        // cnt is left at the number of bosses defeated; the popup is created under hosyu_pop's
        // parent, then isProce is cleared and rankings are synced again.
        DairantoResultClass o = GlobalSpace.CreateObject(result, rrm.hosyu_pop.transform.parent).GetComponent<DairantoResultClass>();//親に設定されたPopUpを入れる
        o.Visible();
        o.GetComponent<RectTransform>().anchoredPosition = new Vector2(68, 0);
        o.konkai.text = "今回、" + cnt + "体の敵を倒しました。";
        o.kakutoku.text = "獲得：" + gettedPoint + "SP";
        Debug.Log("倒した数:" + cnt);
        isProce = false;
        StartCoroutine(SyncRanking());
    }

    /// <summary>
    /// Scales the normal attack by 1, plus bomb power-ups from slots 3 and 6, plus each extra
    /// character's x_attack. A slot value minus one selects the table row. Slot 3 reads table 1 and
    /// works fully against boss index 0, and slot 6 reads table 4 and works fully against index 1;
    /// otherwise a power-up counts one tenth, so 0.5 adds 0.05.
    /// </summary>
    private BigInt CulRaidAttack(int index)
    {
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
        /* キャラクターのステータスを取得 */
        BigInt attack = SingletonMonoBehaviour<CharaStateManager>.Instance.CulNormalAttack();
        /*爆弾によるステータスの増加*/
        float wkAttack = 1f;
        for (int i = 0; i < 2; i++)
        {
            int point = 3 + (i * 3);
            if (itemIndex[point] > 0)
            {
                BombItem[] data = CsvManager.ReadRaidItemBomb(point - 2);
                wkAttack += data[itemIndex[point] - 1].powerup * (index != (point + 1) % 2 ? 0.1f : 1f);
            }
        }
        /*エクストラキャラクターによるステータスの増加*/
        ExCharaState[] ex_states = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara;
        //計算
        for (int i = 0; i < ex_states.Length; i++)
        {
            wkAttack += ex_states[i].x_attack;
        }
        attack.Mul(wkAttack);
        return attack;

    }

    /// <summary>
    /// Multiplies in 1 − percent/100 for each filled slot: slot 4 uses table 2 and works fully
    /// against boss index 0, and slot 7 uses table 5 and works fully against index 1. Against the
    /// other boss the percent counts one tenth, so 20 gives 0.8 when matched and 0.98 otherwise.
    /// </summary>
    private float CulConstRate(int index)
    {
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
        /*持続性の低下*/
        float constWkRate = 1f;
        for (int i = 0; i < 2; i++)
        {
            int point = 4 + (i * 3);
            if (itemIndex[point] > 0)
            {
                BombItem[] data = CsvManager.ReadRaidItemBomb(point - 2);
                constWkRate *= 1.00f - (data[itemIndex[point] - 1].percent / 100f) * (index != point % 2 ? 0.1f : 1f);
            }
        }

        return constWkRate;
    }

    /// <summary>
    /// Sums attack × damage for filled slots 5 (table 3, boss index 0) and 8 (table 6, boss index
    /// 1), at one tenth against the other boss; each term uses a new BigInt built from attack, and
    /// the result is zero when neither slot is filled.
    /// </summary>
    private BigInt CulConstDamage(BigInt attack, int index)
    {
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
        BigInt constWkDamage = new BigInt();
        for (int i = 0; i < 2; i++)
        {
            int point = 5 + (i * 3);
            if (itemIndex[point] > 0)
            {
                BombItem[] data = CsvManager.ReadRaidItemBomb(point - 2);
                BigInt wk = new BigInt(attack);
                wk.Mul(data[itemIndex[point] - 1].damage * (index != (point + 1) % 2 ? 0.1f : 1f));
                constWkDamage.Add(wk);
            }
        }
        return constWkDamage;
    }

    /// <summary>
    /// Slot 0 works fully against boss index 0 and slot 1 against index 1; each contributes 1 −
    /// percent/100, or one tenth of that reduction against the other boss, and an empty slot
    /// contributes 1.
    /// </summary>
    private float CulSummon(int index)
    {
        SummonItem[] shoutaiData = CsvManager.ReadRaidItemSummon();
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
        float constWkSummon = 1f;
        for (int i = 0; i < 2; i++)
        {
            if (itemIndex[i] != 0)
            {
                constWkSummon *= 1 - (shoutaiData[itemIndex[i] - 1].percent / 100f) * (index != i % 2 ? 0.1f : 1f);
            }
        }
        return constWkSummon;
    }
}
