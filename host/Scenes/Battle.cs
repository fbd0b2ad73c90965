// Scenes and prefabs of the battle screens: BATTLE, RAID_BATTLE and the parts they share.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// Each path is tied to a builder that makes a fresh object whenever that path is loaded. The
    /// two scenes differ only in what they add on top of BattleBase.
    /// </summary>
    static void RegisterBattle() {
        Engine.RegisterScene("BATTLE", NormalBattle);
        Engine.RegisterScene("RAID_BATTLE", RaidBattle);
        Engine.RegisterPrefab("Prefabs/Battle/HpGage", HpGage);
        Engine.RegisterPrefab("Prefabs/Battle/Success", Success);
        Engine.RegisterPrefab("Prefabs/Battle/Damage", () => Ui.Label("Damage", null).gameObject);
        Engine.RegisterPrefab("Prefabs/Battle/Effect", () => Ui.Obj("Effect", null, typeof(Image), typeof(EffectClass)));
        // Ids 1 to 20 get a SpriteStudio character and 21 to 27 get a panel character. Copying i
        // into id gives each lambda its own number; a captured i would read 28 in every one of
        // them once the loop ends.
        for (int i = 1; i <= 27; i++) {
            int id = i;
            Engine.RegisterPrefab("SpriteStudio/Controller/" + id, () => id <= 20 ? SSChara(id) : PanelChara(id));
        }
    }

    // What both battles hold: the canvas with its enemy, the characters' layer, the damage and
    // effect pools, and the front canvas for the gauge and the success popup.
    static T BattleBase<T>(string name, out Transform canvas) where T : BaseBattleManager {
        // The root has no parent, so the scene's other objects all hang under this one canvas.
        canvas = Ui.Obj(name, null).transform;
        // The enemy carries its own Image and gets an "anime" image child.
        EnemyClass enemy = Ui.Obj("enemy", canvas, typeof(Image), typeof(EnemyClass)).GetComponent<EnemyClass>();
        Ui.Img("anime", enemy.transform);
        BattleCharaManager bcm = Ui.Add<BattleCharaManager>("BattleCharaManager", canvas);
        // BattleCharaManager's "parent" field gets a separate "charas" object, so characters are
        // kept apart from the enemy and the managers.
        Ui.Set(bcm, "parent", Ui.Obj("charas", canvas).transform);
        Ui.Add<DamageManager>("DamageManager", canvas);
        Ui.Add<EffectManager>("EffectManager", canvas);
        // The manager sits on a child named after its type, e.g. "NormalBattleManager". It is
        // returned so each scene can set its own fields on it.
        T bm = Ui.Add<T>(typeof(T).Name, canvas);
        Ui.Set(bm, "enemyClass", enemy);
        Ui.Set(bm, "frontCanvas", Ui.Obj("frontCanvas", canvas).transform);
        return bm;
    }

    static void NormalBattle() {
        NormalBattleManager bm = BattleBase<NormalBattleManager>("BattleCanvas", out Transform canvas);
        Ui.Set(bm, "back", Ui.Img("back", canvas));
        // player is assigned directly, while the other fields are filled through Ui.Set by field
        // name.
        bm.player = Ui.Btn("player", canvas);
        Ui.Set(bm, "front", Ui.Img("front", canvas));
        // The next-stage message holds its three labels as children.
        BattleNextMessage next = Ui.Add<BattleNextMessage>("next", canvas);
        Ui.Set(next, "rest_count", Ui.Label("rest_count", next.transform));
        Ui.Set(next, "prefacture", Ui.Label("prefacture", next.transform));
        Ui.Set(next, "prefac_num", Ui.Label("prefac_num", next.transform));
        Ui.Set(bm, "battleNextMessage", next);
        Ui.Set(bm, "link", Ui.Btn("link", canvas));
        Ui.Set(bm, "warning", Ui.Img("warning", canvas));
    }

    static void RaidBattle() {
        RaidBattleManager bm = BattleBase<RaidBattleManager>("RaidBattleCanvas", out Transform canvas);
        // The raid has a time label and a summon image instead of the normal battle's back, front,
        // player and link.
        bm.time_text = Ui.Label("time", canvas);
        Ui.Set(bm, "summon", Ui.Img("summon", canvas));
        // Enabled by StartDamage once the fight begins.
        canvas.GetComponentInChildren<EnemyClass>().enabled = false;
    }

    /// <summary>
    /// Phase i takes the i-th threshold, so phase 0 gets 0.2, phase 1 gets 0.5 and phase 2 gets 1.
    /// </summary>
    static GameObject HpGage() {
        GameObject go = Ui.Obj("HpGage", null, typeof(Image), typeof(GageClass));
        GageClass g = go.GetComponent<GageClass>();
        Ui.Set(g, "fill", Ui.Img("fill", go.transform));
        Ui.Set(g, "gagePhase", Ui.Array(3, i => new GagePhase { lessThanValue = new[] { 0.2f, 0.5f, 1f }[i] }));
        Ui.Set(g, "path", "Sprites/Battle/Gage");
        return go;
    }

    static GameObject Success() {
        GameObject go = Ui.Obj("Success", null, typeof(SuccessClass));
        SuccessClass s = go.GetComponent<SuccessClass>();
        // The background is a Button, and bg receives that button's Image.
        Ui.Set(s, "bg", Ui.Btn("SuccessBg", go.transform).GetComponent<Image>());
        Button farm = Ui.Btn("farmGo", go.transform);
        Ui.Set(s, "farmGo", farm);
        Ui.Set(s, "farmGo_text", Ui.Label("farmGo_text", go.transform));
        Ui.Set(s, "earnedMoney_text", Ui.Label("earned", go.transform));
        return go;
    }

    static GameObject SSChara(int id) {
        // The character root holds only BattleSSCharaClass; its drawing parts live on the "ss"
        // child.
        GameObject go = Ui.Obj("chara" + id, null, typeof(BattleSSCharaClass));
        GameObject ss = Ui.Obj("ss", go.transform, typeof(Script_SpriteStudio_PartsRoot), typeof(Renderer), typeof(SortingLayer));
        Ui.Set(ss.GetComponent<SortingLayer>(), "layerName", "Chara");
        // The order in the "Chara" layer is the id itself, e.g. 5 for chara5.
        Ui.Set(ss.GetComponent<SortingLayer>(), "orderInLayer", id);
        return go;
    }

    static GameObject PanelChara(int id) {
        GameObject go = Ui.Obj("chara" + id, null, typeof(Image), typeof(BattlePanelCharaClass));
        // A panel character starts with its image hidden.
        go.GetComponent<Image>().enabled = false;
        return go;
    }
}
