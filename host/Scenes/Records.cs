// Scenes and prefabs of the records screens.
using UnityEngine;

public static partial class Scenes {
    static void RegisterRecords() {
        foreach (string name in new[] { "O_STAGE", "O_CHARA", "O_ENEMY", "O_BOSS", "O_DATE" }) Engine.RegisterScene(name, () => { });
    }
}
