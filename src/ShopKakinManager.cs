/*
 * Builds the six purchase rows of the shop: medal amount, yen price, bonus text and icon for each.
 * Each row's id is its index, which PaymentManager uses to choose the product.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopKakinManager : BaseShopManager
{
	public PaymentBoard[] board_class {get; set;}
	public Transform parent;

	public Sprite[] icon_tex;

	private int[] real_value;
	private int[] medal_value;
	private string[] medal_desc;

	private string[] product_id_ios;
	private string[] product_id_android;

	void Start()
	{
		board_class = new PaymentBoard[6];

		// All of these arrays are parallel and indexed by row; real_value is only shown as the
		// price text.
		real_value = new int[6]{ 120, 360, 1200, 2400, 4800, 8400};
		medal_value = new int[6]{ 100, 300, 1200, 2500, 5000, 10000};
		medal_desc = new string[6]{ "", "", "100ダイヤお得!", "500ダイヤお得!", "1000ダイヤお得!", "3000ダイヤお得＆\n100000SPプレゼント!" };

		GameObject obj = Resources.Load<GameObject> ("Prefabs/Payment/PaymentBoard");

		for (int i = 0; i < 6; i++) {
			board_class[i] = GlobalSpace.CreateObject(obj, parent).GetComponent<PaymentBoard>();
			board_class[i].id = i;
			board_class[i].names.text = medal_value[i].ToString() + "ダイヤ";
			board_class[i].desc.text = medal_desc[i];
			board_class[i].price.text = real_value[i].ToString() + "円";
			board_class[i].icon.sprite = icon_tex[i];
			// The last row's description runs over two lines, so it gets a smaller font.
			if(i==5){
				board_class[i].desc.fontSize=18;
			}
		}
	}
}
