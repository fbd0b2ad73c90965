// The gacha screen: draws with their results and bonus, the level step, awakening and back.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GachaTests {
    // Opens the gacha from the raid with that much SP, two characters at power 10000.
    static PlayerState Enter(Play play, int sp, int count = 0) {
        play.Open(SceneManager.STATE.RAID);
        PlayerState p = GameManager.Instance.p_state;
        p.RaidPoint = new BigInt(sp);
        p.gacha_count = count;
        CharaStateManager.Instance.chara[0].power = new BigInt(10000);
        CharaStateManager.Instance.chara[1].power = new BigInt(10000);
        // Bonus and attack are recomputed after the powers change, before the gacha opens.
        CharaStateManager.Instance.SetGachaBonus();
        GameManager.Instance.SetAttack();
        SceneManager.Instance.ChangeGacha();
        play.Wait(1.5f);
        return p;
    }


    /// <summary>
    /// Any label other than "count" reads the board's percent text.
    /// </summary>
    static string Board(Play play, string board, string label) {
        GachaResultBoard b = play.Find(board).GetComponent<GachaResultBoard>();
        return Play.Shown(label == "count" ? b.count : b.percent);
    }

    static readonly string[] Kinds = { "result_big", "result_large", "result_middle", "result_small" };

    [Fact]
    public void DrawSpendsSpRaisesBonusAndAttackAndAwakeningSpendsSp() {
        using (var play = new Play()) {
            PlayerState p = Enter(play, 1100);
            Assert.Equal("1,100 SP", play.Shown("point"));
            Assert.Equal("1", play.Shown("gacha_level"));
            Assert.Equal("10", play.Shown("gacha_rest"));
            // One draw costs 100 SP, so 1100 SP allows 11 draws; 1550 below allows 15, costing
            // 1500.
            Assert.Equal("11回", play.Shown("some_count"));
            Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<RaidEvlBoard>().Length);
            Assert.Equal("1,000", play.Shown("stone", 1));
            Assert.Null(play.Find("result_attack"));
            string before = Play.Strip(GameManager.Instance.GetAttack().GetStr(false, false));

            play.Tap("one_button");
            play.Wait(1.5f);
            Assert.Equal("1,000 SP", play.Shown("point"));
            Assert.Equal("9", play.Shown("gacha_rest"));
            int bonus = p.gacha_bonus.GetInt();
            // A single draw at level 1 adds between 1 and 50 to the bonus, which starts at 100.
            Assert.InRange(bonus, 101, 150);
            Assert.Equal(before + " /秒", Board(play, "result_attack", "count"));
            Assert.Equal(Play.Strip(GameManager.Instance.GetAttack().GetStr(false, false)) + " /秒", Board(play, "result_attack", "percent"));
            // Two characters at 10000 each give an attack of 20000 × bonus / 100.
            Assert.Equal(20000 * bonus / 100, GameManager.Instance.GetAttack().GetInt());
            string kind = Assert.Single(Kinds, k => play.Find(k) != null);
            Assert.Equal("× 1", Board(play, kind, "count"));
            Assert.Equal(bonus - 100 + " %", Board(play, kind, "percent"));

            // The first awakening costs 1000 SP, the whole balance here.
            play.Tap("awaken", 1);
            CharaState mike = CharaStateManager.Instance.chara[0];
            Assert.Equal("0 SP", play.Shown("point"));
            Assert.True(mike.isEvl);
            // Awakening raises the power to 15000, scaled by the bonus and rounded.
            Assert.Equal((int)System.Math.Round(15000 * bonus / 100.0), mike.calculated.GetInt());
            Assert.Equal(" - ", play.Shown("stone", 1));
            Assert.Equal(Color.white, play.Find("chara1", 1).GetComponent<Image>().color);

            p.RaidPoint = new BigInt(1999);
            // Tapping character 1 again spends nothing, and character 2 costs 2000, above 1999, so
            // neither tap changes the balance.
            play.Tap("awaken", 1);
            play.Tap("awaken", 2);
            Assert.Equal("1,999 SP", play.Shown("point"));
            Assert.False(CharaStateManager.Instance.chara[1].isEvl);
            Assert.Equal("2,000", play.Shown("stone", 2));

            play.Tap("back");
            play.Wait(1.5f);
            Assert.Null(Play.Get<GachaManager>());
            Assert.Equal(SceneManager.STATE.RAID, SceneManager.Instance.state);
        }
    }

    [Fact]
    public void ManyDrawsStepTheLevelAtItsCountAndTooLittleSpDrawsNothing() {
        using (var play = new Play()) {
            PlayerState p = Enter(play, 1550, 5);
            Assert.Equal("5", play.Shown("gacha_rest"));
            Assert.Equal("15回", play.Shown("some_count"));
            Assert.Equal("1500", play.Shown("some_point"));

            // Fifteen draws from count 5 take SP from 1550 down to 50 and move the level up once,
            // leaving gacha_count at 10.
            play.Tap("some_button");
            play.Wait(1.5f);
            Assert.Equal("50 SP", play.Shown("point"));
            Assert.Equal(1, p.gacha_limit);
            Assert.Equal(10, p.gacha_count);
            Assert.Equal("2", play.Shown("gacha_level"));
            Assert.Equal("10", play.Shown("gacha_rest"));
            string[] shown = Kinds.Where(k => play.Find(k) != null).ToArray();
            Assert.Equal(15, shown.Sum(k => int.Parse(Board(play, k, "count").Substring(2))));
            int added = shown.Sum(k => int.Parse(Board(play, k, "percent").Split(' ')[0]));
            // Five draws at level 1 add 1 to 50 each, and ten at level 2 add 2 to 100 each.
            Assert.InRange(added, 5 * 1 + 10 * 2, 5 * 50 + 10 * 100);
            int bonus = p.gacha_bonus.GetInt();
            Assert.Equal(100 + added, bonus);
            foreach (int i in new[] { 0, 1 })
                Assert.Equal(10000 * bonus / 100, CharaStateManager.Instance.chara[i].calculated.GetInt());

            // 50 SP is below the 100 one draw costs, so nothing changes.
            play.Tap("one_button");
            play.Wait(1.5f);
            Assert.Equal("50 SP", play.Shown("point"));
            Assert.Equal(10, p.gacha_count);
            Assert.Equal(bonus, p.gacha_bonus.GetInt());
        }
    }
}
