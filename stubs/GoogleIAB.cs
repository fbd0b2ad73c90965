// Stand-in for the billing plug-in (GoogleIAB): no store is reached, so every purchase ends
// unpaid, reported through purchaseFailedEvent; purchaseSucceededEvent is what a paid purchase
// would report.
using System;

public static class GoogleIAB {
    public static Action<string> purchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;

    public static void init(string publicKey) { }
    public static void unbindService() { }
    public static void purchaseProduct(string sku) {
        purchaseFailedEvent?.Invoke("no store: " + sku + " not purchased");
    }
}
