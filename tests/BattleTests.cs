// The battle and the raid battle through their scenes, and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests {
    /// <summary>
    /// Read on every access, so it always reaches the boss state the manager holds now, even after
    /// that state is replaced.
    /// </summary>
    static BossStateClass Boss { get { return BossStateManager.Instance.boss_state; } }
    static RaidBossStateClass Raid { get { return BossStateManager.Instance.raid_boss_state; } }

    // The enemy on screen dies to the next tap.
    static void Kill(Play play) {
        // Fails if no battle starts within 6 seconds of game time, so the tap never lands before
        // an enemy is in play.
        play.WaitFor(() => Play.Get<NormalBattleManager>().isBattle, 6f);
        Boss.hp.Reset();
        play.Tap("player");
        play.Wait(1.5f);
    }

    /// <summary>
    /// The raid boss state starts over, then LevelUp runs level − 1 times; level 4, for example,
    /// gives three calls.
    /// </summary>
    static void OpenRaid(Play play, int level, int power, params int[] items) {
        BossStateManager.Instance.raid_boss_state = new RaidBossStateClass(1);
        for (int i = 1; i < level; i++) Raid.LevelUp();
        // Items go into raid_item.index from slot 0 onward, and any later slots keep their earlier
        // values.
        for (int i = 0; i < items.Length; i++) BossStateManager.Instance.raid_item.index[i] = items[i];
        // Only the first character's calculated power is set, and it is the power that the raid
        // damage traces below use.
        CharaStateManager.Instance.chara[0].calculated = new BigInt(power);
        play.Open(SceneManager.STATE.RAID_BATTLE);
    }

    [Fact]
    public void J05_TapsAndCharactersBeatTheEnemiesThenTheBossAndTheNextStageStarts() {
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.BATTLE);
            Assert.Equal("北海道", play.Shown("prefacture"));
            play.WaitFor(() => Play.Get<NormalBattleManager>().isBattle, 6f);
            // These two values are the baseline for the comparisons made after the tap.
            BigInt hp = new BigInt(Boss.hp), money = new BigInt(GameManager.Instance.GetMoney());
            play.Tap("player");
            play.Wait(0.1f);
            // HP is at or below the old value and not equal to it, so the tap took some.
            Assert.True(hp.IsGreaterEqual(Boss.hp) && !hp.IsEqual(Boss.hp));
            // Money is now strictly above the baseline.
            Assert.False(money.IsGreaterEqual(GameManager.Instance.GetMoney()));
            Assert.Equal("1", play.Shown("Damage"));
            Assert.NotNull(play.Find("Effect"));
            play.Wait(6f);
            // The characters' own damage adds to their sum while the 6 seconds pass.
            Assert.True(CharaStateManager.Instance.chara[0].sum.GetInt() > 0);

            Kill(play);
            Assert.False(Play.Get<EnemyClass>().isBoss);
            // After one kill of a small enemy, small_count is 2.
            Assert.Equal(2, Boss.small_count);
            // 10 x 1.15f, rounded.
            Assert.Equal(11, Boss.max_hp.GetInt());
            Assert.Equal("02", play.Shown("rest_count"));
            // With one small enemy left, the next kill brings the boss.
            Boss.small_count = 1;
            Kill(play);
            Assert.True(Play.Get<EnemyClass>().isBoss);
            Assert.NotNull(play.Find("warning"));
            Assert.Null(play.Find("rest_count"));
            Assert.Equal(100, Boss.hp.GetInt());
            // The warning is gone once these 4 seconds pass.
            play.Wait(4f);
            Assert.Null(play.Find("warning"));

            money = new BigInt(GameManager.Instance.GetMoney());
            Kill(play);
            Assert.Equal("10", play.Shown("earned"));
            Assert.Equal("農園を広げに行く", play.Shown("farmGo_text"));
            // The baseline plus 1 for the tap and the reward of 10; the check uses ≥ because other
            // income can arrive during the waits.
            Assert.True(GameManager.Instance.GetMoney().GetInt() >= money.GetInt() + 1 + 10);
            play.Tap("SuccessBg");
            play.Wait(1f);
            Assert.Equal(2, Boss.id);
            Assert.Equal("青森県", play.Shown("prefacture"));
            Assert.Equal("03", play.Shown("rest_count"));
            // The save happens within this wait, since the stored state already holds the next
            // boss id.
            play.Wait(10f);
            Assert.Equal(2, StateFileManager.Instance.LoadBossState().id);
            play.Tap("link");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.SHOP, SceneManager.Instance.state);
        }
    }

    [Fact]
    public void TheBossRewardFollowsAttackAndFarmLevel() {
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.BATTLE);
            GameManager.Instance.p_state.FarmLevel = 1;
            GameManager.Instance.p_state.attack = new BigInt(7);
            // Setting small_count to 0 before each Kill is what brings up the boss reward popup
            // here.
            Boss.small_count = 0;
            Kill(play);
            // Attack 7 gives 70, ten times the attack.
            Assert.Equal("70", play.Shown("earned"));
            // At farm level 1 there is no farmGo button, only the message; at farm level 0 below,
            // the button is there.
            Assert.Null(play.Find("farmGo"));
            Assert.Equal("農園はまだ広げられません", play.Shown("farmGo_text"));
            play.Tap("SuccessBg");

            GameManager.Instance.p_state.FarmLevel = 0;
            Boss.small_count = 0;
            Kill(play);
            Assert.Equal(3, Boss.id);
            play.Tap("farmGo");
            play.Wait(1f);
            Assert.Equal(SceneManager.SHOP_STATE.S_FARM, SceneManager.Instance.s_state);
            Assert.Equal(SceneManager.STATE.SHOP, SceneManager.Instance.state);

            // The last boss of the table is fought again; the last farm level grows no more.
            play.Open(SceneManager.STATE.BATTLE);
            GameManager.Instance.p_state.FarmLevel = 21;
            // The last boss id is the number of non-null rows in the boss table.
            int last = CsvManager.ReadBossManage().Count(b => b != null);
            Boss.id = last;
            Boss.small_count = 0;
            Kill(play);
            Assert.Null(play.Find("farmGo"));
            play.Tap("SuccessBg");
            play.Wait(1f);
            // At the end of the table the id stays put and small_count is back at 7.
            Assert.Equal(last, Boss.id);
            Assert.Equal(7, Boss.small_count);
        }
    }

    [Fact]
    public void J08_ASummonCutsTheRaidBossTheCharactersWinAndThePopupLeadsBackToRaid() {
        using (var play = new Play()) {
            BigInt sp = new BigInt(GameManager.Instance.p_state.RaidPoint);
            // Level 1, power 3000, and a summon in slot 0.
            OpenRaid(play, 1, 3000, 1);
            // 10,000 at level 1, less the summon's tenth, gives 9000.
            Assert.Equal(9000, Raid.hp.GetInt());
            Assert.True(play.Text<Image>("summon").enabled);
            Assert.Equal("あと10秒", play.Shown("time"));
            // The countdown starts at 10 seconds, and HP has dropped by the time it reads 9.
            play.WaitFor(() => play.Shown("time") == "あと9秒", 5f);
            Assert.True(Raid.hp.GetInt() < 9000);
            play.WaitFor(() => play.Find("Success") != null, 4f);
            Assert.True(CharaStateManager.Instance.chara[0].sum.GetInt() > 0);
            Assert.Equal("200", play.Shown("earned"));
            sp.Add(new BigInt(200));
            // RaidPoint grows by exactly the 200 earned.
            Assert.True(sp.IsEqual(GameManager.Instance.p_state.RaidPoint));
            Assert.Equal(2, Raid.level);
            Assert.Equal(20000, Raid.hp.GetInt());
            play.Wait(GameHost.FrameStep);
            play.Tap("SuccessBg");
            play.Wait(1f);
            Assert.Equal(SceneManager.STATE.RAID, SceneManager.Instance.state);
            Assert.Null(play.Find("RaidBattleCanvas"));
        }
    }

    [Fact]
    public void RaidItemsWorkInFullOnTheirBossATenthOnTheOtherAndTimeOutLeadsBack() {
        using (var play = new Play()) {
            BigInt sp = new BigInt(GameManager.Instance.p_state.RaidPoint);
            // Summons 1, 2; for boss 1 power +1, HP -10%, damage x5; for boss 2 power +3, HP -30%.
            OpenRaid(play, 4, 100, 1, 1, 0, 1, 1, 1, 3, 3);
            // 80000 × 9 / 10 = 72000, then × 99 / 100 = 71280, cut before the battle starts.
            Assert.Equal(80000 * 9 / 10 * 99 / 100, Raid.hp.GetInt());
            var bm = Play.Get<RaidBattleManager>();
            play.WaitFor(() => bm.isBattle, 5f);
            // 71280 x 0.9 x 0.97, less 100 x (1 + 1 + 0.3) x 5.
            Assert.Equal(62227 - 1150, Raid.hp.GetInt());
            play.Wait(8f);
            // Over the 8 seconds, the characters take between 1600 and 2600 more from 61077.
            Assert.InRange(61077 - Raid.hp.GetInt(), 1600, 2600);
            Assert.Equal(SceneManager.STATE.RAID_BATTLE, SceneManager.Instance.state);
            // The battle is still on at this point, and running out of time returns to the raid
            // page within 5 more seconds.
            play.WaitFor(() => SceneManager.Instance.state == SceneManager.STATE.RAID, 5f);
            Assert.Equal(4, Raid.level);
            // Losing on time keeps level 4 and earns no SP.
            Assert.True(sp.IsEqual(GameManager.Instance.p_state.RaidPoint));
        }
    }

    [Fact]
    public void DamageBombThatBeatsTheBossWinsOnce() {
        using (var play = new Play()) {
            // Strong enough that a battle still on after the bomb's win would beat level 2 within the wait.
            OpenRaid(play, 1, 100000, 0, 0, 0, 0, 0, 3);
            play.WaitFor(() => play.Find("SuccessBg") != null, 5f);
            play.Wait(2f);
            // Level 2 and exactly 200 SP after the extra wait show that the bomb's win was counted
            // only once.
            Assert.Equal(2, Raid.level);
            Assert.True(GameManager.Instance.p_state.RaidPoint.IsEqual(new BigInt(200)));
        }
    }
}
