/*
 * Builds and updates the raid item shop: nine rows, each a three-level upgrade paid in stones.
 * Rows 0 and 1 both read the summon table, row 2 reads the dairanto table, and rows 3 to 8 each
 * read their own bomb table. Each row's level is kept in BossStateManager's raid_item.index, where
 * 3 means fully bought. UpdateDisp redraws every label from those levels, and BuyKill charges for
 * the next level and advances it.
 */
using UnityEngine;

public class ShopRaidManager : BaseShopManager
{
    public Transform content;
    public Sprite[] bg_tex;

    private SummonItem[] summon;
    private DairantoItem[] muso;
    private BombItem[][] bomb;
    private ShopRaidBoard[] board = new ShopRaidBoard[9];
    private bool isProce;

    private void Start()
    {
        // There are six bomb tables, read from files numbered 1 to 6; bomb[k] belongs to row k +
        // 3.
        bomb = new BombItem[6][];

        muso = CsvManager.ReadRaidItemDairanto();
        summon = CsvManager.ReadRaidItemSummon();
        for(int i = 0; i < bomb.Length; i++)
        {
            bomb[i] = CsvManager.ReadRaidItemBomb(i + 1);
        }

        GameObject killPrefab = Resources.Load<GameObject>("Prefabs/Shop/ShopRaidBoardKill");
        GameObject daiPrefab = Resources.Load<GameObject>("Prefabs/Shop/ShopRaidBoardDai");
        GameObject[] bombPrefabs = new GameObject[3];
        for(int i = 0; i < 3; i++)
        {
            bombPrefabs[i] = Resources.Load<GameObject>("Prefabs/Shop/ShopRaidBoardBomb" + (i + 1).ToString());
        }

        // Rows 0 and 1 use the kill prefab with backgrounds 0 and 1. Row 2 keeps its prefab's own
        // background.
        for(int i = 0; i < 2; i++)
        {
            board[i] = GlobalSpace.CreateObject(killPrefab, content).GetComponent<ShopRaidBoard>();
            board[i].id = i;
            board[i].sr = this;
            board[i].AddBuy();
            board[i].bg.sprite = bg_tex[i];
        }

        board[2] = GlobalSpace.CreateObject(daiPrefab, content).GetComponent<ShopRaidBoard>();
        board[2].id = 2;
        board[2].sr = this;
        board[2].AddBuy();

        for(int i = 0; i < 2; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                // index runs 3, 4, 5 and then 6, 7, 8, so index % 3 equals j. Each row's prefab
                // therefore matches the field UpdateDisp shows for it: powerup, percent or damage.
                int index = (i + 1) * 3 + j;
                board[index] = GlobalSpace.CreateObject(bombPrefabs[j], content).GetComponent<ShopRaidBoard>();
                board[index].id = index;
                board[index].sr = this;
                board[index].AddBuy();
                board[index].bg.sprite = bg_tex[index];
            }
        }

