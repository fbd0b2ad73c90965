// The tutorial from a first start to its end, its resume from a saved step, and its skip.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests {
    /// <summary>
    /// Reads the tutorial state from the game manager on every access, so each assert sees the
    /// current step.
    /// </summary>
    static TutorialState State { get { return GameManager.Instance.tutorial_state; } }

    // Waits for the guide page, which takes the taps meant for what lies under it, and taps it away.
    static void Guide(Play play, params string[] under) {
        // Waits at most 300 frame steps for the guide page to appear before going on to tap it.
        for (int i = 0; i < 300 && play.Find("navi") == null; i++) play.Wait(GameHost.FrameStep);
        // Each name passed in must refuse a click while the guide is up; the name is the failure
        // message, so a failing assert shows which control let the tap through.
        Assert.All(under, name => Assert.False(play.Host.Click(name), name));
        play.Tap("navi");
    }

    /// <summary>
    /// Counts which of the objects black0 to black11 exist, so the result runs from 0 to 12.
    /// </summary>
    static int Masks(Play play) { return Enumerable.Range(0, 12).Count(i => play.Find("black" + i) != null); }

    [Fact]
    public void TutorialLeadsThroughFarmShopAndBattleThenExplainsEachScreenOnce() {
        using (var play = new Play()) {
            play.Tap("Story");
            play.Tap("start");
            Guide(play);
            play.Wait(0.2f);
            Assert.NotNull(play.Find("Arrow"));
            // The mask count differs at each step: 8 here, then 7 at T2, 11 at T3 and 0 once the
            // state reaches MIDDLE.
            Assert.Equal(8, Masks(play));
            play.Tap("MapItem");
            Assert.Equal(TutorialState.State.T2, State.state);
            Guide(play, "SISETSU");
            Assert.Equal(7, Masks(play));
            // At T2 the battle tab must still refuse a tap.
            Assert.False(play.Host.Click("tab_battle"));
            play.Tap("SISETSU");
            Assert.Equal(TutorialState.State.T3, State.state);
            play.Wait(1f);
            Guide(play, "LevelBuy");
            Assert.Equal(11, Masks(play));
            play.Tap("LevelBuy");
            Assert.Equal(1, GameManager.Instance.p_state.FarmLevel);
            play.Wait(0.1f);
            // Finds the farm board by its displayed name text and presses its buy button directly;
            // this purchase moves the state to T4.
            ShopFarmBoardClass tea = Object.FindObjectsOfType<ShopFarmBoardClass>().First(b => b.names.text == "お茶");
            tea.buy.onClick.Invoke();
            Assert.Equal(TutorialState.State.T4, State.state);
            Guide(play);
            // A later buy brings no guide back.
            GameManager.Instance.SetMoney(new BigInt(1000));
            play.Wait(0.1f);
            play.Tap("buy", 1);
            play.Wait(1f);
            Assert.Null(play.Find("navi"));
            play.Tap("tab_farm");
            Assert.Equal(TutorialState.State.T5, State.state);
            play.Wait(1f);
            Guide(play, "Present");
            play.Tap("Present");
            // The four-second wait lets the present finish before the state is checked for T6.
            play.Wait(4f);
            Assert.Equal(TutorialState.State.T6, State.state);
            Guide(play);
            // A second present after T6 shows no guide.
            play.Tap("Present");
            play.Wait(4f);
            Assert.Null(play.Find("navi"));
            play.Tap("tab_battle");
            Assert.Equal(TutorialState.State.T7, State.state);
            play.Wait(1f);
            Guide(play);
            Assert.Equal(TutorialState.State.MIDDLE, State.state);
            Assert.Equal(0, Masks(play));
            // Besides reaching MIDDLE with no masks, the ad banner must stay hidden.
            Assert.False(IMobileSdkAdsUnityPlugin.BannerVisible);

            play.Wait(2f);
            // Sets the boss to one small count and full HP before the player tap; the guide that
            // follows leaves isT8 true.
            BossStateManager.Instance.boss_state.small_count = 1;
            BossStateManager.Instance.boss_state.hp.Reset();
            play.Tap("player");
            Guide(play);
            Assert.True(State.isT8);
            // Reinforce and raid each show one guide when first entered.
            foreach (SceneManager.STATE s in new[] { SceneManager.STATE.REINFORCE, SceneManager.STATE.RAID }) {
                SceneManager.ChangeState(s);
                Guide(play);
            }
            // The shop battle tab shows its guide but keeps the state at MIDDLE; the shop raid
            // tab's guide then ends the tutorial and removes the TutorialManager.
            SceneManager.ChangeState(SceneManager.SHOP_STATE.S_BATTLE);
            Guide(play);
            Assert.Equal(TutorialState.State.MIDDLE, State.state);
            SceneManager.ChangeState(SceneManager.SHOP_STATE.S_RAID);
            Guide(play);
            play.Wait(0.1f);
            Assert.Equal(TutorialState.State.END, State.state);
            Assert.Null(Play.Get<TutorialManager>());
            // Entering raid again after the end shows no guide, so each screen is explained once.
            SceneManager.ChangeState(SceneManager.STATE.RAID);
            play.Wait(2f);
            Assert.Null(play.Find("navi"));
        }
    }

    [Fact]
    public void RestartResumesAtTheSavedStepAndSkipEndsIt() {
        using (var play = new Play()) {
            // Writes the step directly and waits before restarting; a restart at T3 opens the farm
            // shop with farm level 0 and shows the guide with its arrow.
            State.state = TutorialState.State.T3;
            play.Wait(1.2f);
            play.Restart();
            play.Wait(1f);
            Assert.Equal(SceneManager.SHOP_STATE.S_FARM, SceneManager.Instance.s_state);
            Assert.Equal(SceneManager.STATE.SHOP, SceneManager.Instance.state);
            Assert.Equal(0, GameManager.Instance.p_state.FarmLevel);
            Guide(play);
            Assert.NotNull(play.Find("Arrow"));

            // A restart at T7 opens in battle with the guide shown.
            State.state = TutorialState.State.T7;
            play.Wait(1.2f);
            play.Restart();
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.BATTLE, SceneManager.Instance.state);
            Assert.NotNull(play.Find("navi"));
        }
        using (var play = new Play()) {
            // In a fresh game, skipping leaves isEnd and isT12 true and removes the Story button.
            play.Tap("SkipTutorial");
            Assert.True(State.isEnd() && State.isT12);
            Assert.Null(play.Find("Story"));
        }
    }
}
