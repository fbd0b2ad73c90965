// The kept managers (Start), the title, the story and the tutorial.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    static void RegisterStart() {
        Engine.RegisterScene("Start", StartScene);
        Engine.RegisterScene("TITLE", Title);
        Engine.RegisterScene("STORY", Story);
        Engine.RegisterScene("TUTORIAL", Tutorial);
        Engine.RegisterPrefab("Prefabs/Title/Welcome", Welcome);
        Engine.RegisterPrefab("Prefabs/Title/Review", Review);
        Engine.RegisterPrefab("Prefabs/Tutorial/Arrow", () => Ui.Obj("arrow", null, typeof(Image), typeof(ArrowClass)));
    }

    static void StartScene() {
        Transform root = Ui.Obj("Start", null).transform;
        GameManager gm = Ui.Add<GameManager>("GameManager", root);
        gm.money_text = Ui.Label("money", gm.transform);
        Ui.Add<SceneManager>("SceneManager", root);
        Ui.Add<StateFileManager>("StateFileManager", root);
        Ui.Add<CharaStateManager>("CharaStateManager", root);
        Ui.Add<BossStateManager>("BossStateManager", root);
        Ui.Add<ProductStateManager>("ProductStateManager", root);
        Ui.Obj("PaymentManager", root, typeof(PaymentManager), typeof(StoreKitEventListener));
        TabManager tab = Ui.Add<TabManager>("TabManager", root);
        string[] tabs = { "tab_farm", "tab_battle", "tab_reinforce", "tab_raid", "tab_shop", "tab_other", "tab_title" };
        tab.btn = Ui.Array(7, i => Ui.Btn(tabs[i], tab.transform));
        tab.off_tex = new Sprite[7];
        tab.on_tex = new Sprite[7];
        tab.attack_per_second = Ui.Obj("attack_per_second", tab.transform);
        gm.attack_text = Ui.Label("attack", tab.attack_per_second.transform);
        FadeManager fade = Ui.Add<FadeManager>("FadeManager", root);
        fade.image = Ui.Img("Fade", fade.transform);
        fade.image.color = new Color(0f, 0f, 0f, 0f);
    }

    static void Title() {
        Transform canvas = Ui.Obj("TitleCanvas", null).transform;
        TitleManager tm = Ui.Obj("TitleManager", canvas, typeof(Image), typeof(Button), typeof(TitleManager)).GetComponent<TitleManager>();
        tm.welcome = Ui.Prefab("Prefabs/Title/Welcome");
        tm.review = Ui.Prefab("Prefabs/Title/Review");
        Ui.Btn("ResetButton", canvas, tm.ResetVersion);
        Ui.Label("ResetText", canvas, "データ初期化");
        Ui.Btn("MoneyButton", canvas, tm.UpMoney);
        Ui.Label("MoneyText", canvas, "お金2倍");
        Ui.Btn("StoneButton", canvas, tm.UpStone);
        Ui.Label("StoneText", canvas, "ダイヤ2倍");
        Ui.Btn("PointButton", canvas, tm.UpPoint);
        Ui.Label("PointText", canvas, "SP2倍");
    }

    static GameObject Welcome() {
        GameObject go = Ui.Obj("Welcome", null, typeof(Image), typeof(WelcomPopClass));
        WelcomPopClass w = go.GetComponent<WelcomPopClass>();
        w.close = new List<Button> { Black(go.transform, "close") };
        Ui.Label("welcome", go.transform).gameObject.AddComponent<MessageClass>().index = 13;
        w.num = Ui.Label("num", go.transform);
        w.num.gameObject.AddComponent<Shadow>();
        w.num.gameObject.AddComponent<ShadowAlphaAdapter>();
        w.ContinueTime_num = Ui.Label("ContinueTime_num", go.transform);
        w.Extension = Ui.Btn("Extension", go.transform);
        return go;
    }

    static GameObject Review() {
        GameObject go = Ui.Obj("Review", null, typeof(Image), typeof(ReviewPopClass), typeof(Cover));
        ReviewPopClass r = go.GetComponent<ReviewPopClass>();
        Ui.Set(r, "kyoryoku", Ui.Btn("kyoryoku", go.transform));
        Ui.Set(r, "kondo", Ui.Btn("kondo", go.transform));
        Ui.Set(r, "never", Ui.Btn("never", go.transform));
        return go;
    }

    static void Story() {
        GameObject go = Ui.Obj("Story", null, typeof(Image), typeof(Button), typeof(StoryManager));
        StoryManager sm = go.GetComponent<StoryManager>();
        Ui.Set(sm, "story", Ui.Obj("story", go.transform).GetComponent<RectTransform>());
        Ui.Set(sm, "image", Ui.Img("image", go.transform));
        Ui.Set(sm, "start", Ui.Btn("start", go.transform));
        Ui.Btn("SkipTutorial", go.transform, sm.SkipTutorial);
    }

    static void Tutorial() {
        GameObject go = Ui.Obj("Tutorial", null, typeof(TutorialManager));
        TutorialManager tm = go.GetComponent<TutorialManager>();
        Ui.Obj("TouchBlock", go.transform, typeof(GraphicCast));
        // Each mask lies over the controls that it darkens (the steps' open lists tell which); the page over all.
        string[] under = { "tab_reinforce", "tab_farm", "tab_battle", "tab_raid", "tab_shop", "tab_other", "tab_title",
            "japan_map", "japan_map", "japan_map", "japan_map", "SISETSU LevelBuy" };
        Ui.Set(tm, "black", Ui.Array(12, i => {
            GameObject mask = Ui.Obj("black" + i, go.transform, typeof(Image), typeof(Cover));
            mask.GetComponent<Cover>().over = under[i].Split(' ');
            return mask.GetComponent<Image>();
        }));
        GameObject navi = Ui.Obj("navi", go.transform, typeof(Image), typeof(Button), typeof(Cover));
        navi.GetComponent<Cover>().over = new string[0];
        Ui.Set(tm, "navi", navi.GetComponent<Image>());
        Ui.Set(tm, "arrow", Ui.Prefab("Prefabs/Tutorial/Arrow"));
    }
}
