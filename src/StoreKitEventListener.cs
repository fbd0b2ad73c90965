/*
 * Forwards the billing plugin's purchase events to PaymentManager: success goes to Success and
 * failure to Cancel. The manager is found once and then cached.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	private PaymentManager _paymentManager;
	PaymentManager paymentManager { get { return _paymentManager ?? (_paymentManager = FindObjectOfType<PaymentManager>()); } }
	/// <summary>
	/// Subscribing in Awake and unsubscribing in OnDestroy ties the handlers to this object's
	/// lifetime.
	/// </summary>
	void Awake() { GoogleIAB.purchaseSucceededEvent += Bought; GoogleIAB.purchaseFailedEvent += Failed; }
	void OnDestroy() { GoogleIAB.purchaseSucceededEvent -= Bought; GoogleIAB.purchaseFailedEvent -= Failed; }
	void Bought(string productId) { paymentManager.Success(productId); }
	/// <summary>
	/// The error text is not used; Cancel only clears the busy flag so another purchase can start.
	/// </summary>
	void Failed(string error) { paymentManager.Cancel(); }
}
