// Every scene the game loads, and the first one: the splash.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    public static void Register() {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("BLANK", () => { });
        RegisterStart();
        RegisterFarm();
        RegisterBattle();
        RegisterReinforce();
        RegisterRaid();
        RegisterGacha();
        RegisterShops();
        RegisterRecords();
    }

    static void Splash() {
        GameObject splash = Ui.Obj("Splash", null, typeof(SplashManager));
        Ui.Img("Fade", splash.transform);
    }

    // A popup's close area, sized to cover the screen: the popup lies over what came before it.
    static Button Black(Transform parent, string name = "black") {
        parent.gameObject.AddComponent<Cover>();
        Button b = Ui.Btn(name, parent);
        b.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        return b;
    }
}
