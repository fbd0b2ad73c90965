// The training screen (REINFORCE): its manager, the bulk and buy popups, and the board prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// One scene and the board prefab are registered here.
    /// </summary>
    static void RegisterReinforce() {
        Engine.RegisterScene("REINFORCE", Reinforce);
        Engine.RegisterPrefab("Prefabs/Reinforce/board", ReinforceBoard);
    }

    static void Reinforce() {
        Transform canvas = Ui.Obj("ReinforceCanvas", null).transform;
        ReinforceManager rm = Ui.Add<ReinforceManager>("ReinforceManager", canvas);
        // The board list's content sits inside a Scroll object that carries LongPressScroll.
        Transform scroll = Ui.Obj("Scroll", canvas, typeof(LongPressScroll)).transform;
        rm.content = Ui.Obj("content", scroll).transform;
        rm.time = Ui.Label("time", canvas);
        rm.link = Ui.Btn("link", canvas);
        // The editor's nine sprites; named so a test can tell them apart.
        rm.ikkatsu_tex = new Sprite { name = "ikkatsu" };
        rm.limitter_tex = new Sprite { name = "limitter" };
        rm.buy_tex = new Sprite { name = "buy" };
        rm.reinforce_tex = new Sprite { name = "reinforce" };
        rm.pop_ikkatsu_tex = new Sprite { name = "pop_ikkatsu" };
        rm.pop_limitter_tex = new Sprite { name = "pop_limitter" };
        rm.pop_ikkatsu_btn_tex = new Sprite { name = "pop_ikkatsu_btn" };
        rm.pop_limitter_bt_tex = new Sprite { name = "pop_limitter_btn" };
        rm.mi_buy = new Sprite { name = "mi_buy" };

        // Black adds a Cover to this popup. The popup is set inactive at the end, so it blocks
        // nothing until shown.
        GameObject ik = Ui.Obj("Ikkatsu", canvas, typeof(ReinforceIkkatsuClass));
        ReinforceIkkatsuClass rf = ik.GetComponent<ReinforceIkkatsuClass>();
        rf.rm = rm;
        // With the default name, both popups' close areas are called "black". With only one popup
        // active, "click black" reaches that popup's close area.
        rf.black = Black(ik.transform);
        rf.ikkatsu_img = Ui.Img("ikkatsu_img", ik.transform);
        rf.chara = Ui.Img("chara", ik.transform);
        // The number label sits inside the "number_panel" image.
        rf.number = Ui.Label("number", Ui.Img("number_panel", ik.transform).transform);
        // mes keeps the label's GameObject, with its given initial text.
        rf.mes = Ui.Label("mes", ik.transform, "お金が尽きるまで一括で強化します").gameObject;
        rf.lev = Ui.Label("lev", ik.transform);
        rf.lim = Ui.Label("lim", ik.transform);
        rf.Ikkatsu = Ui.Btn("IkkatsuRun", ik.transform);
        // ikkatsu_btn_img is the run button's own Image.
        rf.ikkatsu_btn_img = rf.Ikkatsu.GetComponent<Image>();
        // The stop button shows only while the loop runs.
        rf.trans = Ui.Btn("trans", ik.transform);
        rf.trans.gameObject.SetActive(false);
        ik.SetActive(false);

        // The buy popup follows the same pattern: a close area, its parts, and an inactive start.
        GameObject ko = Ui.Obj("kounyuu", canvas, typeof(BuyClass));
        BuyClass buy = ko.GetComponent<BuyClass>();
        buy.rm = rm;
        buy.black = Black(ko.transform);
        buy.chara = Ui.Img("chara", ko.transform);
        buy.names = Ui.Label("names", ko.transform);
        buy.mess = Ui.Label("mess", ko.transform);
        buy.power_up = Ui.Label("power_up", ko.transform);
        buy.price = Ui.Label("price", ko.transform);
        buy.buy_btn = Ui.Btn("kounyuu_btn", ko.transform);
        ko.SetActive(false);

        // Each popup already holds rm, and rm now holds both popup roots.
        rm.Ikkatsu = ik;
        rm.kounyuu = ko;
    }

    static GameObject ReinforceBoard() {
        GameObject go = Ui.Obj("board", null, typeof(Image), typeof(ReinforceBoardClass));
        ReinforceBoardClass b = go.GetComponent<ReinforceBoardClass>();
        Transform t = go.transform;
        b.chara = Ui.Img("chara", t);
        b.names = Ui.Label("names", t);
        b.limit = Ui.Label("limit", t);
        b.level = Ui.Label("level", t);
        b.power = Ui.Label("power", t);
        b.power_up = Ui.Label("power_up", t);
        b.price = Ui.Label("price", t);
        b.ikkatsu_btn = Ui.Btn("ikkatsu_btn", t);
        // ikkatsu and buy are the Images of their own buttons.
        b.ikkatsu = b.ikkatsu_btn.GetComponent<Image>();
        b.buy_btn = Ui.Btn("buy_btn", t);
        b.buy = b.buy_btn.GetComponent<Image>();
        // A long press on the buy button calls SetBuyIsPress. The ordinary tap still goes through
        // the Button's onClick.
        b.buy_btn.gameObject.AddComponent<LongPressButton>().onLongPress.AddListener(b.SetBuyIsPress);
        // The dim cover shown while money falls short of the price; it lies over the board's buttons.
        b.enable = Ui.Obj("enable", t, typeof(Image), typeof(Cover));
        // The cover is half-transparent black.
        b.enable.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        return go;
    }
}
