/*
 * One item row in the battle shop. sb and id are set from outside, and the ButtonSet method that
 * gets called decides whether the buy button purchases item id, a time item or a tap item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBattleBoardClass : MonoBehaviour {

	public ShopBattleManager sb;
	public int id;

	public Text names;
	public Text limit;
	public Text dest;
	public Text value;
	public Text present;

	public Button buy;
	public Image icon;
	public Image mikounyuu;

	public bool isProce;

	// Use this for initialization
	void Start () {
	
	}

	public void ButtonSet() {
		buy.onClick.AddListener(()=> {
			// isProce is set before the purchase call and is not cleared here, so repeated clicks
			// are ignored until something else resets it.
			if(isProce) {
				return;
			}
			isProce = true;
			sb.Buy(id);
			Sound.PlaySe("Enter");
		});
	}

	public void ButtonSetTime() {
		buy.onClick.AddListener(()=> {
			if(isProce) {
				return;
			}
			isProce = true;
			sb.BuyTime();
			Sound.PlaySe("Enter");
		});
	}

	public void ButtonSetTap() {
		buy.onClick.AddListener(()=> {
			if(isProce) {
				return;
			}
			isProce = true;
			sb.BuyTap();
			Sound.PlaySe("Enter");
		});
	}
}
