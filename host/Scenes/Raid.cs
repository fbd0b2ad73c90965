// Scenes and prefabs of the raid screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterRaid() {
        foreach (string name in new[] { "RAID" }) Engine.RegisterScene(name, () => { });
    }
}
