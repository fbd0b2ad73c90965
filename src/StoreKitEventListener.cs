using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	private PaymentManager _paymentManager;
	PaymentManager paymentManager { get { return _paymentManager ?? (_paymentManager = FindObjectOfType<PaymentManager>()); } }
}
