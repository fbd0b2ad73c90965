/*
 * Keeps the player's 20 character states and 7 extra character states as a singleton, loads or
 * resets them through StateFileManager, and sums their calculated power into an attack value.
 * Awake only allocates empty arrays, so LoadCharaState or ResetCharaState must run before
 * CulAttack, CulNormalAttack or SetGachaBonus read the entries.
 */
using UnityEngine;

//プレーヤの戦士の情報関連のクラス
//ファイルのセーブやロードなどはここでやる
//シングルトン
public class CharaStateManager : SingletonMonoBehaviour<CharaStateManager>
{
	//クラス配列
	public CharaState[] chara{get;set;}
	public ExCharaState[] ex_chara {get;set;}


	//初期化
	void Awake()
	{
		base.Awake();
		chara = new CharaState[20];
		ex_chara = new ExCharaState[7];
	}

	// Use this for initialization
	void Start () 
	{

	}
	//ステータスのロード
	public void LoadCharaState()
	{
		chara = StateFileManager.Instance.LoadCharaState();
		ex_chara = StateFileManager.Instance.LoadExCharaState();
	}
	//ステータスのリセットと初期化
	public void ResetCharaState()
	{
		for (int i = 0; i < chara.Length; i++)
		{
			// Builds the per-character CSV name with two digits, e.g. i = 0 gives chara01.
			string place = "chara" + (i+1).ToString("D2");
			//初期化
			CharaState state = new CharaState();
			//リソース取得
			CharaReinforce[] charaReinforce = CsvManager.ReadCharaReinforce(place);
			//判定
			if(charaReinforce[0].release_price.IsEqual(new BigInt()))
			{
				//初期化
				state.limit = 1;
				state.level = 1;
				state.price = charaReinforce[0].initial_price;
				//初めの価値
				state.power = charaReinforce[0].power_up;
				//小計の算出
				state.SetCalculated(new BigInt(1));
			}
			else
			{
				//初期化
				state.limit = 0;
				state.level = 1;
				state.price = charaReinforce[0].release_price;
				state.power = new BigInt();
				state.SetCalculated(new BigInt());
			}


			chara[i] = state;
		}
		StateFileManager.Instance.SaveCharaState();

		for (int i = 0; i < ex_chara.Length; i++)
		{
			ex_chara[i] = new ExCharaState(0,0);
		}
		StateFileManager.Instance.SaveExCharaState();
		Debug.Log("キャラクターステートのリセット完了");


	}

	/// <summary>
	/// 戦士の攻撃力合計を返す
	/// </summary>
	/// <returns>The attack.</returns>
	public BigInt CulAttack()
	{
		//戦士の攻撃を取得
		BigInt cul = CulNormalAttack();
		//戦士の攻撃×進化石
        int x_bonus = 1;
		for (int i = 0; i < ex_chara.Length; i++)
		{
			// Each extra state's x_attack adds to a base multiplier of 1, e.g. values 2 and 3
			// multiply the attack by 6.
			x_bonus += ex_chara[i].x_attack;
		}

        cul.Mul(x_bonus);
		return cul;
	}

	public BigInt CulNormalAttack()
	{
		//戦士の攻撃を取得
		BigInt cul = new BigInt();
		for (int i = 0; i < chara.Length; i++)
		{
			cul.Add(chara[i].calculated);
		}
		return cul;
	}
    //ガチャボーナスを計算し、それを戦士に告げるクラス
	//戦士1つ1つにかかる全部のボーナスを計算させるようにする
	public void SetGachaBonus()
	{

		BigInt border = new BigInt(1,6);

		// Bonuses at or below the BigInt(1,6) threshold are handled as a float and the rest as a
		// BigInt; both are scaled by 0.01, so a bonus of 150 becomes a rate of 1.5.
		if(border.IsGreaterEqual(GameManager.Instance.p_state.gacha_bonus))
		{
			float bonus_f = GameManager.Instance.p_state.gacha_bonus.GetInt();
			bonus_f *=0.01f;

			//すべてのステータスに告げる
			foreach(CharaState state in chara)
			{
				state.SetCalculated(bonus_f);
			}




		}
		else
		{
			BigInt bonus = new BigInt(GameManager.Instance.p_state.gacha_bonus);
			bonus.Mul(0.01f);
			//すべてのステータスに告げる
			foreach(CharaState state in chara)
			{
				state.SetCalculated(bonus);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}
}
