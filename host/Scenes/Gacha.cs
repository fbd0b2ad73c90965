// The gacha screen (Raid_Gacha): draws, their results, the awakening boards and the board prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// One scene and one prefab are registered here.
    /// </summary>
    static void RegisterGacha() {
        Engine.RegisterScene("Raid_Gacha", Gacha);
        Engine.RegisterPrefab("Prefabs/Gacha/EvlBoard", EvlBoard);
    }

    static void Gacha() {
        // Its own root: a duplicate destroys its whole object on each reload.
        Ui.Obj("GachaResultManager", null, typeof(GachaResultManager));
        // GachaManager is a separate root, and every part below hangs under it.
        GachaManager gm = Ui.Obj("GachaManager", null, typeof(GachaManager)).GetComponent<GachaManager>();
        Transform t = gm.transform;
        gm.header = Ui.Img("header", t);
        gm.point = Ui.Label("point", t);
        // gacha_level is an array of exactly one label.
        gm.gacha_level = new[] { Ui.Label("gacha_level", t) };
        gm.gacha_rest = Ui.Label("gacha_rest", t);
        gm.one_button = Ui.Btn("one_button", t);
        // The count and point labels are children of their buttons, so Screen lists them one level
        // deeper, under the button.
        gm.one_count = Ui.Label("one_count", gm.one_button.transform);
        gm.one_point = Ui.Label("one_point", gm.one_button.transform);
        gm.some_count0 = Ui.Label("some_count0", t);
        gm.some_button = Ui.Btn("some_button", t);
        gm.some_count = Ui.Label("some_count", gm.some_button.transform);
        gm.some_point = Ui.Label("some_point", gm.some_button.transform);
        // Title, attack before (count) and after (percent), then the big, large, middle and small bonuses.
        string[] names = { "result_title", "result_attack", "result_big", "result_large", "result_middle", "result_small" };
        string[] titles = { "結果", "攻撃力", "特大", "大", "中", "小" };
        // names and titles are matched by index: i = 2 gives the object "result_big" with the
        // third title as its text.
        gm.result = Ui.Array(6, i => {
            // Each board carries a Text for its title, plus "count" and "percent" children.
            GachaResultBoard r = Ui.Obj(names[i], t, typeof(Text), typeof(GachaResultBoard)).GetComponent<GachaResultBoard>();
            r.GetComponent<Text>().text = titles[i];
            r.count = Ui.Label("count", r.transform);
            r.percent = Ui.Label("percent", r.transform);
            return r;
        });
        gm.back = Ui.Btn("back", t);
        // board is the EvlBoard prefab, and contents is an empty holder object under the manager.
        gm.board = Ui.Prefab("Prefabs/Gacha/EvlBoard");
        gm.contents = Ui.Obj("contents", t).transform;
    }

    static GameObject EvlBoard() {
        GameObject go = Ui.Obj("EvlBoard", null, typeof(Image), typeof(RaidEvlBoard));
        RaidEvlBoard b = go.GetComponent<RaidEvlBoard>();
        // The "buy" field holds the button named "awaken".
        b.names = Ui.Label("names", go.transform);
        b.desc = Ui.Label("desc", go.transform);
        b.stone = Ui.Label("stone", go.transform);
        b.buy = Ui.Btn("awaken", go.transform);
        // The two images are named chara0 and chara1.
        b.chara = Ui.Array(2, i => Ui.Img("chara" + i, go.transform));
        return go;
    }
}
