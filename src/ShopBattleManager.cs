/*
 * Builds and runs the battle shop page: one upgrade board per extra character, an empty spacer
 * row, then a continue-time board and a tap board. Start reads the CSV tables, works out the
 * current time and tap tiers from the player state, creates the boards and fills their texts one
 * frame later. InitObject rewrites every label from the character limits and the two tier indexes.
 * Each Buy method spends stones through GameManager, advances one level and calls InitObject
 * again. Update shows a buy button only while its item has a further level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopBattleManager : BaseShopManager
{
    public GameObject board;
    public Transform content;
    public ExCharaList[] list { get; set; }
    public ExCharaReinforce[][] reinforce { get; set; }
    public ShopItemList[] s_list;
    public ShopItemTime[] time_r;
    public ShopItemTap[] tap_r;
    public ShopBattleBoardClass time;
    public ShopBattleBoardClass tap;
    public int time_index = 0;
    public int tap_index = 0;
    public Sprite[] icon_tex;

    /// <summary>
    /// Indexed like CharaStateManager.ex_chara, so a board's position is also the character id that
    /// Buy receives.
    /// </summary>
    private ShopBattleBoardClass[] board_class = new ShopBattleBoardClass[7];

    private void Start()
    {
        list = CsvManager.ReadExCharaList();
        reinforce = new ExCharaReinforce[7][];
        
        for(int i = 0; i < SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara.Length; i++)
        {
            // Tables come from files numbered from one: character 0 reads ex_chara01 and character
            // 1 reads ex_chara02.
            string path = "ex_chara" + (i + 1).ToString("D2");
            reinforce[i] = CsvManager.ReadExCharaReinforce(path);
            board_class[i] = GlobalSpace.CreateObject(board, content).GetComponent<ShopBattleBoardClass>();
            board_class[i].ButtonSet();
        }

        s_list = CsvManager.ReadShopItemList();
        time_r = CsvManager.ReadShopItemTime();
        tap_r = CsvManager.ReadShopItemTap();

        // time_index is one past the row whose minutes match the player's continue time, so 0
        // means nothing bought. Example: if continue_minutes equals time_r[1].m, time_index
        // becomes 2 and time_r[2] is offered next.
        for (int i = 0; i < time_r.Length; i++)
        {
            if (time_r[i].m == SingletonMonoBehaviour<GameManager>.Instance.p_state.continue_minutes)
            {
                time_index = i + 1;
            }
        }
        // Same rule for the tap tier, matched on tap_x.
        for (int i = 0; i < tap_r.Length; i++)
        {
            if (tap_r[i].k == SingletonMonoBehaviour<GameManager>.Instance.p_state.tap_x)
            {
                tap_index = i + 1;
            }
        }

        // Destroying every child of this board leaves an empty row between the character boards
        // and the time and tap boards.
        GameObject spacer = GlobalSpace.CreateObject(board, content);
        foreach (Transform child in spacer.transform)
        {
            Destroy(child.gameObject);
        }
        time = GlobalSpace.CreateObject(board, content).GetComponent<ShopBattleBoardClass>();
        tap = GlobalSpace.CreateObject(board, content).GetComponent<ShopBattleBoardClass>();

        time.icon.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
        tap.icon.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);

        time.sb = this;
        tap.sb = this;

        time.ButtonSetTime();
        tap.ButtonSetTap();

        StartCoroutine(InitObjectNextFrame());
    }

    private IEnumerator InitObjectNextFrame()
    {
        // Filling waits one frame, so it runs after the frame in which the boards were created.
        yield return 0;
        InitObject();
    }

    public void InitObject()
    {
        int i = -1;
        foreach(ExCharaState state in SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara)
        {
            i++;
            ShopBattleBoardClass bo = board_class[i];
            bo.names.text = list[i].names;
            bo.dest.text = list[i].desc;
            bo.icon.sprite = Resources.Load<Sprite>("Sprites/Shopexchara/exitem" + (i + 1).ToString());
            bo.sb = this;
            bo.id = i;

            // There are three states. When limit equals the table length, the item is maxed: the
            // last multiplier shows with no price. A nonzero limit shows row limit-1 → row limit
            // with row limit's price. At limit 0 it shows 0 → row 0 and keeps the not-purchased
            // marker. Example: with 3 rows and limit 1, row 0's multiplier → row 1's, priced at
            // row 1's stones.
            if(state.limit == reinforce[i].Length)
            {
                bo.present.text = "現在：" + reinforce[i][state.limit - 1].x_attack + "倍";
                bo.limit.text = state.limit.ToString();
                bo.value.text = " - ";
                bo.mikounyuu.gameObject.SetActive(false);
            }
            else if (state.limit != 0)
            {
                bo.present.text = "現在：" + reinforce[i][state.limit - 1].x_attack + "倍→" + reinforce[i][state.limit].x_attack + "倍";
                bo.limit.text = state.limit.ToString();
                bo.value.text = reinforce[i][state.limit].stone.ToString() + "ダイヤ";
                bo.mikounyuu.gameObject.SetActive(false);
            }
            else
            {
                bo.present.text = "現在：0倍→" + reinforce[i][state.limit].x_attack + "倍";
                bo.limit.text = string.Empty;
                bo.value.text = reinforce[i][state.limit].stone.ToString() + "ダイヤ";
            }
        }

        time.names.text = s_list[0].names;
        time.dest.text = s_list[0].desc;
        tap.names.text = s_list[1].names;
        tap.dest.text = s_list[1].desc;

        // The time and tap boards follow the same three states, with time_index or tap_index in
        // place of the limit.
        if(time_index == time_r.Length)
        {
            time.present.text = "現在：" + time_r[time_index - 1].m.ToString();
            time.limit.text = time_index.ToString();
            time.value.text = "-";
            time.mikounyuu.gameObject.SetActive(false);
        }else if(time_index != 0)
        {
            time.present.text = "現在：" + time_r[time_index - 1].m.ToString()
                                    + "→" + time_r[time_index].m.ToString();
            time.limit.text = time_index.ToString();
            time.value.text = time_r[time_index].stone.ToString() + "ダイヤ";
            time.mikounyuu.gameObject.SetActive(false);
        }
        else
        {
            time.present.text = "現在：未購入";
            time.limit.text = string.Empty;
            time.value.text = time_r[time_index].stone.ToString() + "ダイヤ";
        }
        time.icon.sprite = icon_tex[0];

        if(tap_index == tap_r.Length)
        {
            tap.present.text = "現在：" + tap_r[tap_index - 1].k.ToString();
            tap.limit.text = tap_index.ToString();
            tap.value.text = "-";
            tap.mikounyuu.gameObject.SetActive(false);
        }else if(tap_index != 0)
        {
            tap.present.text = "現在：" + tap_r[tap_index - 1].k.ToString()
                                    + "→" + tap_r[tap_index].k.ToString();
            tap.limit.text = tap_index.ToString();
            tap.value.text = tap_r[tap_index].stone.ToString() + "ダイヤ";
            tap.mikounyuu.gameObject.SetActive(false);
        }
        else
        {
            tap.present.text = "現在：未購入";
            tap.limit.text = string.Empty;
            tap.value.text = tap_r[tap_index].stone.ToString() + "ダイヤ";
        }
        tap.icon.sprite = icon_tex[1];
    }

    private void Update()
    {
        for(int i = 0; i < board_class.Length; i++)
        {
            // The button is hidden once the limit reaches the table length, so a maxed item cannot
            // be bought again.
            board_class[i].buy.gameObject.SetActive(SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara[i].limit != reinforce[i].Length);
        }

        time.buy.gameObject.SetActive(time_index != time_r.Length);
        tap.buy.gameObject.SetActive(tap_index != tap_r.Length);
    }

    /// <summary>
    /// The price is read from row state.limit, the level being bought, before LimitUp raises the
    /// limit. If stones run short, only the confirm popup appears and nothing changes. The board's
    /// isProce is cleared on both paths.
    /// </summary>
    public void Buy(int id)
    {
        ExCharaState state = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara[id];
        board_class[id].isProce = false;
        if (!SingletonMonoBehaviour<GameManager>.Instance.SubStone(reinforce[id][state.limit].stone))
        {
            CreateConfirmPopup();
            return;
        }
        state.LimitUp(reinforce[id][state.limit].x_attack);
        SingletonMonoBehaviour<GameManager>.Instance.SetAttack();
        InitObject();
    }

    /// <summary>
    /// The bought row's minutes are stored before the index advances, which matches how Start
    /// derives the index. Example: after buying row 2, continue_minutes equals time_r[2].m and
    /// time_index is 3.
    /// </summary>
    public void BuyTime()
    {
        time.isProce = false;
        if (!SingletonMonoBehaviour<GameManager>.Instance.SubStone(time_r[time_index].stone))
        {
            CreateConfirmPopup();
            return;
        }
        SingletonMonoBehaviour<GameManager>.Instance.p_state.continue_minutes = time_r[time_index].m;
        time_index++;
        InitObject();
    }

    /// <summary>
    /// Same flow for the tap tier, storing the row's k into tap_x.
    /// </summary>
    public void BuyTap()
    {
        tap.isProce = false;
        if (!SingletonMonoBehaviour<GameManager>.Instance.SubStone(tap_r[tap_index].stone))
        {
            CreateConfirmPopup();
            return;
        }
        SingletonMonoBehaviour<GameManager>.Instance.p_state.tap_x = tap_r[tap_index].k;
        tap_index++;
        InitObject();
    }
}
