/*
 * Builds the character ranking list. It makes one row for each of the 20 normal characters and 7
 * extra characters whose limit is not zero, fills in sprites and rate texts, and records each
 * row's total. It then sorts the rows by total, largest first, and reorders them in the layout
 * with rank labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherCharaManager : BaseOtherManager
{
	/// <summary>
	/// Indices 0 to 19 are normal characters and 20 to 26 are extra characters; a slot stays null
	/// when that character has a limit of zero.
	/// </summary>
	private OtherCharaBoardClass[] board_class = new OtherCharaBoardClass[20 + 7];
	public Transform content;
	
	AtlasSprite atlasSprite;

	void Start ()
	{
		atlasSprite = new AtlasSprite("Shopchara/");

		GameObject resource = Resources.Load<GameObject>("Prefabs/Other/OtherCharaBoard");
		List<CharaSort> sortList = new List<CharaSort>(20 + 7);

		GachaChara[] gacha = CsvManager.ReadGachaChara();

		// The bonus shown on every normal row is gacha_bonus minus 100; for example, a bonus of
		// 150 is shown as "+50%".
		BigInt bi = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus);
		bi.Sub(new BigInt(100));

		int index;
		for (index = 0; index < 20; index++) {
			CharaState char_st = SingletonMonoBehaviour<CharaStateManager>.Instance.chara[index];
			// Characters with a limit of zero get no row and are not added to sortList, so the
			// ranking loop never reads a null slot.
			if (char_st.limit == 0) {
				board_class[index] = null; continue;
			}
			sortList.Add(new CharaSort(index, char_st.sum));
			board_class[index] = GlobalSpace.CreateObject (resource, content).GetComponent<OtherCharaBoardClass> ();
			OtherCharaBoardClass active_class = board_class[index];
			
			// Evolved characters use sprite numbers offset by 100; index 3 loads "chara4", or
			// "chara104" once evolved.
			active_class.chara.sprite = atlasSprite.GetSprite("chara" + (index + (char_st.isEvl ? 101 : 1)));

			active_class.ocm = this;
			active_class.id = index;
			active_class.desc.text = "+" + bi.GetStr(false, true) + "%";
			active_class.rui.text = char_st.sum.GetStr(false, false) + " /秒";
			active_class.att.text = char_st.calculated.GetStr(false, false) + " /秒";
			active_class.names.text = gacha[index].pre_names;
		}

		BigInt normal_att = SingletonMonoBehaviour<CharaStateManager>.Instance.CulNormalAttack();
		ExCharaList[] exEx = CsvManager.ReadExCharaList ();
		// index continues from 20, so exId runs from 0 to 6 and picks the matching extra character
		// and list entry.
		for (; index < 20 + 7; index++) {
			int exId = index - 20;
			ExCharaState ex_chara_state = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara[exId];
			if (ex_chara_state.limit == 0) {
				board_class[index] = null; continue;
			}
			sortList.Add(new CharaSort(index, ex_chara_state.sum));
			board_class[index] = GlobalSpace.CreateObject (resource, content).GetComponent<OtherCharaBoardClass> ();
			OtherCharaBoardClass active_class = board_class[index];
			active_class.chara.sprite = Resources.Load<Sprite> ("Sprites/Shopexchara/exitem" + (exId + 1).ToString ());
			active_class.ocm = this;
			active_class.id = index;
			active_class.desc.text = "-";
			active_class.rui.text = ex_chara_state.sum.GetStr(false, false) + " /秒";
			// The attack is a copy of the shared normal attack multiplied by x_attack, so
			// normal_att itself stays unchanged for the next row.
			BigInt n = new BigInt (normal_att);
			n.Mul (ex_chara_state.x_attack);
			active_class.att.text = n.GetStr(false, false) + " /秒";
			active_class.names.text = exEx[exId].names;
		}

		// Rows are sorted by comparing their sort strings with b before a, which puts the largest
		// total first.
		sortList.Sort(delegate(CharaSort a, CharaSort b){
			return (b.n.GetSortStr().CompareTo(a.n.GetSortStr()));
		});

		int rank = 1;
		int score = 10;
		// Sibling indices 10, 20, 30 and so on grow with rank, so each later row goes after the
		// earlier ones and the layout follows the ranking.
		foreach (CharaSort tmp in sortList) {
			OtherCharaBoardClass obc = board_class[tmp.id];
			obc.gameObject.transform.SetSiblingIndex(score);
			obc.rank.text = rank.ToString() + " 位";
			score += 10;
			rank++;
		}
	}

	void Update ()
	{
	}

	// ランキング作成用
	private class CharaSort
	{
		public CharaSort(int id, BigInt n){
			this.id = id;
			this.n = new BigInt(n);
		}
		public int id {
			get;
			set;
		}
		public BigInt n {
			get;
			set;
		}
	}
}
