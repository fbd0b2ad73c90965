// Scenes and prefabs of the battle screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterBattle() {
        foreach (string name in new[] { "BATTLE" }) Engine.RegisterScene(name, () => { });
    }
}
