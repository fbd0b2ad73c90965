// The raid page with the ranking server, 無双斬's loop, stamina refill, the server down.
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaidTests {
    // The ranking server (or nothing) on a free loopback port, the game's host name mapped to it.
    sealed class Server : IDisposable {
        /// <summary>
        /// A listener on port 0 gets a free port from the system and releases it, so the server can
        /// bind that port.
        /// </summary>
        const string Name = "ranking-server.example";
        public readonly int Port;
        readonly Process proc;
        public Server(bool up = true) {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Engine.HostMap[Name] = "127.0.0.1:" + Port;
            // With up false the name points at a port nothing listens on, and requests to it fail.
            if (!up) return;
            proc = Process.Start(new ProcessStartInfo("dotnet", "RankingServer.dll " + Port) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
            // Blocks until the server prints its first line.
            Assert.StartsWith("listening on", proc.StandardOutput.ReadLine());
        }
        public void Post(string form) {
            using (var c = new HttpClient()) c.PostAsync($"http://127.0.0.1:{Port}/cgi-bin/sp_btl/add.cgi", new StringContent(form, null, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
        }
        public void Dispose() {
            Engine.HostMap.Remove(Name);
            // Kills the whole process tree and waits for it to exit.
            if (proc != null) { proc.Kill(true); proc.WaitForExit(); }
        }
    }

    static void Until(Play play, Func<bool> done) {
        // Each round runs 0.1 seconds of game time and sleeps 50 ms of real time so server replies
        // can arrive, for up to 100 rounds.
        for (int i = 0; i < 100 && !done(); i++) { play.Wait(0.1f); Thread.Sleep(50); }
        Assert.True(done());
    }

    static PlayerState P => GameManager.Instance.p_state;
    static RaidBossStateClass Boss => BossStateManager.Instance.raid_boss_state;
    /// <summary>
    /// The latest raid week that has already started.
    /// </summary>
    static RaidList Week => CsvManager.ReadRaidList().Last(l => l.start <= DateTime.Now);
    static string Top => Play.Get<RaidReferManager>().top_user[0].text;

    // Taps 無双斬 on full stamina, reads the kills off its popup and closes it.
    static int Musou(Play play) {
        // A stamina date an hour back counts as full stamina; one frame applies it before the tap.
        P.StaminaDate = DateTime.Now.AddHours(-1);
        play.Wait(GameHost.FrameStep);
        play.Tap("musou");
        // The slash spends all stamina.
        Assert.Equal(0, P.Stamina);
        int kills = int.Parse(Regex.Match(play.Shown("konkai"), "今回、(\\d+)体").Groups[1].Value);
        play.Tap("result_close");
        play.Wait(0.5f);
        return kills;
    }

    [Fact]
    public void RaidPageSyncsRankingSlashesRecoversAndFights() {
        using (new Server())
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.RAID);
            Until(play, () => play.Shown("rank") == "1位");
            Assert.Equal(new[] { Week.id == 1 ? "巨猫人ニャーズ" : "海の魔物クラーケン", "Lv.1出現!!", "10,000", "0 SP", "0体討伐" },
                new[] { "boss_name", "level", "hp", "point", "top1" }.Select(n => n == "top1" ? Top : play.Shown(n)));
            Assert.StartsWith(Week.start.ToString("MM月dd日HH:mm") + "\n〜", play.Shown("term"));
            Boss.hp.Set(1);
            int kills = Musou(play);
            // Each kill raises the level by one from level 1.
            Assert.True(kills > 0 && Boss.level == 1 + kills);
            Until(play, () => Top == kills + "体討伐");
            int stone = P.Stone;
            play.Tap("fight");
            Assert.StartsWith("スタミナが足りません", play.Shown("mes"));
            // Refilling costs 100 stones and brings stamina to 3.
            play.Tap("zen");
            Assert.Equal((stone - 100, 3), (P.Stone, P.Stamina));
            play.Tap("recover_close");
            play.Wait(0.5f);
            play.Tap("fight");
            play.Wait(1f);
            // Entering the fight spends one stamina.
            Assert.Equal((SceneManager.STATE.RAID_BATTLE, 2), (SceneManager.Instance.state, P.Stamina));
        }
    }

    [Fact]
    public void LastWeeksResultPopupGivesItsRewards() {
        using (var server = new Server())
        using (var play = new Play()) {
            // A record dated a week ago, with 100 kills.
            server.Post($"u={P.UUID}&a=cat_island&c=100&t={DateTimeOffset.UtcNow.AddDays(-7).ToUnixTimeSeconds()}");
            // 3 − id swaps week ids 1 and 2, so the saved boss belongs to the other week; opening
            // the page resets it to level 1.
            BossStateManager.Instance.raid_boss_state = new RaidBossStateClass(3 - Week.id) { level = 101 };
            int stone = P.Stone;
            play.Open(SceneManager.STATE.RAID);
            Until(play, () => play.Find("receive") != null);
            Assert.Equal(1, Boss.level);
            Assert.Equal(new[] { "1位", "100体", "1001000SP", "10000ダイヤ" },
                new[] { "rank", "count", "point", "medal" }.Select(n => play.Shown("raid_result_" + n)));
            play.Tap("receive");
            Assert.Equal((stone + 10000, "1,001,000 SP", false), (P.Stone, play.Shown("point"), P.IsRaidResult));
        }
    }

    [Fact]
    public void MusouStopsAtUnbeatableHpAndRestoresItOnAFirstTryFailure() {
        using (new Server(false))
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.RAID);
            Boss.hp.Set(1);
            Boss.max_hp.Set(1);
            int kills = Musou(play);
            Assert.True(kills > 0 && Boss.level == 1 + kills && Boss.hp.IsEqual(Boss.max_hp));
            // Kill l, counted from 0, pays 200 + l SP; three kills, for example, give 200 + 201 +
            // 202 = 603.
            Assert.Equal(Enumerable.Range(0, kills).Sum(l => 200 + l) + " SP", play.Shown("point"));
            Assert.Equal(0, Musou(play));
            // Summons and HP-cut bombs at level 3 leave under half the HP, and that HP is under twice the attack.
            int[] items = BossStateManager.Instance.raid_item.index;
            items[0] = items[1] = items[4] = items[7] = 3;
            Assert.True(Musou(play) > 0);
            // The HP is set far beyond reach, so the loop fails on its first try and must leave HP
            // and level as they were.
            Boss.hp.Set(1f, 30);
            var (hp, level) = (new BigInt(Boss.hp), Boss.level);
            Assert.Equal(0, Musou(play));
            Assert.True(Boss.hp.IsEqual(hp) && level == Boss.level);
        }
    }

    [Fact]
    public void StaminaRefillsByThreeMinutesAndRecoveryNeedsDiamonds() {
        using (new Server(false))
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.RAID);
            foreach (var (sec, st, rest) in new[] { (-1, 3, "00:00"), (179, 2, "02:59"), (180, 1, "00:00"), (359, 1, "02:59"), (360, 0, "00:00") }) {
                // Each case sets the stamina date sec seconds ahead, plus half a second to keep it
                // off a whole-second boundary; every 180 seconds ahead takes one stamina.
                P.StaminaDate = DateTime.Now.AddSeconds(sec + 0.5);
                play.Wait(GameHost.FrameStep);
                Assert.Equal((st, rest), (P.Stamina, play.Shown("rest_time")));
            }
            P.Stone = 99;
            play.Tap("kaihuku");
            play.Tap("zen");
            // With 99 stones the 100-stone refill is refused, and nothing is spent.
            Assert.Equal(("ダイヤが足りません", 99, 0), (play.Shown("mes")[..9], P.Stone, P.Stamina));
            play.Tap("kou");
            play.Wait(1f);
            Assert.Equal(SceneManager.SHOP_STATE.S_PAYMENT, SceneManager.Instance.s_state);
        }
    }

    [Fact]
    public void WithTheServerDownThePageAndTheLoopAgreeOnTheKillsOfTheItemsLevel() {
        using (new Server(false))
        using (var play = new Play()) {
            BossStateManager.Instance.raid_item.index[2] = 3;
            CharaStateManager.Instance.chara[0].calculated = new BigInt(1, 40);
            play.Open(SceneManager.STATE.RAID);
            // Real time is given so the request to the server that is down can finish failing.
            Thread.Sleep(500);
            // With power 10⁴⁰ and item slot 2 at 3, both the page and the loop count 400 kills.
            Assert.Equal("400", play.Shown("max_taoseru"));
            Assert.Equal(400, Musou(play));
            // With no server reply the rank shows "-位".
            Assert.Equal("-位", play.Shown("rank"));
        }
    }
}
