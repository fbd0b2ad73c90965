// Scenes and prefabs of the gacha screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterGacha() {
        foreach (string name in new[] { "Raid_Gacha" }) Engine.RegisterScene(name, () => { });
    }
}
