/*
 * One character's row on the reinforce board. ReinforceManager sets its texts, id and flags. Its
 * two buttons send the row's id back to the manager for a bulk level-up or limit break, or for a
 * single purchase or level-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReinforceBoardClass : MonoBehaviour {

	public ReinforceManager rm;

	public int id;

	public Text names;
	public Text limit;
	public Text level;
	public Text power;
	public Text power_up;
	public Text price;

	public Image chara;
	
	public Button ikkatsu_btn;
	public Image ikkatsu;
	public Button buy_btn;
	public Image buy;

	public GameObject enable;

	public string mess;


	/// <summary>
	/// isIkkatsu false means the character is at its tier's max level, so the bulk button performs
	/// a limit break. isBuy true means the character is not owned yet, so the bulk button does
	/// nothing.
	/// </summary>
	public bool isIkkatsu = true;
	public bool isProce;
	public bool isBuy = true;

	public bool isMax;

	// Use this for initialization
	void Start () {
		SetIkkatsuButton();
		SetBuyButton();
	}

	// 一括ボタンのボタンを判定をつける
	void SetIkkatsuButton() {
		ikkatsu_btn.onClick.AddListener(() => {
			if(isBuy) {
				return;
			}
			rm.IkkatsuPopON(id);
			Sound.PlaySe("Enter");
		});
	}

	// 通常ボタンのボタンを判定をつける
	void SetBuyButton() {
		buy_btn.onClick.AddListener(() => {
			if(isProce) {
				return;
			}
			isProce = true;
			rm.BuyProce(id);
			Sound.PlaySe("Enter");
		});
	}

	public void SetBuyIsPress() {
		if(isMax) {
			return;
		}

		bool isCan = rm.GetCanBuy(id);
		if(!isCan || isProce) {
			return;
		}
		isProce = true;
		if(isIkkatsu) {
			rm.BuyProce(id);
		} else {
			if(isBuy) {
			return;} 
			else {
				rm.IkkatsuPopON(id);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
