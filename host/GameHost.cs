// Does the engine's part around the game: registers the scenes and prefabs, builds the first
// scene, runs frames at a fixed step and turns commands into taps, keys and waits.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Marks an object that takes the taps of what it lies over while it is active: the objects named in
// `over` and what they hold, the whole screen when `over` is empty, else its earlier siblings.
public class Cover : MonoBehaviour {
    public string[] over;

    public bool Covers(Transform target) {
        for (Transform t = target; t != null; t = t.parent) if (t == transform) return false;
        for (Transform t = target; t != null; t = t.parent) {
            if (over == null ? t.parent == transform.parent && t.GetSiblingIndex() < transform.GetSiblingIndex() : over.Length == 0 || over.Contains(t.name)) return true;
        }
        return false;
    }
}

public class GameHost {
    public const float FrameStep = 1f / 30f;
    public bool Paced;

    public void Boot() {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Splash");
        Frames(FrameStep);
    }

    // Runs frames for that much game time, keeping pace with the clock when Paced.
    public void Frames(float seconds) {
        DateTime start = DateTime.Now;
        int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
        for (int i = 1; i <= n && !Engine.QuitRequested; i++) {
            Engine.Step(FrameStep);
            if (!Paced) continue;
            TimeSpan ahead = start.AddSeconds(i * FrameStep) - DateTime.Now;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
    }

    // The n-th (from 1) active object of that name, in hierarchy order.
    public GameObject Find(string name, int n = 1) {
        return Engine.Scene().Where(t => t.gameObject.name == name).Skip(n - 1).FirstOrDefault()?.gameObject;
    }

    static T Handler<T>(GameObject go) where T : class {
        for (Transform t = go.transform; t != null; t = t.parent) {
            T h = t.GetComponents<T>().FirstOrDefault();
            if (h != null) return h;
        }
        return null;
    }

    // Whether a raycast filter on the object or above it, or an active cover over it, takes its taps.
    static bool Blocked(GameObject go) {
        for (Transform t = go.transform; t != null; t = t.parent) {
            if (t.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(Vector2.zero, null))) return true;
        }
        return UnityEngine.Object.FindObjectsOfType<Cover>().Any(c => c.Covers(go.transform));
    }

    // A tap: the nearest button's onClick, unless something takes the tap first.
    public bool Click(string name, int n = 1) {
        GameObject go = Find(name, n);
        if (go == null || Blocked(go)) return false;
        Button b = Handler<Button>(go);
        if (b == null || !b.enabled || !b.interactable) return false;
        Engine.Run(b.onClick.Invoke);
        return true;
    }

    public string Command(string line) {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string arg = w.Length > 1 ? w[1] : null;
        GameObject go = arg == null ? null : Find(arg, w.Length > 2 ? int.Parse(w[2]) : 1);
        var data = new PointerEventData(null);
        string result = "ok";
        switch (w[0]) {
            case "click":
                if (!Click(arg, w.Length > 2 ? int.Parse(w[2]) : 1)) result = "no tap on " + arg;
                break;
            case "press":
            case "release":
            case "drag":
                if (go == null || Blocked(go)) { result = "no touch on " + arg; break; }
                Engine.Run(() => {
                    if (w[0] == "press") Handler<IPointerDownHandler>(go)?.OnPointerDown(data);
                    if (w[0] == "release") Handler<IPointerUpHandler>(go)?.OnPointerUp(data);
                    if (w[0] != "drag") return;
                    Handler<IBeginDragHandler>(go)?.OnBeginDrag(data);
                    Frames(FrameStep);
                    Handler<IEndDragHandler>(go)?.OnEndDrag(data);
                });
                break;
            case "key": Input.Press(Enum.Parse<KeyCode>(arg, true)); break;
            case "wait": Frames(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return "ok\n";
            case "screen": return Screen();
            case "pause": Engine.SendToAll("OnApplicationPause", true); break;
            case "resume": Engine.SendToAll("OnApplicationPause", false); break;
            case "quit": Application.Quit(); break;
            default: return "commands: click NAME [N], press NAME, release NAME, drag NAME, key KEYCODE, wait SECONDS, screen, pause, resume, quit\n";
        }
        Frames(FrameStep);
        return result + "\n";
    }

    // Active objects that show a text or take a tap, indented by depth, then the music and the banner.
    public string Screen() {
        var sb = new StringBuilder();
        foreach (Transform t in Engine.Scene()) {
            Text text = t.GetComponent<Text>();
            Button button = t.GetComponent<Button>();
            if (text == null && button == null) continue;
            int depth = 0;
            for (Transform p = t.parent; p != null; p = p.parent) depth++;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            if (text != null) sb.Append(" \"").Append(Regex.Replace(text.text, "<[^>]*>", "").Replace("\n", "\\n")).Append('"');
            if (button != null && button.enabled && !Blocked(t.gameObject)) sb.Append(" [tap]");
            sb.Append('\n');
        }
        AudioSource music = UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.loop && a.isPlaying);
        sb.Append("music: ").Append(music != null ? music.clip.name : "none");
        sb.Append(", banner: ").Append(IMobileSdkAdsUnityPlugin.BannerVisible ? "shown" : "hidden").Append('\n');
        return sb.ToString();
    }
}
