// The training screen: buying, levelling, limit breaks, the bulk loop and the held buy button.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ReinforceTests {
    /// <summary>
    /// Opens the training screen first and sets money afterwards, so every test starts from exactly
    /// the amount it passes. The caller owns the returned Play and disposes it.
    /// </summary>
    static Play Open(int money) {
        var play = new Play();
        play.Open(SceneManager.STATE.REINFORCE);
        Money(money);
        return play;
    }

    static void Money(int m) { GameManager.Instance.SetMoney(new BigInt(m)); }
    static int Money() { return GameManager.Instance.GetMoney().GetInt(); }
    static int Attack() { return GameManager.Instance.GetAttack().GetInt(); }
    static CharaState Chara(int i) { return CharaStateManager.Instance.chara[i]; }
    /// <summary>
    /// Board n is the n-th object named board, counting from 1. Board 1 belongs to chara[0] and
    /// board 2 to chara[1] (タマ), matching the buy_btn and ikkatsu_btn indexes used with them.
    /// </summary>
    static ReinforceBoardClass Board(Play play, int n) { return play.Find("board", n).GetComponent<ReinforceBoardClass>(); }

    [Fact]
    public void BuyingAndLevellingUpSpendMoneyAndRaiseAttack() {
        using (var play = Open(1000)) {
            Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<ReinforceBoardClass>().Length);
            ReinforceBoardClass tama = Board(play, 2);
            Assert.Equal("タマ", tama.names.text);
            Assert.Equal("600", Play.Shown(tama.price));
            Assert.Equal(Color.black, tama.chara.color);
            int attack = Attack();

            play.Tap("buy_btn", 2);
            Assert.Equal("タマ", Play.Get<BuyClass>().names.text);
            play.Wait(0.3f);
            play.Tap("kounyuu_btn");
            Assert.InRange(Money(), 400, 402);
            Assert.Equal("60", Play.Shown(tama.price));
            Assert.Equal(Color.white, tama.chara.color);
            Assert.Equal(attack + 5, Attack());
            play.Wait(0.5f);

            Money(1000);
            play.Tap("buy_btn", 1);
            Assert.InRange(Money(), 990, 992);
            Assert.Equal("2 / 10", Board(play, 1).level.text);
            Assert.Equal("11", Play.Shown(Board(play, 1).price));
            Assert.Equal((attack + 6).ToString(), Play.Shown(GameManager.Instance.attack_text));

            play.Tap("link");
            play.Wait(1f);
            Assert.Equal(SceneManager.OTHER_STATE.O_CHARA, SceneManager.Instance.o_state);
            Assert.Equal(SceneManager.STATE.OTHER, SceneManager.Instance.state);
        }
    }

    [Fact]
    public void HoldingBuyRepeatsUntilReleasedDraggedOrHidden() {
        using (var play = Open(50)) {
            // A held press keeps buying levels on its own. The money runs short at level 5 with
            // the enable cover shown.
            play.Host.Command("press buy_btn 1");
            play.Wait(2f);
            // 10 + 11 + 13 + 15 spent; the next price, 17, is more than the 1 left.
            Assert.Equal(5, Chara(0).level);
            Assert.True(Board(play, 1).enable.activeSelf);
            // Refilling money while the press is still held lets buying resume. Within 0.25 s the
            // level reaches 6 to 8.
            Money(1000);
            play.Wait(0.25f);
            Assert.InRange(Chara(0).level, 6, 8);
            play.Host.Command("release buy_btn 1");
            int level = Chara(0).level;
            play.Wait(1f);
            Assert.Equal(level, Chara(0).level);

            play.Host.Command("press buy_btn 1");
            // A drag after the press cancels the hold, so a later wait adds no levels.
            play.Host.Command("drag buy_btn 1");
            play.Wait(1f);
            Assert.Equal(level, Chara(0).level);

            // Held up to max level the button hides, and no release reaches it.
            Money(100000);
            play.Host.Command("press buy_btn 1");
            play.Wait(2f);
            Assert.Equal(10, Chara(0).level);
            Assert.False(Board(play, 1).buy_btn.gameObject.activeSelf);
        }
    }

    [Fact]
    public void BulkLoopRunsUntilMoneyRunsOutOrStop() {
        using (var play = Open(5000)) {
            // ikkatsu_btn opens a dialog with a mes object, and IkkatsuRun starts the loop. With
            // 5,000 the loop ends by itself, leaving GetCanBuy(0) false. The limit text reads 2
            // and a tap on trans closes the Ikkatsu dialog.
            play.Tap("ikkatsu_btn", 1);
            play.Wait(0.3f);
            Assert.True(play.Find("mes"));
            play.Tap("IkkatsuRun");
            play.Wait(1f);
            // Levels to 10, the limit break at 1,000, levels of limit 2 from 200.
            Assert.Equal(2, Chara(0).limit);
            Assert.False(Play.Get<ReinforceManager>().GetCanBuy(0));
            Assert.Equal("2", Board(play, 1).limit.text);
            play.Tap("trans");
            play.Wait(0.5f);
            Assert.False(play.Find("Ikkatsu"));

            Money(900000);
            play.Wait(0.1f);
            play.Tap("ikkatsu_btn", 1);
            play.Wait(0.3f);
            // Tapping trans right after IkkatsuRun, with no wait between, stops the loop early.
            // Most of the 900,000 is left unspent.
            play.Tap("IkkatsuRun");
            play.Tap("trans");
            play.Wait(1f);
            Assert.Equal(2, Chara(0).limit);
            // Stopped at the loop's second pause, short of limit 3.
            Assert.Equal(22, Chara(0).level);
            Assert.True(Money() > 800000);
        }
    }

    [Fact]
    public void MaxLevelTurnsToLimitBreakAndTheLastIsFinal() {
        // Buying from level 9 reaches 10, the maximum at limit 1. The level text becomes " M A X
        // ", the ikkatsu button shows the limitter sprite, the buy button hides and the price
        // shows the 1,000 limit break.
        using (var play = Open(100000)) {
            CharaState mike = Chara(0);
            mike.level = 9;
            play.Tap("buy_btn", 1);
            ReinforceBoardClass b = Board(play, 1);
            Assert.Equal(" M A X ", b.level.text);
            Assert.Equal("limitter", b.ikkatsu.sprite.name);
            Assert.False(b.buy_btn.gameObject.activeSelf);
            Assert.Equal("1,000", Play.Shown(b.price));

            play.Tap("ikkatsu_btn", 1);
            play.Wait(0.3f);
            Assert.Equal("1,000", Play.Shown(play.Text<Text>("number")));
            // While the limit-break dialog is open, a click on another board's buy button is
            // refused.
            Assert.False(play.Host.Click("buy_btn", 2));
            int money = Money();
            // The break raises limit 1 to 2 and resets the level to 1. It costs 1,000 (998 to
            // 1,000 net of income), shows the next price 200 and brings the buy button back.
            play.Tap("IkkatsuRun");
            Assert.Equal(2, mike.limit);
            Assert.Equal(1, mike.level);
            Assert.InRange(Money(), money - 1000, money - 998);
            Assert.Equal("200", Play.Shown(b.price));
            Assert.True(b.buy_btn.gameObject.activeSelf);

            // At limit 3, level 50 is final: isMax is set and the price shows "-". Calling
            // BuyProceRein and IkkatsuProce directly then changes neither limit nor level and
            // spends nothing; money can only grow by 1 of income.
            mike.limit = 3;
            mike.level = 49;
            play.Open(SceneManager.STATE.REINFORCE);
            Money(100000);
            int attack = Attack();
            play.Tap("buy_btn", 1);
            b = Board(play, 1);
            Assert.Equal(50, mike.level);
            Assert.True(attack < Attack());
            Assert.True(b.isMax);
            Assert.Equal("-", Play.Shown(b.price));
            var rm = Play.Get<ReinforceManager>();
            money = Money();
            rm.BuyProceRein(0);
            rm.IkkatsuProce(0);
            Assert.Equal(3, mike.limit);
            Assert.Equal(50, mike.level);
            Assert.InRange(Money(), money, money + 1);
        }
    }

    [Fact]
    public void MoneyShortRefuses() {
        // Board 3 costs more than 1,000, so its enable cover is shown and its buy button refuses
        // clicks with no kounyuu dialog. Board 2 at 600 stays open.
        using (var play = Open(1000)) {
            play.Wait(0.1f);
            Assert.True(Board(play, 3).enable.activeSelf);
            Assert.False(Board(play, 2).enable.activeSelf);
            Assert.False(play.Host.Click("buy_btn", 3));
            Assert.False(play.Find("kounyuu"));

            play.Tap("buy_btn", 2);
            play.Wait(0.3f);
            // Money drops to 500 after the dialog has opened. Confirming is still refused, so the
            // check happens when kounyuu_btn is pressed, not when the dialog opens.
            Money(500);
            play.Tap("kounyuu_btn");
            Assert.InRange(Money(), 500, 501);
            Assert.Equal(0, Chara(1).limit);
            play.Wait(0.5f);

            Chara(0).level = 9;
            Money(1000);
            // The level-up from 9 spends part of the 1,000, leaving less than the 1,000 limit
            // break. ikkatsu_btn then refuses the click and limit stays 1.
            play.Tap("buy_btn", 1);
            play.Wait(0.1f);
            Assert.False(play.Host.Click("ikkatsu_btn", 1));
            Assert.Equal(1, Chara(0).limit);
        }
    }
}
