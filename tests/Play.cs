// Drives the game through the host's scenes without pacing, on a save folder of its own.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable {
    public readonly GameHost Host = new GameHost();
    readonly string dir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));

    // A first start, on an empty save, up to the story.
    public Play() {
        Engine.DataPath = dir;
        // The ranking server's name points at this machine, where RaidTests start it.
        Engine.HostMap.TryAdd("ranking-server.example", "127.0.0.1:9");
        UnityEngine.Debug.Quiet = true;
        Host.Boot();
        Wait(0.5f);
    }

    // Starts again on the same save, as a returning player does.
    public void Restart() {
        Host.Boot();
        Wait(0.5f);
    }

    public void Wait(float seconds) { Host.Frames(seconds); }

    public void Tap(string name, int n = 1) {
        Assert.True(Host.Click(name, n), "no tap on " + name);
        Wait(GameHost.FrameStep);
    }

    public GameObject Find(string name, int n = 1) { return Host.Find(name, n); }

    public T Text<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    // A text as the screen shows it, without its colour tags.
    public static string Strip(string text) { return Regex.Replace(text, "<[^>]*>", ""); }
    public static string Shown(UnityEngine.UI.Text text) { return Strip(text.text); }
    public string Shown(string name, int n = 1) { return Shown(Find(name, n).GetComponent<UnityEngine.UI.Text>()); }

    // Runs frames until done, failing after that much game time.
    public void WaitFor(Func<bool> done, float seconds) {
        for (float t = 0; !done(); t += GameHost.FrameStep) {
            Assert.True(t < seconds, "timed out");
            Wait(GameHost.FrameStep);
        }
    }

    // Ends the tutorial and opens a screen, as the tab bar does.
    public void Open(SceneManager.STATE state) {
        GameManager.Instance.tutorial_state.EndTutorial();
        SceneManager.ChangeState(state);
        Wait(1.5f);
    }

    public void Dispose() {
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        Engine.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
