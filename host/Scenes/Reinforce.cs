// Scenes and prefabs of the reinforce screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterReinforce() {
        foreach (string name in new[] { "REINFORCE" }) Engine.RegisterScene(name, () => { });
    }
}
