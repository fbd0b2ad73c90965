// The farm (FARM): the map, its plots, gift boxes, coins and combo, and their prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    static void RegisterFarm() {
        Engine.RegisterScene("FARM", Farm);
        Engine.RegisterPrefab("Prefabs/Farm/MapItem", MapItem);
        Engine.RegisterPrefab("Prefabs/Farm/Present", Present);
        Engine.RegisterPrefab("Prefabs/Farm/Star", () => Ui.Obj("Star", null, typeof(Image)));
        Engine.RegisterPrefab("Prefabs/Farm/Coin", () => Ui.Obj("Coin", null, typeof(Image), typeof(CoinClass)));
        Engine.RegisterPrefab("Prefabs/Farm/RestTime", RestTime);
    }

    static void Farm() {
        // The map sits under the canvas and carries PinchScalingManager alongside its Image.
        Transform canvas = Ui.Obj("FarmCanvas", null).transform;
        Transform map = Ui.Obj("japan_map", canvas, typeof(Image), typeof(PinchScalingManager)).transform;
        // The coins fly in the map's space: CoinManager's great-grandparent is the map.
        Transform coins = Ui.Obj("CoinLayer", Ui.Obj("Effects", map).transform).transform;
        // FarmManager sits on its own child of the canvas.
        FarmManager fm = Ui.Add<FarmManager>("FarmManager", canvas);
        // noTouch is handed over as a GameObject, not as an Image.
        Ui.Set(fm, "noTouch", Ui.Img("noTouch", canvas).gameObject);
        fm.japan_map = map;
        // pm and japan_map both receive the same map transform.
        fm.pm = map;
        fm.cm = Ui.Add<CoinManager>("CoinManager", coins);
        // These fields get the registered prefabs below, fetched by their paths.
        fm.coin = Ui.Prefab("Prefabs/Farm/Coin");
        fm.rest_time = Ui.Prefab("Prefabs/Farm/RestTime");
        fm.present = Ui.Prefab("Prefabs/Farm/Present");
        // Each combo label sits inside its own panel image.
        fm.combo_count = Ui.Label("combo_count", Ui.Img("ComboCountPanel", canvas).transform);
        fm.combo_money = Ui.Label("combo_money", Ui.Img("ComboMoneyPanel", canvas).transform);
        fm.link = Ui.Btn("SISETSU", canvas);
    }

    // A plot: tapped as a whole; child 0 is the thumb shown while it is ripe.
    static GameObject MapItem() {
        // The plot's Image, Button and MapItemClass are all on the root. Because the thumb also
        // gets its own Button, a tap on "thumb" reaches the thumb's button before the plot's,
        // since the handler search starts at the tapped object.
        GameObject go = Ui.Obj("MapItem", null, typeof(Image), typeof(Button), typeof(MapItemClass));
        Ui.Btn("thumb", go.transform);
        return go;
    }

    static GameObject Present() {
        GameObject go = Ui.Obj("Present", null, typeof(Image), typeof(Button), typeof(PresentClass));
        PresentClass p = go.GetComponent<PresentClass>();
        p.rect = go.GetComponent<RectTransform>();
        p.img = go.GetComponent<Image>();
        p.star = Ui.Prefab("Prefabs/Farm/Star");
        // A tap on the gift box runs PresentClass.Open.
        go.GetComponent<Button>().onClick.AddListener(p.Open);
        return go;
    }

    static GameObject RestTime() {
        GameObject go = Ui.Obj("RestTime", null, typeof(RestTimeClass));
        // Only the icon is stored; the "time" label is left unassigned here.
        go.GetComponent<RestTimeClass>().img = Ui.Img("icon", go.transform);
        Ui.Label("time", go.transform);
        return go;
    }
}
