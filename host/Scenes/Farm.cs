// Scenes and prefabs of the farm screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterFarm() {
        foreach (string name in new[] { "FARM" }) Engine.RegisterScene(name, () => { });
    }
}
