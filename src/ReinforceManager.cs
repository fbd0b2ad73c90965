/*
 * Runs the character reinforce screen. Awake builds twenty rows from character state and from
 * per-character CSV tier tables. The rows and popups then call back here to buy, level up, break a
 * limit, or loop purchases while money lasts. A character's limit is its tier number, 0 when not
 * owned, and reinforce[i][limit - 1] is that tier's row. After each change the row is redrawn and
 * SetAttack is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ReinforceManager : MonoBehaviour {

	public Transform content;

	public GameObject Ikkatsu;
	public GameObject kounyuu;

	public Sprite ikkatsu_tex;
	public Sprite limitter_tex;
	public Sprite buy_tex;
	public Sprite reinforce_tex;
	public Sprite pop_ikkatsu_tex;
	public Sprite pop_limitter_tex;
	public Sprite pop_ikkatsu_btn_tex;
	public Sprite pop_limitter_bt_tex;
	public Sprite mi_buy;

	public Text time;

	/// <summary>
	/// Only one of bonus and bonus_f is used. bonus stays null when the bonus is kept as a float,
	/// and every purchase method tests for null to pick which overload to pass.
	/// </summary>
	BigInt bonus;
	float bonus_f;

	private AtlasSprite atlasSprite;

	public Button link;

	/// <summary>
	/// Set while IkkatsuLoop runs, so limit breaks made inside the loop leave the popup open.
	/// </summary>
	bool isLoop; 

	public CharaReinforce[][] reinforce  = new CharaReinforce[20][];
	ReinforceBoardClass[] board_class = new ReinforceBoardClass[20];

	void Awake() {
		atlasSprite = new AtlasSprite("Shopchara/");

		link.onClick.AddListener(() => {
			Sound.PlaySe ("Enter");
			SceneManager.ChangeState(SceneManager.OTHER_STATE.O_CHARA);
		});

		Sound.PlayBgm("tokkun");

		GachaChara[] gch = CsvManager.ReadGachaChara ();

		// When the border is greater than or equal to gacha_bonus, the bonus is kept as a float
		// times 0.01, so 150 becomes 1.5. Otherwise it is kept as a BigInt, scaled the same way.
		BigInt border = new BigInt(1, 6);
		if(border.IsGreaterEqual(GameManager.Instance.p_state.gacha_bonus)) {
			bonus_f = GameManager.Instance.p_state.gacha_bonus.GetInt();
			bonus_f *= 0.01f;
		} else {
			bonus = new BigInt(GameManager.Instance.p_state.gacha_bonus);
			bonus.Mul(0.01f);
		}

		time.text = (GameManager.Instance.p_state.continue_minutes / 60f).ToString(); 

		GameObject board_master = Resources.Load<GameObject>("Prefabs/Reinforce/board");
		for (int i = 0; i < board_class.Length; ++i) {
			CharaState chr = CharaStateManager.Instance.chara[i];
			// CSV names are zero-padded: row 0 reads chara01 and row 19 reads chara20.
			reinforce[i] = CsvManager.ReadCharaReinforce("chara" + (i+1).ToString("D2"));
			board_class[i] = GlobalSpace.CreateObject(board_master,content).GetComponent<ReinforceBoardClass>();
			ReinforceBoardClass brd = board_class[i];
			// Evolved characters use sprites offset by 100. For example, row 4 uses chara5, or
			// chara105 once evolved.
			brd.chara.sprite = atlasSprite.GetSprite("chara" + (i + ((chr.isEvl)? 101: 1)).ToString());
			if(chr.isEvl) {
				brd.names.text = gch[i].names;
			} else {
				brd.names.text = gch[i].pre_names;
			}
			brd.mess = gch[i].desc;
			if(chr.limit == 0) {
				brd.chara.color = new Color(0,0,0,1);
			} else {
				brd.buy.sprite = reinforce_tex;
			}
			brd.rm = this;
			brd.id = i;

			// UpdateStateDisplay reads reinforce[i][limit - 1]. An unowned character's limit is
			// therefore raised to 1 for the call and set back to 0 afterwards, and isBuy records
			// that it was unowned.
			if(chr.limit == 0) {
				brd.isBuy = true;
				chr.limit = 1;
			} else {
				brd.isBuy = false;
			}
			UpdateStateDisplay(i);
			if(brd.isBuy) {
				chr.limit = 0;
			}
		}
	}

	public void UpdateAll() {
		for (int i = 0; i < board_class.Length; ++i) {
			CharaState chr = CharaStateManager.Instance.chara[i];
			ReinforceBoardClass brd = board_class[i];
			if(chr.limit == 0) {
				brd.isBuy = true;
				chr.limit = 1;
			} else {
				brd.isBuy = false;
			}

			UpdateStateDisplay(i);
			if(brd.isBuy) {
				chr.limit = 0;
			}
		}
	}

	/// <summary>
	/// limit must be at least 1 here, because the tier row is read at limit - 1.
	/// </summary>
	private void UpdateStateDisplay(int id) {
		ReinforceBoardClass brd = board_class[id];
		CharaState chr = CharaStateManager.Instance.chara[id];
		CharaReinforce chrr = reinforce[id][chr.limit - 1];

		//Reinforceに対して色々設定
		brd.power.text = chr.calculated.GetStr(false,false) + " /秒";
		// The power gain shown is the tier's power_up times the gacha bonus times the character's
		// evolution rate.
		BigInt cmpu = new BigInt(chrr.power_up);

		if(bonus == null) {
			cmpu.Mul(bonus_f);
		} else {
			cmpu.Mul(bonus);
		}
		cmpu.Mul(chr.evlRate);
		brd.power_up.text = "+ " + cmpu.GetStr(false,false) + " /秒";
		brd.price.text = chr.price.GetStr(false,false);
		brd.limit.text = (chr.limit <= 1)? string.Empty: chr.limit.ToString();

		// At the tier's max level, the bulk button becomes a limit-break button and the single buy
		// button hides until IkkatsuProce performs the break.
		if(chr.level == chrr.max_level) {
			brd.level.text = " M A X ";
			brd.ikkatsu.sprite = limitter_tex;
			brd.isIkkatsu = false;
			brd.buy_btn.gameObject.SetActive(false);
			brd.price.text = chr.price.GetStr(false,false);
		} else {
			brd.isIkkatsu = true;
			brd.ikkatsu.sprite = (brd.isBuy)? mi_buy: ikkatsu_tex;
			brd.ikkatsu_btn.enabled = !brd.isBuy;
			brd.level.text = chr.level.ToString() + " / " + chrr.max_level.ToString();
		}
		
		// At max level on the last tier there is nothing left to buy, so the bulk button hides and
		// the price shows a dash.
		if(chr.limit == reinforce[id].Length && chr.level == chrr.max_level) {
			brd.isMax = true;
			brd.ikkatsu_btn.gameObject.SetActive(false);
			brd.price.text = "-";
		}
	}

	#region IkkatsuLoop
	/// <summary>
	/// Fills the shared popup for row i in one of two modes, chosen by the row's isIkkatsu flag.
	/// Bulk mode shows the current level and limit; limit-break mode shows the price.
	/// </summary>
	public void IkkatsuPopON(int i) {
		ReinforceIkkatsuClass rf = Ikkatsu.GetComponent<ReinforceIkkatsuClass>();
		rf.chara.sprite = atlasSprite.GetSprite("chara" + (i + ((CharaStateManager.Instance.chara[i].isEvl)? 101: 1)).ToString());

		if(board_class[i].isIkkatsu) {
		CharaState chr = CharaStateManager.Instance.chara[i];
		rf.lev.text = chr.level.ToString();
		rf.lim.text = chr.limit.ToString();

		rf.ikkatsu_img.sprite = pop_ikkatsu_tex;
		rf.ikkatsu_btn_img.sprite = pop_ikkatsu_btn_tex;
		rf.number.transform.parent.gameObject.SetActive(false);
		rf.mes.SetActive(true);
		} else {
			rf.ikkatsu_img.sprite = pop_limitter_tex;
			rf.ikkatsu_btn_img.sprite = pop_limitter_bt_tex;
			rf.number.transform.parent.gameObject.SetActive(true);
			rf.mes.SetActive(false);
			rf.number.text = CharaStateManager.Instance.chara[i].price.GetStr(false,false);
		}

		rf.id = i;
		Ikkatsu.SetActive(true);
		rf.Visible();
	}

	/// <summary>
	/// Keeps buying while money covers the price. Level-ups go through BuyProce, and at a tier's
	/// max level IkkatsuProce breaks the limit. It stops when money runs short or the last tier is
	/// maxed. It is started by name so that LoopEnd can stop it by name.
	/// </summary>
	IEnumerator IkkatsuLoop(int i) {
		isLoop = true;
		ReinforceBoardClass brd = board_class[i];
		ReinforceIkkatsuClass rf = Ikkatsu.GetComponent<ReinforceIkkatsuClass>();
		rf.trans.gameObject.SetActive(true);
		CharaState state = CharaStateManager.Instance.chara[i];
		rf.lev.text = state.level.ToString();
		rf.lim.text = state.limit.ToString();
		int startLevel = state.level;
		int startLimit = state.limit;
		while(true) {
			CharaReinforce rein = reinforce[i][state.limit - 1];
			if(GameManager.Instance.GetMoney().IsGreaterEqual(state.price)) {
				if(state.level == rein.max_level) {
					if(state.limit == reinforce[i].Length) break;
					// Forcing isIkkatsu false makes IkkatsuProce break the limit instead of
					// starting this loop again. IkkatsuProce sets the flag back to true.
					brd.isIkkatsu = false;
					IkkatsuProce(i);
					startLevel = 1;
					rf.lim.text = startLimit + "→" + state.limit.ToString();
					yield return 0;
				} else {
					BuyProce(i);
				}
				// Yields a frame only at levels 11, 22 and so on, so many purchases run in one
				// frame while the popup text still refreshes.
				if(state.level % 11 == 0) { //表示更新符
					yield return 0;
				}
			rf.lev.text = startLevel + "→" + state.level.ToString();
			} else {
				break;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Stops every IkkatsuLoop started by name on this component, closes the popup, redraws row i
	/// and lets its buy button respond again.
	/// </summary>
	public void LoopEnd(int i) {
		StopCoroutine("IkkatsuLoop");
		Ikkatsu.GetComponent<ReinforceIkkatsuClass>().trans.gameObject.SetActive(false);
		Ikkatsu.GetComponent<ReinforceIkkatsuClass>().Remove();
		UpdateStateDisplay(i);
		board_class[i].isProce = false;
		GameManager.Instance.SetAttack();
		isLoop = false;
	}
	#endregion

	#region IkkatsuAndBuy
	/// <summary>
	/// In bulk mode this only starts IkkatsuLoop. Otherwise it pays the current price and moves row
	/// i to its next tier.
	/// </summary>
	public void IkkatsuProce(int i) {
		ReinforceBoardClass brd = board_class[i];
		if(brd.isIkkatsu) {
			StartCoroutine("IkkatsuLoop", i);
			return;
		} else {
			if(CharaStateManager.Instance.chara[i].limit == reinforce[i].Length) {
				return;
			}
		
			GameManager.Instance.SubMoney(CharaStateManager.Instance.chara[i].price);

			if(bonus == null) {
				// Tier rows are indexed by limit - 1, so reinforce[i][limit] is the next tier. For
				// example, limit 2 reads the third row.
				CharaStateManager.Instance.chara[i].LimitUp(reinforce[i][CharaStateManager.Instance.chara[i].limit].release_up,
				                                            reinforce[i][CharaStateManager.Instance.chara[i].limit].initial_price,
				                                            bonus_f);
			} else {
				CharaStateManager.Instance.chara[i].LimitUp(reinforce[i][CharaStateManager.Instance.chara[i].limit].release_up,
				                                            reinforce[i][CharaStateManager.Instance.chara[i].limit].initial_price,
				                                            bonus);
			}

			UpdateStateDisplay(i);
			board_class[i].isProce = false;
			GameManager.Instance.SetAttack();
			brd.isIkkatsu = true;
			brd.buy_btn.gameObject.SetActive(true);
		}
		if(isLoop) {
			return;}
		else {
			Ikkatsu.GetComponent<ReinforceIkkatsuClass>().Remove();
		}

	}

	public void IkkatsuPopOff(int id) {
		Ikkatsu.GetComponent<ReinforceIkkatsuClass>().Remove();
		board_class[id].isProce = false;
	}
	#endregion

	#region Buy
	/// <summary>
	/// Shows the purchase popup with row i's texts. isProce is cleared at once because payment
	/// happens only when BuyClass confirms through BuyProceBuyAfter.
	/// </summary>
	public void BuyProceBuy(int i) {
		kounyuu.gameObject.SetActive(true);

		BuyClass buy = kounyuu.GetComponent<BuyClass>();
		buy.Visible();

		buy.names.text = board_class[i].names.text;
		buy.chara.sprite = board_class[i].chara.sprite;
		buy.mess.text = board_class[i].mess;
		buy.power_up.text = board_class[i].power_up.text;
		buy.price.text = board_class[i].price.text;

		buy.id = i;
		buy.rm = this;
		board_class[i].isProce = false;
	}

	public void BuyProceBuyAfter(int i) {
		// When SubMoney returns false nothing is bought, though BuyClass still closes the popup.
		if(!GameManager.Instance.SubMoney(CharaStateManager.Instance.chara[i].price)) {
			return;
		}
		
		CharaState chr = CharaStateManager.Instance.chara[i];
		Sound.PlaySe("purchase");
		
		if(bonus == null) {
			chr.Buy(reinforce[i][0].initial_price,reinforce[i][0].power_up,bonus_f);
		} else {
			chr.Buy(reinforce[i][0].initial_price,reinforce[i][0].power_up,bonus);
		}
		
		board_class[i].isBuy = false;
		board_class[i].buy.sprite = reinforce_tex;   
		board_class[i].chara.color = new Color(1,1,1,1);
		print("購入完了");
		
		UpdateStateDisplay(i);
		
		GameManager.Instance.SetAttack();
	}

	public void BuyProceRein(int i) {
		CharaState chr = CharaStateManager.Instance.chara[i];
		if(chr.limit == reinforce[i].Length && chr.level == reinforce[i][chr.limit -1].max_level) {
			return;
		}
		
		if(!GameManager.Instance.SubMoney(CharaStateManager.Instance.chara[i].price)) {
			return;
		}
		
		Sound.PlaySe("purchase");

		if(bonus == null) {
			chr.LevelUp(reinforce[i][chr.limit - 1].power_up,bonus_f);
		} else {
			chr.LevelUp(reinforce[i][chr.limit - 1].power_up,bonus);
		}
		
		// On reaching a tier's max level with tiers left, the price becomes the next tier's
		// release_price, which is what IkkatsuProce then pays for the break.
		if(chr.level == reinforce[i][chr.limit - 1].max_level && chr.limit < reinforce[i].Length) {
			chr.price.Set(reinforce[i][chr.limit].release_price);
		}
		
		//ボタンの中身を更新する
		UpdateStateDisplay(i);
		board_class[i].isProce = false;
		
		GameManager.Instance.SetAttack();
	}

	public void BuyProce(int i) {
		if(board_class[i].isBuy) {
			BuyProceBuy(i);
		} else {
			BuyProceRein(i);
		}
	}
	#endregion

	void Update () {
		for(int i = 0; i < board_class.Length; ++i) {
			if(GameManager.Instance.GetMoney().IsGreaterEqual(CharaStateManager.Instance.chara[i].price)) {
				board_class[i].enable.SetActive(false);
			} else {
				board_class[i].enable.SetActive(true);
			}
		}

		// Releasing E starts a bulk loop for every owned character.
		if(Input.GetKeyUp(KeyCode.E)) {
			for(int i = 0; i < board_class.Length; ++i) {
				if(CharaStateManager.Instance.chara[i].limit > 0) StartCoroutine("IkkatsuLoop", i);
			}
		}
	}

	public bool GetCanBuy(int i) {
		return GameManager.Instance.GetMoney().IsGreaterEqual(CharaStateManager.Instance.chara[i].price);
	}
}
