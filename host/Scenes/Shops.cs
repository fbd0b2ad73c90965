// Scenes and prefabs of the shops screens: farm, battle, raid and payment, their tab and the confirm popup.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// Each scene and each board prefab is tied to its own builder.
    /// </summary>
    static void RegisterShops() {
        Engine.RegisterScene("S_FARM", ShopFarm);
        Engine.RegisterScene("S_BATTLE", ShopBattle);
        Engine.RegisterScene("S_RAID", ShopRaid);
        Engine.RegisterScene("S_PAYMENT", ShopPayment);
        Engine.RegisterPrefab("Prefabs/Shop/ShopTab", ShopTab);
        Engine.RegisterPrefab("Prefabs/Payment/confirm", Confirm);
        Engine.RegisterPrefab("Prefabs/Shop/ShopFarmBoard", ShopFarmBoard);
        Engine.RegisterPrefab("Prefabs/Shop/ShopBattleBoard", ShopBattleBoard);
        // Each kind gives a matching path and object name: "Bomb2" gives
        // "Prefabs/Shop/ShopRaidBoardBomb2", which builds "ShopRaidBoardBomb2".
        foreach (string kind in new[] { "Kill", "Dai", "Bomb1", "Bomb2", "Bomb3" }) {
            Engine.RegisterPrefab("Prefabs/Shop/ShopRaidBoard" + kind, () => ShopRaidBoardObj("ShopRaidBoard" + kind));
        }
        Engine.RegisterPrefab("Prefabs/Payment/PaymentBoard", PaymentBoardObj);
    }

    // The manager on the shop's canvas; its Awake adds the shop tab there.
    static T Shop<T>(Transform canvas) where T : BaseShopManager {
        // The manager is added to the canvas object itself, not to a named child.
        T m = canvas.gameObject.AddComponent<T>();
        Ui.Set(m, "canvas", canvas);
        return m;
    }

    static void ShopFarm() {
        Transform canvas = Ui.Obj("ShopFarm", null).transform;
        // The level board first, so its Start (which clears isFil) runs before the manager's.
        ShopFarmLevelBoardClass lb = Ui.Add<ShopFarmLevelBoardClass>("LevelBoard", canvas);
        // The level board's parts are its children, in this order: boss, value, LevelBuy, black.
        lb.boss = Ui.Label("boss", lb.transform);
        lb.value = Ui.Label("value", lb.transform);
        lb.buy = Ui.Btn("LevelBuy", lb.transform);
        // black is added last, so once active its Cover blocks the earlier siblings. LevelBuy, at
        // index 2, sits below black at index 3.
        lb.black = Ui.Obj("black", lb.transform, typeof(Image), typeof(Cover));
        lb.black.SetActive(false);
        ShopFarmManager sf = Shop<ShopFarmManager>(canvas);
        // The board and the manager are linked both ways.
        lb.sf = sf;
        sf.level_board = lb;
        sf.board = Ui.Prefab("Prefabs/Shop/ShopFarmBoard");
        sf.content = Ui.Obj("content", canvas).transform;
        // Two empty frame sprite slots.
        sf.frame_tex = new Sprite[2];
    }

    static GameObject ShopFarmBoard() {
        GameObject go = Ui.Obj("ShopFarmBoard", null, typeof(Image), typeof(ShopFarmBoardClass));
        ShopFarmBoardClass b = go.GetComponent<ShopFarmBoardClass>();
        // frame is the board root's own Image.
        b.frame = go.GetComponent<Image>();
        b.icon = Ui.Img("icon", go.transform);
        b.names = Ui.Label("names", go.transform);
        b.interval = Ui.Label("interval", go.transform);
        b.reward = Ui.Label("reward", go.transform);
        b.value = Ui.Label("value", go.transform);
        b.buy = Ui.Btn("buy", go.transform);
        // This black also comes last and starts inactive; while shown it covers the buy button
        // above it.
        b.black = Ui.Obj("black", go.transform, typeof(Image), typeof(Cover));
        b.black.SetActive(false);
        return go;
    }

    static void ShopBattle() {
        Transform canvas = Ui.Obj("ShopBattle", null).transform;
        ShopBattleManager sb = Shop<ShopBattleManager>(canvas);
        sb.board = Ui.Prefab("Prefabs/Shop/ShopBattleBoard");
        sb.content = Ui.Obj("content", canvas).transform;
        // Two empty icon slots.
        sb.icon_tex = new Sprite[2];
    }

    static GameObject ShopBattleBoard() {
        // Unlike the other boards, this root has no Image, and mikounyuu is its last child.
        GameObject go = Ui.Obj("ShopBattleBoard", null, typeof(ShopBattleBoardClass));
        ShopBattleBoardClass b = go.GetComponent<ShopBattleBoardClass>();
        b.icon = Ui.Img("icon", go.transform);
        b.names = Ui.Label("names", go.transform);
        b.limit = Ui.Label("limit", go.transform);
        b.dest = Ui.Label("dest", go.transform);
        b.present = Ui.Label("present", go.transform);
        b.value = Ui.Label("value", go.transform);
        b.buy = Ui.Btn("buy", go.transform);
        b.mikounyuu = Ui.Img("mikounyuu", go.transform);
        return go;
    }

    static void ShopRaid() {
        Transform canvas = Ui.Obj("ShopRaid", null).transform;
        ShopRaidManager sr = Shop<ShopRaidManager>(canvas);
        sr.content = Ui.Obj("content", canvas).transform;
        // Nine empty background slots.
        sr.bg_tex = new Sprite[9];
    }

    static GameObject ShopRaidBoardObj(string name) {
        GameObject go = Ui.Obj(name, null, typeof(Image), typeof(ShopRaidBoard));
        ShopRaidBoard b = go.GetComponent<ShopRaidBoard>();
        // bg is the root's own Image, so every raid board kind has the same parts.
        b.bg = go.GetComponent<Image>();
        b.par = Ui.Label("par", go.transform);
        b.up = Ui.Label("up", go.transform);
        b.money = Ui.Label("money", go.transform);
        b.buy = Ui.Btn("buy", go.transform);
        return go;
    }

    static void ShopPayment() {
        Transform canvas = Ui.Obj("ShopPayment", null).transform;
        ShopKakinManager k = Shop<ShopKakinManager>(canvas);
        // "parent" is an empty holder object under the canvas.
        k.parent = Ui.Obj("parent", canvas).transform;
        // Six empty icon slots.
        k.icon_tex = new Sprite[6];
    }

    static GameObject PaymentBoardObj() {
        GameObject go = Ui.Obj("PaymentBoard", null, typeof(Image), typeof(PaymentBoard));
        PaymentBoard b = go.GetComponent<PaymentBoard>();
        b.icon = Ui.Img("icon", go.transform);
        b.names = Ui.Label("names", go.transform);
        b.desc = Ui.Label("desc", go.transform);
        b.price = Ui.Label("price", go.transform);
        b.kounyuu = Ui.Btn("kounyuu", go.transform);
        return go;
    }

    // The tabs in SHOP_STATE order; the payment tab is the kakin button.
    static GameObject ShopTab() {
        // The tab buttons are children of the tab root.
        GameObject go = Ui.Obj("ShopTab", null, typeof(ShopTabManager));
        ShopTabManager t = go.GetComponent<ShopTabManager>();
        string[] names = { "shop_farm", "shop_battle", "shop_raid", "shop_payment" };
        // Button i takes names[i], so btn[3] is "shop_payment".
        Button[] btn = Ui.Array(4, i => Ui.Btn(names[i], go.transform));
        Ui.Set(t, "btn", btn);
        // The kakin field holds the same Button as btn[3].
        Ui.Set(t, "kakin", btn[3]);
        // The tab also carries a "stone" label.
        Ui.Set(t, "stone", Ui.Label("stone", go.transform));
        return go;
    }

    // Its buttons wait, disabled, until the fade-in ends.
    static GameObject Confirm() {
        // Black puts a Cover on the popup root with no over list, so the whole screen outside the
        // popup loses its taps.
        GameObject go = Ui.Obj("confirm", null, typeof(ConfirmClass));
        ConfirmClass c = go.GetComponent<ConfirmClass>();
        c.close = new[] { Black(go.transform, "close") };
        // The message's MessageClass gets index 4.
        Ui.Obj("mes", go.transform, typeof(Text), typeof(MessageClass)).GetComponent<MessageClass>().index = 4;
        c.jump = Ui.Btn("jump", go.transform);
        // GameHost.Click refuses a disabled button, so "click close" and "click jump" answer "no
        // tap" until the game enables them.
        c.close[0].enabled = c.jump.enabled = false;
        return go;
    }
}
