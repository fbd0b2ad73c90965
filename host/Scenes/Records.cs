// Scenes and prefabs of the records screens: stage, characters, enemies, bosses and days.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// O_STAGE has its own builder, while the other four screens are list screens made by Record
    /// with different managers.
    /// </summary>
    static void RegisterRecords() {
        Engine.RegisterScene("O_STAGE", RecordStage);
        Engine.RegisterScene("O_CHARA", () => Record<OtherCharaManager>(true));
        Engine.RegisterScene("O_ENEMY", () => Record<OtherEnemyManager>(true));
        Engine.RegisterScene("O_BOSS", () => Record<OtherBossManager>(true));
        Engine.RegisterScene("O_DATE", () => Record<OtherDataManager>(true));
        Engine.RegisterPrefab("Prefabs/Other/OtherTab", RecordTab);
        Engine.RegisterPrefab("Prefabs/Other/OtherCharaBoard", CharaRecordBoard);
        Engine.RegisterPrefab("Prefabs/Other/OtherEnemyBoard", () => EnemyRecordBoard("OtherEnemyBoard"));
        Engine.RegisterPrefab("Prefabs/Other/OtherBossBoard", () => EnemyRecordBoard("OtherBossBoard"));
        Engine.RegisterPrefab("Prefabs/Other/OtherDailyBoard", DailyRecordBoard);
    }

    // A records screen: the canvas that gets the record tab, its manager and, for a list, the content.
    static T Record<T>(bool list) where T : BaseOtherManager {
        // Every records scene starts a fresh "OtherCanvas" root.
        Transform canvas = Ui.Obj("OtherCanvas", null).transform;
        // The manager sits on a child named after its type, e.g. "OtherChaRaManager" is not used;
        // O_CHARA gives "OtherCharaManager".
        T m = Ui.Add<T>(typeof(T).Name, canvas);
        Ui.Set(m, "canvas", canvas);
        // Only list screens get a "content" holder; O_STAGE passes false and gets none.
        if (list) Ui.Set(m, "content", Ui.Obj("content", canvas).transform);
        return m;
    }

    // The map of the 47 stages, its counter and the marker that OtherStageManager moves.
    static void RecordStage() {
        OtherStageManager m = Record<OtherStageManager>(false);
        // The stage map is parented to the manager's parent, the canvas, so it is a sibling of the
        // manager and not its child.
        Transform map = Ui.Img("stages", m.transform.parent).transform;
        Ui.Set(m, "now", Ui.Label("now", map));
        // The marker is stored as its RectTransform.
        Ui.Set(m, "icon", Ui.Img("icon", map).rectTransform);
    }

    static GameObject RecordTab() {
        GameObject go = Ui.Obj("OtherTab", null, typeof(OtherTabManager));
        string[] tabs = { "record_stage", "record_chara", "record_enemy", "record_boss", "record_date" };
        // Tab i gets tabs[i], so i = 0 is "record_stage" and i = 4 is "record_date".
        Ui.Set(go.GetComponent<OtherTabManager>(), "btn", Ui.Array(5, i => Ui.Btn(tabs[i], go.transform)));
        return go;
    }

    static GameObject CharaRecordBoard() {
        GameObject go = Ui.Obj("OtherCharaBoard", null, typeof(Image), typeof(OtherCharaBoardClass));
        OtherCharaBoardClass b = go.GetComponent<OtherCharaBoardClass>();
        b.rank = Ui.Label("rank", go.transform);
        b.chara = Ui.Img("chara", go.transform);
        b.names = Ui.Label("names", go.transform);
        b.att = Ui.Label("att", go.transform);
        b.rui = Ui.Label("rui", go.transform);
        b.desc = Ui.Label("desc", go.transform);
        return go;
    }

    // An enemy or boss: its picture, its animation frame and the cover shown while it is unbeaten.
    static GameObject EnemyRecordBoard(string name) {
        // Enemy and boss boards get the same parts; only the root name differs.
        GameObject go = Ui.Obj(name, null, typeof(Image), typeof(OtherEnemyBoard));
        OtherEnemyBoard b = go.GetComponent<OtherEnemyBoard>();
        b.teki = Ui.Img("teki", go.transform);
        b.anime = Ui.Img("anime", go.transform);
        // front keeps the label's GameObject, with its given initial text.
        b.front = Ui.Label("front", go.transform, "未討伐").gameObject;
        return go;
    }

    static GameObject DailyRecordBoard() {
        // A daily board is an Image root with "day" and "value" labels.
        GameObject go = Ui.Obj("OtherDailyBoard", null, typeof(Image), typeof(DailyClass));
        DailyClass d = go.GetComponent<DailyClass>();
        d.day = Ui.Label("day", go.transform);
        d.value = Ui.Label("value", go.transform);
        return go;
    }
}
