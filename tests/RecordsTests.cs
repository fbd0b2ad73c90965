// The records screens: stage, character ranking, enemies, bosses and daily earnings.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens a fresh Play and disposes it through using, so state set in one test does not
/// carry into the next.
/// </summary>
public class RecordsTests {
    /// <summary>
    /// Ends the tutorial, switches to the given records tab, then waits 1.5 seconds of play time so
    /// the tab's boards are built before any assertion reads them.
    /// </summary>
    static void Show(Play play, SceneManager.OTHER_STATE state) {
        GameManager.Instance.tutorial_state.EndTutorial();
        SceneManager.ChangeState(state);
        play.Wait(1.5f);
    }

    /// <summary>
    /// Reads component T from each direct child of content, in child order. A child without T
    /// yields a null entry, so the array length always equals the child count and index i is the
    /// i-th row on screen.
    /// </summary>
    static T[] Boards<T>(Transform content) where T : Component {
        return content.Cast<Transform>().Select(t => t.GetComponent<T>()).ToArray();
    }


    [Fact]
    public void TabBarAndRecordTabsOpenEveryRecord() {
        using (var play = new Play()) {
            GameManager.Instance.tutorial_state.EndTutorial();
            play.Tap("tab_other");
            play.Wait(1.5f);
            Assert.Equal("1 / 47", play.Text<Text>("now").text);
            Assert.Equal("boken", UnityEngine.Object.FindObjectsOfType<AudioSource>().First(a => a.loop && a.isPlaying).clip.name);

            play.Tap("record_chara");
            play.Wait(1.5f);
            OtherCharaBoardClass mike = Assert.Single(Boards<OtherCharaBoardClass>(Play.Get<OtherCharaManager>().content));
            Assert.Equal(("ミケ", "1 位"), (mike.names.text, mike.rank.text));

            play.Tap("record_enemy");
            play.Wait(1.5f);
            Assert.Equal(21, Boards<OtherEnemyBoard>(Play.Get<OtherEnemyManager>().content).Length);
            Assert.Null(play.Find("front"));

            play.Tap("record_boss");
            play.Wait(1.5f);
            Assert.NotNull(Play.Get<OtherBossManager>());

            play.Tap("record_date");
            play.Wait(1.5f);
            Assert.Equal("本日", play.Text<Text>("day").text);

            play.Tap("record_stage");
            play.Wait(1.5f);
            Assert.NotNull(Play.Get<OtherStageManager>());
            Assert.Equal(SceneManager.OTHER_STATE.O_STAGE, SceneManager.Instance.o_state);
        }
    }

    [Fact]
    public void StageCounterAndMarkerFollowTheStageWithinOneTo47() {
        using (var play = new Play()) {
            BossStateClass boss = BossStateManager.Instance.boss_state;
            // The boss id drives the counter and the icon. Id 10 shows "10 / 47" at (152, -70). Id
            // 60 is held to 47 at (712, -310). Id -1 is held to 1 at (40, -10).
            foreach (var (id, shown, x, y) in new[] { (10, 10, 152f, -70f), (60, 47, 712f, -310f), (-1, 1, 40f, -10f) }) {
                boss.id = id;
                Show(play, SceneManager.OTHER_STATE.O_STAGE);
                Assert.Equal(shown + " / 47", play.Text<Text>("now").text);
                Vector3 at = play.Find("icon").transform.localPosition;
                Assert.Equal((x, y), (at.x, at.y));
            }
        }
    }

    [Fact]
    public void CharactersRankByTotalDamageWithAttackTotalAndBonus() {
        using (var play = new Play()) {
            GameManager.Instance.p_state.gacha_bonus = new BigInt(150);
            CharaState[] chara = CharaStateManager.Instance.chara;
            chara[0].sum = new BigInt(999999);
            chara[2].limit = 1;
            chara[2].isEvl = true;
            chara[2].evlRate = 1.5f;
            chara[2].power = new BigInt(40);
            chara[2].SetCalculated(new BigInt(1));
            chara[2].sum = new BigInt(1, 6);
            CharaStateManager.Instance.ex_chara[1] = new ExCharaState(1, 2) { sum = new BigInt(5000) };
            Show(play, SceneManager.OTHER_STATE.O_CHARA);

            OtherCharaBoardClass[] boards = Boards<OtherCharaBoardClass>(Play.Get<OtherCharaManager>().content);
            Assert.Equal(new[] { "クロ", "ミケ", "黄金のまたたび" }, boards.Select(b => Play.Shown(b.names)));
            Assert.Equal(new[] { "1 位", "2 位", "3 位" }, boards.Select(b => Play.Shown(b.rank)));
            Assert.Equal(new[] { "1,000,000 /秒", "999,999 /秒", "5,000 /秒" }, boards.Select(b => Play.Shown(b.rui)));
            Assert.Equal(new[] { "60 /秒", "1 /秒", "122 /秒" }, boards.Select(b => Play.Shown(b.att)));
            Assert.Equal(new[] { "+50%", "+50%", "-" }, boards.Select(b => Play.Shown(b.desc)));
            Assert.Equal("chara103_001", boards[0].chara.sprite.name);
            Assert.Equal("chara1_001", boards[1].chara.sprite.name);
        }
    }

    [Fact]
    public void BeatenBossesShowAndTheCurrentAndLaterOnesAreDark() {
        using (var play = new Play()) {
            // With boss id 5, boards 0 to 3 stay white with front hidden. Board 4, the current
            // boss, and every later board turn black with front shown.
            BossStateManager.Instance.boss_state.id = 5;
            Show(play, SceneManager.OTHER_STATE.O_BOSS);
            OtherEnemyBoard[] boards = Boards<OtherEnemyBoard>(Play.Get<OtherBossManager>().content);
            for (int i = 0; i < 21; i++) {
                OtherEnemyBoard b = boards[i];
                Assert.Equal(i >= 4, b.front.activeSelf);
                Assert.Equal(i >= 4 ? Color.black : Color.white, b.teki.color);
                Assert.Equal(i >= 4 ? Color.black : Color.white, b.anime.color);
            }
        }
    }

    [Fact]
    public void DaysRunNewestFirstAndTodaysRowFollowsMoney() {
        using (var play = new Play()) {
            var daily = GameManager.Instance.p_state.daily;
            daily[DateTime.Today.AddDays(-3)] = new BigInt(300);
            daily[DateTime.Today.AddDays(-1)] = new BigInt(200);
            Show(play, SceneManager.OTHER_STATE.O_DATE);

            DailyClass[] rows = Boards<DailyClass>(Play.Get<OtherDataManager>().content);
            Assert.Equal(new[] { "本日", DateTime.Today.AddDays(-1).ToString("MM/dd"), DateTime.Today.AddDays(-3).ToString("MM/dd") },
                rows.Select(r => Play.Shown(r.day)));
            Assert.Equal(new[] { "200", "300" }, rows.Skip(1).Select(r => Play.Shown(r.value)));

            // Only today's row changes after AddMoney. Within 0.1 s it shows the formatted daily
            // total for today, while yesterday's 200 is left alone.
            GameManager.Instance.AddMoney(new BigInt(5, 6));
            play.Wait(0.1f);
            string today = Play.Shown(rows[0].value);
            Assert.StartsWith("5,000,0", today);
            Assert.Equal(Play.Strip(daily[DateTime.Today].GetStr(false, false)), today);
            Assert.Equal("200", Play.Shown(rows[1].value));
        }
    }
}
