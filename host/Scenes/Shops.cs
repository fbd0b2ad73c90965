// Scenes and prefabs of the shops screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterShops() {
        foreach (string name in new[] { "S_FARM", "S_BATTLE", "S_RAID", "S_PAYMENT" }) Engine.RegisterScene(name, () => { });
    }
}
