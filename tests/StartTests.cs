// First and returning starts, idle income and saving, the title's tools and the tab bar.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
    // A start after the tutorial has ended and been saved.
    static void Return(Play play) {
        GameManager.Instance.tutorial_state.EndTutorial();
        // Restart comes only after the wait, so the new start loads what was saved during it.
        play.Wait(1.2f);
        play.Restart();
    }

    [Fact]
    public void FirstStartPlaysTheStoryThenOpensTheFarmWithTheTutorial() {
        // A first start gives 100 stones and limit 1 to chara[0] only. Products that cost neither
        // stones nor money start at status 2 and the rest at 0, the stage is 1 and the raid boss
        // id is -1.
        using (var play = new Play()) {
            Assert.Equal("1.0.1", StateFileManager.Instance.LoadAppVersion());
            Assert.Equal(100, GameManager.Instance.p_state.Stone);
            // The resets from the tables: the first character, the free products, the first stage, no raid boss yet.
            CharaState[] chara = CharaStateManager.Instance.chara;
            Assert.All(chara, c => Assert.Equal(c == chara[0] ? 1 : 0, c.limit));
            Assert.True(GameManager.Instance.GetAttack().IsGreaterEqual(new BigInt(1)));
            ProductRelease[] release = CsvManager.ReadProductRelease();
            for (int i = 0; i < release.Length; i++) {
                bool free = release[i].value_stone == 0 && release[i].value.IsEqual(new BigInt());
                Assert.Equal(free ? 2 : 0, ProductStateManager.Instance.product[i].status);
            }
            Assert.Equal((1, -1), (BossStateManager.Instance.boss_state.id, BossStateManager.Instance.raid_boss_state.id));
            // The story starts below -500 and scrolls up, reaching -400 to -200 after 6 s. Tapping
            // it jumps to 0 and shows the start button, which opens the farm on tutorial step T1
            // with its navi.
            RectTransform story = play.Find("story").GetComponent<RectTransform>();
            Assert.True(story.anchoredPosition.y < -500);
            Assert.Null(play.Find("start"));
            play.Wait(6f);
            Assert.InRange(story.anchoredPosition.y, -400, -200);
            play.Tap("Story");
            Assert.Equal(0f, story.anchoredPosition.y);
            play.Tap("start");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.FARM, SceneManager.Instance.state);
            Assert.Equal(TutorialState.State.T1, GameManager.Instance.tutorial_state.state);
            Assert.NotNull(play.Find("navi"));
            Assert.Null(play.Find("Story"));
        }
    }

    [Fact]
    public void StoryEndsByItselfAfterTwelveSeconds() {
        using (var play = new Play()) {
            // Untouched, the story reaches 0 within 12.5 s and shows start.
            play.Wait(12.5f);
            Assert.InRange(play.Find("story").GetComponent<RectTransform>().anchoredPosition.y, -1f, 1f);
            Assert.NotNull(play.Find("start"));
        }
    }

    [Fact]
    public void ReturningStartPaysForTheTimeAwayAndAsksForAReviewEveryFifthStart() {
        using (var play = new Play()) {
            // Being away 100 s pays 100, and money reaches at least 1,100 from the starting 1,000.
            // Being away 2 hours pays 1,800, the 30-minute limit shown in ContinueTime_num (30 ×
            // 60). The review dialog appears only on the second return here.
            StateFileManager.Instance.SaveEndTime(DateTime.Now.AddSeconds(-100));
            Return(play);
            play.Wait(0.5f);
            Assert.NotNull(play.Find("TitleManager"));
            Assert.Equal("100", Play.Shown(play.Text<Text>("num")));
            Assert.Equal("30分間", play.Text<Text>("ContinueTime_num").text);
            Assert.True(GameManager.Instance.GetMoney().IsGreaterEqual(new BigInt(1100)));
            Assert.Null(play.Find("Review"));
            play.Tap("close");
            play.Wait(0.5f);
            Assert.Null(play.Find("Welcome(Clone)") ?? play.Find("Welcome"));

            StateFileManager.Instance.SaveEndTime(DateTime.Now.AddHours(-2));
            Return(play);
            play.Wait(0.5f);
            Assert.Equal("1,800", Play.Shown(play.Text<Text>("num")));
            Assert.NotNull(play.Find("Review"));
            // "never" sets LaunchCount to 999. Extension then opens the battle shop.
            play.Tap("never");
            Assert.Equal(999, GameManager.Instance.p_state.LaunchCount);
            play.Wait(0.3f);
            Assert.Null(play.Find("Review"));
            play.Tap("Extension");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.SHOP, SceneManager.Instance.state);
            Assert.Equal(SceneManager.SHOP_STATE.S_BATTLE, SceneManager.Instance.s_state);
        }
    }

    [Fact]
    public void TappingTheTitleOpensTheFarm() {
        using (var play = new Play()) {
            Return(play);
            // While the welcome dialog is open, a click on the title is refused. After close, the
            // same tap opens the farm.
            Assert.False(play.Host.Click("TitleManager"));
            play.Tap("close");
            play.Wait(0.5f);
            play.Tap("TitleManager");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.FARM, SceneManager.Instance.state);
        }
    }

    [Fact]
    public void MoneyGrowsAndIsSavedOutsideBattleOnlyAndTheDigitWindowSteps() {
        using (var play = new Play()) {
            BigInt before = new BigInt(GameManager.Instance.GetMoney());
            // Outside battle, money grows by 2 to 4 over 3 s, the shown text matches it, and the
            // saved money already includes the growth.
            play.Wait(3f);
            BigInt grown = new BigInt(GameManager.Instance.GetMoney());
            grown.Sub(before);
            Assert.InRange(grown.Get(0), 2, 4);
            Assert.Equal(Play.Shown(GameManager.Instance.money_text), Play.Strip(GameManager.Instance.GetMoney().GetStr()));
            Assert.True(StateFileManager.Instance.LoadPlayerState().money.IsGreaterEqual(new BigInt(1002)));

            // In battle, money stays fixed. A stone change is not yet saved after 5 s but is saved
            // by 10.5 s.
            SceneManager.Instance.state = SceneManager.STATE.BATTLE;
            GameManager.Instance.p_state.Stone = 7;
            BigInt held = new BigInt(GameManager.Instance.GetMoney());
            play.Wait(5f);
            Assert.True(GameManager.Instance.GetMoney().IsEqual(held));
            Assert.NotEqual(7, StateFileManager.Instance.LoadPlayerState().Stone);
            play.Wait(5.5f);
            Assert.Equal(7, StateFileManager.Instance.LoadPlayerState().Stone);

            SceneManager.Instance.state = SceneManager.STATE.FARM;
            // A value as large as BigInt(1, 42) moves digit_step to 1 within 1.1 s.
            GameManager.Instance.SetMoney(new BigInt(1, 42));
            play.Wait(1.1f);
            Assert.Equal(1, GameManager.Instance.p_state.digit_step);
        }
    }

    [Fact]
    public void PauseAndQuitSaveWithTheEndTime() {
        using (var play = new Play()) {
            GameManager.Instance.p_state.Stone = 55;
            // Pause saves the state and stamps the end time with the current moment. Escape
            // requests quit, saves too and overwrites an end time set an hour back.
            play.Host.Command("pause");
            Assert.Equal(55, StateFileManager.Instance.LoadPlayerState().Stone);
            Assert.InRange((DateTime.Now - StateFileManager.Instance.LoadEndTime()).TotalSeconds, 0, 2);
            StateFileManager.Instance.SaveEndTime(DateTime.Now.AddHours(-1));
            GameManager.Instance.p_state.Stone = 66;
            play.Host.Command("key Escape");
            Assert.True(Engine.QuitRequested);
            Assert.Equal(66, StateFileManager.Instance.LoadPlayerState().Stone);
            Assert.InRange((DateTime.Now - StateFileManager.Instance.LoadEndTime()).TotalSeconds, 0, 2);
        }
    }

    [Fact]
    public void TitleToolsDoubleAndResetData() {
        using (var play = new Play()) {
            Return(play);
            play.Tap("close");
            play.Wait(0.5f);
            PlayerState p = GameManager.Instance.p_state;
            // MoneyButton at least doubles money. StoneButton yields (100 + 1,000) × 2 and
            // PointButton doubles 300 to 600. After 1.1 s MoneyText reverts to お金2倍.
            p.RaidPoint.Set(300);
            BigInt money = new BigInt(p.money);
            play.Tap("MoneyButton");
            money.Mul(2f);
            Assert.True(p.money.IsGreaterEqual(money));
            Assert.Equal("2倍にしました！", play.Text<Text>("MoneyText").text);
            play.Tap("StoneButton");
            Assert.Equal((100 + 1000) * 2, p.Stone);
            play.Tap("PointButton");
            Assert.True(p.RaidPoint.IsEqual(new BigInt(600)));
            play.Wait(1.1f);
            Assert.Equal("お金2倍", play.Text<Text>("MoneyText").text);

            // Reset requests quit, and the next start shows the story again with money at 1,000.
            play.Tap("ResetButton");
            Assert.Equal("初期化しました！", play.Text<Text>("ResetText").text);
            play.Wait(1f);
            Assert.True(Engine.QuitRequested);
            play.Restart();
            Assert.NotNull(play.Find("Story"));
            Assert.Equal(1000, GameManager.Instance.GetMoney().Get(0));
        }
    }

    [Fact]
    public void TabsChangeScreensThroughFadesAndTheBannerFollowsTheRule() {
        using (var play = new Play()) {
            GameManager.Instance.tutorial_state.EndTutorial();
            // At 0.15 s the fade image is partly opaque, and by 1.15 s it is clear on the new
            // screen. The banner is shown on the farm and in battle but hidden on the title and
            // the records.
            play.Tap("tab_farm");
            play.Wait(0.15f);
            Assert.True(FadeManager.Instance.image.color.a > 0f);
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.FARM, SceneManager.Instance.state);
            Assert.Equal(0f, FadeManager.Instance.image.color.a);
            Assert.True(IMobileSdkAdsUnityPlugin.BannerVisible);
            play.Tap("tab_title");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.TITLE, SceneManager.Instance.state);
            Assert.False(IMobileSdkAdsUnityPlugin.BannerVisible);
            SceneManager.ChangeState(SceneManager.OTHER_STATE.O_STAGE);
            play.Wait(1f);
            Assert.False(IMobileSdkAdsUnityPlugin.BannerVisible);
            play.Tap("tab_battle");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.BATTLE, SceneManager.Instance.state);
            Assert.True(IMobileSdkAdsUnityPlugin.BannerVisible);
            Assert.True(play.Find("attack_per_second") != null);

            // With the tutorial at step MIDDLE, battle keeps the banner hidden.
            GameManager.Instance.tutorial_state = new TutorialState(TutorialState.State.MIDDLE);
            play.Tap("tab_farm");
            play.Wait(1f);
            play.Tap("tab_battle");
            play.Wait(1f);
            Assert.False(IMobileSdkAdsUnityPlugin.BannerVisible);
        }
    }
}
