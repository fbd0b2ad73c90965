// Stand-in for the billing plug-in (GoogleIAB): no store is reached, so every purchase ends
// unpaid, logged as the store's dialog would show it and reported through purchaseFailedEvent;
// purchaseSucceededEvent is what a paid purchase would report.
using System;

public static class GoogleIAB {
    public static Action<string> purchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;

    public static void init(string publicKey) { }
    public static void unbindService() { }
    public static void purchaseProduct(string sku) {
        UnityEngine.Debug.Log("store: the purchase of " + sku + " was refused");
        purchaseFailedEvent?.Invoke("no store: " + sku + " not purchased");
    }
}
