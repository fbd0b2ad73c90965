// The four shops through their scenes, the billing results, and the shops' refusals.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopsTests {
    static PlayerState P { get { return GameManager.Instance.p_state; } }

    static void OpenShop(Play play, SceneManager.SHOP_STATE shop) {
        // The shop kind is set before opening SHOP, so the scene opens on that shop.
        SceneManager.Instance.s_state = shop;
        play.Open(SceneManager.STATE.SHOP);
    }

    static void TabTo(Play play, string tab) {
        play.Tap(tab);
        play.Wait(1.5f);
    }

    /// <summary>
    /// Searches the whole scene, so the result order is whatever FindObjectsOfType returns. Tests
    /// index into it only where they have asserted that order.
    /// </summary>
    static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

    [Fact]
    public void FarmShopSellsProductsAsGiftBoxesAndRaisesTheFarmLevel() {
        using (var play = new Play()) {
            GameManager.Instance.SetMoney(new BigInt(5000));
            P.Stone = 10;
            // With boss id 2 and farm level 0, six products are listed. Board 3 (お茶) costs 30
            // diamonds and is bought through buy 4. With only 10 stones it is refused with
            // "ダイヤが足りません", and its status stays 0.
            BossStateManager.Instance.boss_state.id = 2;
            OpenShop(play, SceneManager.SHOP_STATE.S_FARM);
            Assert.Equal(new[] { "米", "キャベツ", "レタス", "お茶", "いちご", "納豆" }, All<ShopFarmBoardClass>().Select(b => b.names.text));
            Assert.Equal("30ダイヤ", All<ShopFarmBoardClass>()[3].value.text);
            play.Tap("buy", 4);
            Assert.Equal(0, ProductStateManager.Instance.product[4].status);
            play.Wait(0.5f);
            Assert.Equal("ダイヤが足りません", play.Text<Text>("mes").text);
            // The jump button opens the payment shop. The test then returns to the farm tab with
            // 100 stones, and the same purchase costs 30, leaving 70.
            TabTo(play, "jump");
            Assert.NotNull(Play.Get<ShopKakinManager>());
            P.Stone = 100;
            TabTo(play, "shop_farm");
            play.Tap("buy", 4);
            Assert.Equal(70, P.Stone);
            int before = GameManager.Instance.GetMoney().Get(0);
            // Product 1 is bought with money, costing 100 (99 to 100 net of income).
            play.Tap("buy", 1);
            Assert.InRange(GameManager.Instance.GetMoney().Get(0), before - 100, before - 99);
            // Status 1 is a gift box on the farm map.
            Assert.Equal(1, ProductStateManager.Instance.product[1].status);
            Assert.Equal(1, ProductStateManager.Instance.product[4].status);
            Assert.Equal("0", play.Text<Text>("boss").text);
            before = GameManager.Instance.GetMoney().Get(0);
            // The level purchase costs 1,000 and raises FarmLevel to 1. The list grows from six to
            // nine products and the boss text changes from 0 to 2, while the level board is
            // blacked out.
            play.Tap("LevelBuy");
            Assert.InRange(GameManager.Instance.GetMoney().Get(0), before - 1000, before - 999);
            Assert.Equal(1, P.FarmLevel);
            Assert.Equal(9, All<ShopFarmBoardClass>().Length);
            Assert.Equal("2", play.Text<Text>("boss").text);
            Assert.True(Play.Get<ShopFarmLevelBoardClass>().black.activeSelf);
        }
    }

    [Fact]
    public void BattleShopUpgradesUpToTheLastLevelAndAttackFollows() {
        using (var play = new Play()) {
            // The stone total is the exact cost of the purchases below, so reaching 0 checks every
            // price. Three buys on item 9 bring tap_x to 5, and five buys on item 8 bring
            // continue_minutes to 720.
            P.Stone = 350 + 1150 + 750;
            OpenShop(play, SceneManager.SHOP_STATE.S_BATTLE);
            BigInt attack = new BigInt(P.attack);
            Assert.Equal(P.Stone.ToString(), play.Text<Text>("stone").text);
            for (int i = 0; i < 3; i++) play.Tap("buy", 9);
            Assert.Equal(5, P.tap_x);
            for (int i = 0; i < 5; i++) play.Tap("buy", 8);
            Assert.Equal(720, P.continue_minutes);
            // The first item doubles attack, and the shown attack text follows at once. Four more
            // buys of that item bring ex_chara[0] to limit 5.
            play.Tap("buy");
            attack.Mul(2);
            Assert.True(P.attack.IsEqual(attack));
            Assert.Equal(P.attack.GetStr(), GameManager.Instance.attack_text.text);
            for (int i = 0; i < 4; i++) play.Tap("buy");
            Assert.Equal(5, CharaStateManager.Instance.ex_chara[0].limit);
            Assert.Equal(0, P.Stone);
            // Items at their last level lose their buy button, so only six buy objects remain and
            // the value text reads " - ".
            Assert.NotNull(play.Find("buy", 6));
            Assert.Null(play.Find("buy", 7));
            Assert.Equal(" - ", play.Text<Text>("value").text);
            Assert.Equal("0", play.Text<Text>("stone").text);
            TabTo(play, "shop_raid");
            Assert.NotNull(Play.Get<ShopRaidManager>());
        }
    }

    [Fact]
    public void RaidShopSellsThreeLevelsOfEachItem() {
        using (var play = new Play()) {
            // The first buy costs 50 (3,100 to 3,050). The loops then take items 1 to 9 up to
            // index 3, item 1 needing one fewer tap because it was already bought once. That
            // spends the rest exactly.
            P.Stone = 700 + 600 + 6 * 300;
            OpenShop(play, SceneManager.SHOP_STATE.S_RAID);
            play.Tap("buy");
            Assert.Equal(3050, P.Stone);
            for (int n = 1; n <= 9; n++) for (int i = n == 1 ? 1 : 0; i < 3; i++) play.Tap("buy", n);
            Assert.All(BossStateManager.Instance.raid_item.index, i => Assert.Equal(3, i));
            Assert.Equal(0, P.Stone);
            ShopRaidBoard dai = play.Find("ShopRaidBoardDai").GetComponent<ShopRaidBoard>();
            Assert.Equal("現在: 400体", dai.up.text);
            Assert.Equal("-", dai.money.text);
            // A buy tap on an item already at its last level opens no confirmation dialog.
            play.Tap("buy", 3);
            Assert.Empty(All<ConfirmClass>());
        }
    }

    [Fact]
    public void PaymentGoesUnpaidAndCanBeTriedAgainWhileOnlyTestsPay() {
        int failed = 0;
        // Counts failed purchases. The handler is removed before the assertions so it does not
        // stay attached to the static event beyond this test.
        Action<string> count = _ => failed++;
        using (var play = new Play()) {
            OpenShop(play, SceneManager.SHOP_STATE.S_PAYMENT);
            Assert.Equal(6, All<PaymentBoard>().Length);
            Assert.Equal("10000ダイヤ", play.Find("names", 6).GetComponent<Text>().text);
            GoogleIAB.purchaseFailedEvent += count;
            play.Tap("kounyuu", 1);
            play.Tap("kounyuu", 1);
            GoogleIAB.purchaseFailedEvent -= count;
            Assert.Equal(2, failed);
            Assert.Equal(100, P.Stone);
            // Success events are raised directly. "medal_300" adds 300, an unknown id adds
            // nothing, and "medal_10000" adds 10,000. The test then expects exactly one evolved
            // character.
            GoogleIAB.purchaseSucceededEvent("medal_300");
            GoogleIAB.purchaseSucceededEvent("unknown");
            Assert.Equal(400, P.Stone);
            GoogleIAB.purchaseSucceededEvent("medal_10000");
            Assert.Equal(10400, P.Stone);
            Assert.Single(CharaStateManager.Instance.chara, c => c.isEvl);
        }
    }

    [Fact]
    public void ShopsRefuseWhenShort() {
        using (var play = new Play()) {
            // With 0 stones and 50 money, product 2 (board index 1) is blacked out and its buy is
            // refused. The farm level board is blacked out as well.
            P.Stone = 0;
            BossStateManager.Instance.boss_state.id = 2;
            OpenShop(play, SceneManager.SHOP_STATE.S_FARM);
            GameManager.Instance.SetMoney(new BigInt(50));
            play.Tap("buy", 2);
            Assert.Equal(0, ProductStateManager.Instance.product[2].status);
            Assert.True(All<ShopFarmBoardClass>()[1].black.activeSelf);
            Assert.Equal("0", play.Text<Text>("boss").text);
            Assert.True(Play.Get<ShopFarmLevelBoardClass>().black.activeSelf);
            TabTo(play, "shop_battle");
            // A refused battle-shop buy leaves the confirmation dialog gone once close is tapped.
            // A refused buy on item 8 keeps 30 minutes and leaves one dialog open, and while it is
            // open the shop_raid tab refuses clicks.
            play.Tap("buy");
            Assert.Equal(0, CharaStateManager.Instance.ex_chara[0].limit);
            play.Wait(0.5f);
            play.Tap("close");
            play.Wait(0.5f);
            Assert.Empty(All<ConfirmClass>());
            play.Tap("buy", 8);
            Assert.Equal(30, P.continue_minutes);
            Assert.Single(All<ConfirmClass>());
            Assert.False(play.Host.Click("shop_raid"));
            play.Wait(0.5f);
            play.Tap("close");
            play.Wait(0.5f);
            TabTo(play, "shop_raid");
            // The raid shop refuses its first item the same way, leaving index 0 and a single
            // confirmation.
            play.Tap("buy");
            Assert.Equal(0, BossStateManager.Instance.raid_item.index[0]);
            Assert.Single(All<ConfirmClass>());
        }
    }
}
