/*
 * Holds the UI of one purchase row and passes its id to the payment flow when the buy button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentBoard : MonoBehaviour
{
	public int id;

	public Text names;
	public Image icon;
	public Text desc;
	public Text price;
	public Button kounyuu;
	public bool isProce = false;
	
	void Start () {
		kounyuu.onClick.AddListener(() => {
			// id must be a valid index into PaymentManager's product list, from 0 to 5.
			PaymentManager.PaymentProcedure(id);
		});
	}
}
