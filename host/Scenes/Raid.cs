// Scenes and prefabs of the raid screens.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    static void RegisterRaid() {
        Engine.RegisterScene("RAID", RaidPage);
        Engine.RegisterPrefab("Prefabs/Raid/Result", DairantoResult);
        Engine.RegisterPrefab("Prefabs/Raid/RaidResult", RaidResult);
    }

    static void RaidPage() {
        Transform canvas = Ui.Obj("RaidCanvas", null).transform;
        // rm.rrm links the two sibling managers on the same canvas.
        RaidManager rm = Ui.Add<RaidManager>("RaidManager", canvas);
        rm.result = Ui.Prefab("Prefabs/Raid/Result");
        RaidReferManager r = Ui.Add<RaidReferManager>("RaidReferManager", canvas);
        rm.rrm = r;
        r.chara = Ui.Img("chara", canvas);
        // chara_tex is filled with every sprite found under that path.
        r.chara_tex = Resources.LoadAll<Sprite>("Sprites/Battle/RaidBoss_tmp");
        r.boss_name = Ui.Label("boss_name", canvas);
        r.desc = Ui.Label("desc", canvas);
        r.level = Ui.Label("level", canvas);
        r.hp = Ui.Label("hp", canvas);
        // This gauge has no phases, unlike the three in the HpGage prefab, and its fill is its own
        // child.
        r.gage = Ui.Add<GageClass>("gage", canvas);
        Ui.Set(r.gage, "fill", Ui.Img("gage_fill", r.gage.transform));
        Ui.Set(r.gage, "gagePhase", new GagePhase[0]);
        Ui.Set(r.gage, "path", "Sprites/Battle/Gage");
        r.stamina = Ui.Array(3, i => Ui.Img("stamina" + i, canvas));
        // Two empty sprite slots.
        r.stamina_tex = new Sprite[2];
        r.rest_time = Ui.Label("rest_time", canvas);
        r.kaihuku = Ui.Btn("kaihuku", canvas);
        r.term = Ui.Label("term", canvas);
        r.point = Ui.Label("point", canvas);
        r.max_taoseru = Ui.Label("max_taoseru", canvas);
        r.fight_conf = Ui.Btn("fight", canvas);
        r.muso_conf = Ui.Btn("musou", canvas);
        r.shop = Ui.Btn("raid_shop", canvas);
        r.gacha = Ui.Btn("gacha", canvas);
        // rank starts with the given initial text until the game writes the real rank.
        r.rank = Ui.Label("rank", canvas, "-位");
        r.hosyu = Ui.Btn("ranking", canvas);
        r.RaidResult = Ui.Prefab("Prefabs/Raid/RaidResult");

        // Black adds a Cover to the popup. Because the popup is set inactive below, that Cover
        // takes no taps until the popup is shown.
        GameObject pop = Ui.Obj("RankingPopup", canvas, typeof(Image));
        // top_close is an array holding one close area.
        r.top_close = new[] { Black(pop.transform, "ranking_close") };
        // Ten labels: i = 0 gives "top1" and i = 9 gives "top10", each starting as "-".
        r.top_user = Ui.Array(10, i => Ui.Label("top" + (i + 1), pop.transform, "-"));
        r.hosyu_pop = pop;
        pop.SetActive(false);

        // The recover popup follows the same pattern. rc.rrm and rm.kaihuku tie it to both
        // managers.
        GameObject kai = Ui.Obj("Recover", canvas, typeof(Image), typeof(RecoverClass));
        RecoverClass rc = kai.GetComponent<RecoverClass>();
        rc.black = Black(kai.transform, "recover_close");
        rc.mes = Ui.Label("mes", kai.transform);
        rc.zen = Ui.Btn("zen", kai.transform);
        rc.kou = Ui.Btn("kou", kai.transform);
        rc.medal = Ui.Label("medal", kai.transform);
        rc.stamina = Ui.Array(3, i => Ui.Img("stamina" + i, kai.transform));
        rc.rest_time = Ui.Label("recover_time", kai.transform);
        rc.rrm = r;
        rm.kaihuku = rc;
        kai.SetActive(false);
    }

    /// <summary>
    /// A closable popup with "konkai" and "kakutoku" labels.
    /// </summary>
    static GameObject DairantoResult() {
        GameObject go = Ui.Obj("Result", null, typeof(Image), typeof(DairantoResultClass));
        DairantoResultClass d = go.GetComponent<DairantoResultClass>();
        d.close = new[] { Black(go.transform, "result_close") };
        d.konkai = Ui.Label("konkai", go.transform);
        d.kakutoku = Ui.Label("kakutoku", go.transform);
        return go;
    }

    static GameObject RaidResult() {
        GameObject go = Ui.Obj("RaidResult", null, typeof(Image), typeof(RaidResultClass));
        RaidResultClass res = go.GetComponent<RaidResultClass>();
        res.close = new[] { Black(go.transform, "raid_result_close") };
        // The raid_result_ prefix keeps these names apart from the page's own "term", "rank" and
        // "point" labels, since Find picks the first active object with a name.
        res.term = Ui.Label("raid_result_term", go.transform);
        res.rank = Ui.Label("raid_result_rank", go.transform);
        res.count = Ui.Label("raid_result_count", go.transform);
        res.point = Ui.Label("raid_result_point", go.transform);
        res.medal = Ui.Label("raid_result_medal", go.transform);
        res.receive = Ui.Btn("receive", go.transform);
        return go;
    }
}
