/*
 * Builds the farm shop page: one board per unbought product whose release level fits the farm
 * level, plus a level-up board. Update darkens boards the player cannot afford. Buy charges money
 * or stones and removes the bought board. LevelUp charges money, raises FarmLevel, then destroys
 * and rebuilds every product board so that newly unlocked products appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopFarmManager : BaseShopManager
{
	public ProductRelease[] release { get; set; }
	public FarmLevelRelease[] farm_level { get; set; }
	public ShopFarmLevelBoardClass level_board;
	public GameObject board;
	public Transform content;
	public Sprite[] frame_tex;

	/// <summary>
	/// Indexed by product id, matching ProductStateManager.product and release. A null slot means
	/// no board is shown.
	/// </summary>
	private ShopFarmBoardClass[] board_class = new ShopFarmBoardClass[107];
	private Dictionary<string, Sprite> iconSpriteDic = new Dictionary<string, Sprite>();

	private void Start()
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/ShopIcon/");
		foreach (Sprite sprite in sprites)
		{
			// Keys drop the last four characters of each sprite name, so a 10-character name gives
			// a 6-character key. A duplicate trimmed key makes Add throw, and so does Substring
			// for a name under four characters.
			iconSpriteDic.Add(sprite.name.Substring(0, sprite.name.Length - 4), sprite);
		}

		release = CsvManager.ReadProductRelease();
		farm_level = CsvManager.ReadFarmLevelRelease();
		InitObject();
	}

	private Sprite GetIconSprite(string imgName)
	{
		if (!iconSpriteDic.ContainsKey(imgName))
		{
			Debug.Log("spriteが見つからない:" + imgName);
			return null;
		}
		return iconSpriteDic[imgName];
	}

	public void InitObject()
	{
		ProductRelease[] pt = CsvManager.ReadProductRelease();
		int i = -1;
		int level = SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel;
		foreach (ProductState pr in SingletonMonoBehaviour<ProductStateManager>.Instance.product)
		{
			i++;
			// status 0 means not yet bought. Products above the farm level stay hidden until
			// LevelUp rebuilds the list.
			if (pr.status != 0) continue;
			if (release[i].level > level) continue;
			board_class[i] = GlobalSpace.CreateObject(board, content).GetComponent<ShopFarmBoardClass>();
			ShopFarmBoardClass sbc = board_class[i];
			sbc.icon.sprite = GetIconSprite(pt[i].img_name);
			sbc.names.text = release[i].product_name;
			sbc.sf = this;
			sbc.id = i;
			// Intervals of 60 seconds or more are shown in whole minutes, truncated: 150 gives 2.
			if (release[i].interval < 60)
			{
				sbc.interval.text = release[i].interval.ToString() + "秒で収穫可能";
			}
			else
			{
				sbc.interval.text = ((int)(release[i].interval / 60f)).ToString() + "分で収穫可能";
			}
			sbc.reward.text = "瞬間攻撃力の" + release[i].reward.ToString() + "倍回収";
			// A money price equal to a default-constructed BigInt marks a stone-priced product,
			// which gets the second frame and a stone price.
			if (release[i].value.IsEqual(new BigInt()))
			{
				sbc.isStone = true;
				sbc.frame.sprite = frame_tex[1];
				sbc.value.text = release[i].value_stone.ToString() + "ダイヤ";
			}
			else
			{
				sbc.isStone = false;
				sbc.frame.sprite = frame_tex[0];
				sbc.value.text = release[i].value.GetStr(false, false);
			}
		}

		if (SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel == farm_level.Length)
		{
			if (level_board == null) return;
			Destroy(level_board.gameObject);
		}
		else
		{
			// The next level can be bought only once the boss id exceeds battle_count. num counts
			// the bosses remaining, clamped at 0; for example, battle_count 5 and boss id 3 give
			// 3.
			if (farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].battle_count < SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id)
			{
				level_board.isFil = true;
			}
			else
			{
				level_board.black.SetActive(true);
			}
			int num = farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].battle_count - SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id + 1;
			level_board.boss.text = (num >= 0 ? num : 0).ToString();
			level_board.value.text = farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].value.GetStr(false, false);
		}
	}

	private void Update()
	{
		for (int i = 0; i < board_class.Length; i++)
		{
			if (board_class[i] == null) continue;
			board_class[i].black.SetActive(!SingletonMonoBehaviour<GameManager>.Instance.GetMoney().IsGreaterEqual(release[i].value));
		}
		if (level_board == null) return;
		FarmLevelRelease fr = farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel];
		if (level_board.isFil)
		{
			level_board.black.SetActive(!SingletonMonoBehaviour<GameManager>.Instance.GetMoney().IsGreaterEqual(fr.value));
		}
	}

	public void Buy(int id)
	{
		if (!board_class[id].isStone)
		{
			// On the money path, a failed SubMoney returns with no popup. The slot is nulled after
			// Destroy so that Update skips it.
			if (!SingletonMonoBehaviour<GameManager>.Instance.SubMoney(release[id].value)) return;
			Sound.PlaySe("purchase");
			SingletonMonoBehaviour<ProductStateManager>.Instance.product[id].status = 1;
			Destroy(board_class[id].gameObject);
			board_class[id] = null;
			return;
		}
		if (!SingletonMonoBehaviour<GameManager>.Instance.SubStone(release[id].value_stone))
		{
			CreateConfirmPopup();
			return;
		}
		board_class[id].isFin = true;
		SingletonMonoBehaviour<ProductStateManager>.Instance.product[id].status = 1;
		Sound.PlaySe("purchase");
		Destroy(board_class[id].gameObject);
		board_class[id] = null;
	}

	public void LevelUp()
	{
		FarmLevelRelease fr = farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel];
		SingletonMonoBehaviour<GameManager>.Instance.SubMoney(fr.value);
		// FarmLevel is raised before the length check, so reaching farm_level.Length removes the
		// level board.
		if (++SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel == farm_level.Length)
		{
			Destroy(level_board.gameObject);
			level_board = null;
		}
		else
		{
			if (farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].battle_count < SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id)
			{
				level_board.isFil = true;
			}
			else
			{
				level_board.isFil = false;
				level_board.black.SetActive(true);
			}
			level_board.boss.text = (farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].battle_count - SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id + 1).ToString();
			level_board.value.text = farm_level[SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel].value.GetStr(false, false);
		}

		// InitObject creates boards without clearing old ones, so all existing boards are
		// destroyed before the rebuild.
		for (int i = 0; i < board_class.Length; i++)
		{
			if (board_class[i] == null) continue;
			Destroy(board_class[i].gameObject);
		}
		InitObject();
		if (level_board == null) return;
		// Reopens the level board for the next click.
		level_board.isProce = false;
	}
}
