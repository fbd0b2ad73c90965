/*
 * A raid shop row. AddBuy wires the button to sr.BuyKill(id), reading sr and id when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRaidBoard : MonoBehaviour
{
	public int id;
	public Image bg;
	public Text par;
	public Text up;
	public Text money;
	public Button buy;
	public ShopRaidManager sr;

	public void AddBuy()
	{
		buy.onClick.AddListener(() =>
		{
			sr.BuyKill(id);
			Sound.PlaySe("Enter");
		});
	}
}
