// The farm: harvests with coins and combo, gift boxes, time left, ripening, and what sells together.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests {
    static ProductState[] Products { get { return ProductStateManager.Instance.product; } }

    // The hierarchy index (for a tap) of the plot of that product.
    static int Plot(Play play, int id, out MapItemClass plot) {
        // This loop has no upper bound and ends only when a plot with that id turns up.
        for (int n = 1; ; n++) {
            plot = play.Find("MapItem", n).GetComponent<MapItemClass>();
            if (plot.id == id) return n;
        }
    }

    /// <summary>
    /// Counts the coin objects still alive in the scene.
    /// </summary>
    static int Coins() { return UnityEngine.Object.FindObjectsOfType<CoinClass>().Length; }

    [Fact]
    public void RipePlotSellsIntoMoneyAndAComboKeptAcrossScreens() {
        using (var play = new Play()) {
            GameManager gm = GameManager.Instance;
            gm.p_state.attack = new BigInt(300);
            // Status 2 puts the plot in Harvest, as the next check shows.
            Products[5].status = 2;
            play.Open(SceneManager.STATE.FARM);
            int n = Plot(play, 5, out MapItemClass plot);
            Assert.Equal(MapItemClass.State.Harvest, plot.state);
            BigInt money = new BigInt(gm.GetMoney());
            play.Tap("MapItem", n);
            // reward 7 gives 8 coins, each worth 300 x 7 / 8
            Assert.Equal(8, Coins());
            Assert.Equal(MapItemClass.State.Waiting, plot.state);
            play.Wait(3f);
            Assert.Equal(0, Coins());
            FarmManager fm = Play.Get<FarmManager>();
            Assert.Equal(8, fm.ComboCount);
            // 300 × 7 / 8 = 262.5 per coin, kept as 262, and 8 × 262 = 2096.
            Assert.True(fm.ComboMoney.IsEqual(new BigInt(8 * 262)));
            // and 10 a frame of idle income over the 91 frames
            money.Add(new BigInt(8 * 262 + 91 * 10));
            // Money matches exactly, so nothing beyond the combo and the idle income came in.
            Assert.True(gm.GetMoney().IsEqual(money));
            Assert.Equal("8", play.Text<Text>("combo_count").text);
            Assert.Equal("2,096", Play.Strip(play.Text<Text>("combo_money").text));
            play.Tap("SISETSU");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.SHOP, SceneManager.Instance.state);
            Assert.Equal(SceneManager.SHOP_STATE.S_FARM, SceneManager.Instance.s_state);
            // Leaving the farm keeps the combo count and money in the player state.
            Assert.Equal(8, gm.p_state.ComboCount);
            Assert.True(gm.p_state.ComboMoney.IsEqual(new BigInt(8 * 262)));
            play.Tap("tab_farm");
            play.Wait(0.5f);
            Assert.Equal("8", play.Text<Text>("combo_count").text);
            play.Wait(5f);
            // Five seconds later the combo display is gone and the count is back at 0.
            Assert.Null(play.Find("combo_count"));
            Assert.Equal(0, Play.Get<FarmManager>().ComboCount);
        }
    }

    [Fact]
    public void GiftBoxOpensIntoARipePlotThatShakes() {
        using (var play = new Play()) {
            // Status 1 shows a gift box instead of a ripe plot.
            Products[5].status = 1;
            play.Open(SceneManager.STATE.FARM);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<MapItemClass>());
            play.Tap("Present");
            play.Wait(0.1f);
            Assert.NotNull(play.Find("Present").GetComponent<IgnoreTouch>());
            // Once opening starts, the box refuses a second click.
            Assert.False(play.Host.Click("Present"));
            play.Wait(3.5f);
            Assert.Null(play.Find("Present"));
            Assert.Equal(2, Products[5].status);
            Plot(play, 5, out MapItemClass plot);
            Assert.Equal(MapItemClass.State.Harvest, plot.state);
            Assert.True(plot.thumb.gameObject.activeSelf);
            float y = plot.rectTransform.anchoredPosition.y;
            bool moved = false;
            // Checks up to 180 frames for any change in y.
            for (int i = 0; i < 180 && !moved; i++) {
                play.Wait(GameHost.FrameStep);
                moved = plot.rectTransform.anchoredPosition.y != y;
            }
            Assert.True(moved, "a ripe plot shakes");
        }
    }

    [Fact]
    public void OnlyRipePlotsOfTheTappedFarmImageSellAndUnripeOnesNever() {
        using (var play = new Play()) {
            foreach (int i in new[] { 1, 2, 5, 13 }) Products[i].status = 2;
            // Setting pre_time to now makes plot 13 unripe, although its status is 2.
            Products[13].pre_time = DateTime.Now;
            play.Open(SceneManager.STATE.FARM);
            DateTime[] was = Products.Select(p => p.pre_time).ToArray();
            // A plot counts as sold when its pre_time differs from the snapshot taken on opening.
            Func<int[]> sold = () => Enumerable.Range(0, was.Length).Where(i => Products[i].pre_time != was[i]).ToArray();
            // 0, 1 and 13 are rice (farm), 2 cabbage (farm), 5 strawberries (not farm)
            play.Tap("MapItem", Plot(play, 0, out _));
            // Tapping rice plot 0 also sells rice plot 1, but not cabbage plot 2.
            Assert.Equal(new[] { 0, 1 }, sold());
            Assert.Equal(2, Coins());
            play.Tap("MapItem", Plot(play, 5, out _));
            Assert.Equal(new[] { 0, 1, 5 }, sold());
            // The strawberries add 8 coins to the rice's 2.
            Assert.Equal(10, Coins());
            play.Tap("MapItem", Plot(play, 13, out MapItemClass unripe));
            Assert.Equal(new[] { 0, 1, 5 }, sold());
            Assert.Equal(10, Coins());
            Assert.Equal(MapItemClass.State.Waiting, unripe.state);
            Assert.NotNull(play.Find("RestTime"));
        }
    }

    [Fact]
    public void UnripePlotShowsItsTimeLeftAndRipensAfterItsInterval() {
        using (var play = new Play()) {
            ProductState rice = Products[0], late = Products[13];
            late.status = 2;
            late.pre_time = DateTime.Now;
            play.Open(SceneManager.STATE.FARM);
            play.Tap("MapItem", Plot(play, 13, out _));
            // Three minutes are left, shown as 03:00 or 02:59 depending on timing.
            Assert.Matches("^0(3:00|2:59)$", play.Text<Text>("time").text);
            play.Wait(5.1f);
            Assert.Null(play.Find("RestTime"));
            // a clock set back: above 100 minutes only minutes show
            late.pre_time = DateTime.Now.AddHours(2);
            play.Tap("MapItem", Plot(play, 13, out _));
            // A pre_time 2 hours ahead plus the 3-minute interval gives 122 or 123 minutes, shown
            // in minutes only.
            Assert.Matches("^12[23]分$", play.Text<Text>("time").text);
            // rice ripens 5 s after its harvest
            int n = Plot(play, 0, out MapItemClass plot);
            play.Tap("MapItem", n);
            // Three seconds after harvest the plot still waits, and at 5 seconds it ripens within
            // the next 1.2 seconds.
            rice.pre_time = DateTime.Now.AddSeconds(-3);
            play.Wait(0.5f);
            Assert.Equal(MapItemClass.State.Waiting, plot.state);
            Assert.False(plot.thumb.gameObject.activeSelf);
            rice.pre_time = DateTime.Now.AddSeconds(-5);
            play.Wait(1.2f);
            Assert.Equal(MapItemClass.State.Harvest, plot.state);
            Assert.True(plot.thumb.gameObject.activeSelf);
            Assert.Equal("kome_1_001", plot.img.sprite.name);
        }
    }
}