        UpdateDisp();
    }

    public void UpdateDisp()
    {
        int[] index = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;

        for (int i = 0; i < 2; i++)
        {
            // Below level 3, the next value comes from row index[i], and the current value from
            // row index[i]-1, or 0 at level 0. At level 3, row 2 is shown with no price. Example:
            // level 1 shows summon[0] → summon[1], priced at summon[1].stone.
            if (index[i] != 3)
            {
                board[i].par.text = summon[index[i]].percent.ToString();
                board[i].up.text = "現在: " + (index[i] == 0 ? "0" : summon[index[i] - 1].percent.ToString() + "%")
                    + " → " + summon[index[i]].percent.ToString() + "%";
                board[i].money.text = summon[index[i]].stone.ToString() + "ダイヤ";
            }
            else
            {
                board[i].par.text = summon[index[i] - 1].percent.ToString();
                board[i].up.text = "現在: " + summon[index[i] - 1].percent.ToString() + "%";
                board[i].money.text = "-";
            }
        }

        if(index[2] != 3)
        {
            board[2].par.text = muso[index[2]].count.ToString();
            // At level 0, the dairanto row shows 100 as the current count instead of a table row.
            board[2].up.text = "現在: " + (index[2] != 0 ? muso[index[2]-1].count.ToString() : "100") + "体"
            + " → " + muso[index[2]].count.ToString() + "体";
            board[2].money.text = muso[index[2]].stone.ToString() + "ダイヤ";
        }
        else
        {
            board[2].par.text = muso[2].count.ToString();
            board[2].up.text = "現在: " + muso[2].count.ToString() + "体";
            board[2].money.text = "-";
        }

        for (int i = 3; i < board.Length; i++)
        {
            if (index[i] != 3)
            {
                board[i].money.text = bomb[i - 3][index[i]].stone.ToString() + "ダイヤ";

                // i % 3 picks the field shown: rows 3 and 6 show powerup, rows 4 and 7 show
                // percent, and rows 5 and 8 show damage.
                switch (i % 3)
                {
                    case 0:
                        board[i].par.text = bomb[i - 3][index[i]].powerup.ToString() + "倍";
                        board[i].up.text = "現在: " + (index[i] == 0 ? "0" : bomb[i - 3][index[i] - 1].powerup.ToString() + "倍")
                            + " → " + bomb[i - 3][index[i]].powerup.ToString() + "倍";
                        break;
                    case 1:
                        board[i].par.text = bomb[i - 3][index[i]].percent.ToString() + "%";
                        board[i].up.text = "現在: " + (index[i] == 0 ? "0" : bomb[i - 3][index[i] - 1].percent.ToString() + "%")
                            + " → " + bomb[i - 3][index[i]].percent.ToString() + "%";
                        break;
                    case 2:
                        board[i].par.text = bomb[i - 3][index[i]].damage.ToString() + "秒分";
                        board[i].up.text = "現在: " + (index[i] == 0 ? "0" : bomb[i - 3][index[i] - 1].damage.ToString() + "秒分")
                            + " → " + bomb[i - 3][index[i]].damage.ToString() + "秒分";
                        break;
                }
            }
            else
            {
                board[i].money.text = "-";

                switch (i % 3)
                {
                    case 0:
                        board[i].par.text = bomb[i - 3][index[i] - 1].powerup.ToString() + "倍";
                        board[i].up.text = "現在: " + bomb[i - 3][index[i] - 1].powerup.ToString() + "倍";
                        break;
                    case 1:
                        board[i].par.text = bomb[i - 3][index[i] - 1].percent.ToString() + "%";
                        board[i].up.text = "現在: " + bomb[i - 3][index[i] - 1].percent.ToString() + "%";
                        break;
                    case 2:
                        board[i].par.text = bomb[i - 3][index[i] - 1].damage.ToString() + "秒分";
                        board[i].up.text = "現在: " + bomb[i - 3][index[i] - 1].damage.ToString() + "秒分";
                        break;
                }
            }
        }
    }

    public void BuyKill(int id)
    {
        // Ignores the click while a purchase is running or when the row is already at level 3.
        if (isProce || SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[id] > 2) return;
        isProce = true;
        int amount;
        int ind = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[id];
        // The price comes from the row's table at its current level, which is the level being
        // bought.
        if (id < 2)
        {
            amount = summon[ind].stone;
        }
        else if (id == 2)
        {
            amount = muso[ind].stone;
        }
        else
        {
            amount = bomb[id - 3][ind].stone;
        }
        // A failed charge clears the flag and shows the confirm popup without changing the level.
        if (!SingletonMonoBehaviour<GameManager>.Instance.SubStone(amount))
        {
            isProce = false;
            CreateConfirmPopup();
            return;
        }
        SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[id]++;
        UpdateDisp();
        Sound.PlaySe("purchase");
        isProce = false;
    }
}
