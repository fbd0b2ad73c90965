// Stand-in for the engine's player loop: scenes and prefabs registered by the host, messages
// (Awake, Start, Update, OnDestroy, OnApplicationPause, OnApplicationQuit) found by name on the most
// derived class that declares them, coroutines, deferred destroys and scene loads, and the settings
// that the host and the tests choose.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        // Settings.
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "save");
        public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public static bool Offline;

        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; private set; }
        static bool quitPending;
        public static int FrameCount { get; private set; }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool creatingTemplate;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string name, bool additive)> loadQueue = new List<(string, bool)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static int building;
        // Per-frame work that is tied to no object (UniRx's ObserveEveryValueChanged), after the Updates.
        internal static event Action EveryFrame;

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static void RegisterPrefab(string path, Func<GameObject> factory) { prefabs[path] = factory; }

        // The template that stands for a prefab: never in the scene, instantiated through its factory.
        public static GameObject Prefab(string path) {
            if (templates.TryGetValue(path, out GameObject t)) return t;
            if (!prefabs.TryGetValue(path, out Func<GameObject> factory)) return null;
            creatingTemplate = true;
            try { t = new GameObject(path.Substring(path.LastIndexOf('/') + 1)); } finally { creatingTemplate = false; }
            t.factory = factory;
            return templates[path] = t;
        }

        internal static GameObject Instantiate(GameObject original) {
            GameObject go = Build(original.factory);
            go.name = original.name + "(Clone)";
            return go;
        }

        // Runs a builder with Awake held back until everything it makes exists.
        public static T Build<T>(Func<T> builder) {
            building++;
            T result;
            try { result = builder(); } finally { building--; }
            if (building == 0) DrainAwake();
            return result;
        }

        public static void LoadScene(string name) { LoadNow(name, false); }

        static void LoadNow(string name, bool additive) {
            if (!additive) {
                foreach (Transform t in roots.ToArray()) if (!t.gameObject.keep) DestroyNow(t.gameObject);
            }
            if (!scenes.TryGetValue(name, out Action builder)) {
                Debug.LogError("scene not registered: " + name);
                return;
            }
            Build(() => { builder(); return 0; });
        }

        internal static void QueueLoad(string name, bool additive) { loadQueue.Add((name, additive)); }
        internal static void QueueDestroy(Object o) { if (o) destroyQueue.Add(o); }
        internal static void RequestQuit() { quitPending = true; }

        internal static void Awake(MonoBehaviour mb) {
            if (building > 0) { awakeQueue.Add(mb); return; }
            if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static void DrainAwake() {
            while (awakeQueue.Count > 0) {
                MonoBehaviour mb = awakeQueue[0];
                awakeQueue.RemoveAt(0);
                Awake(mb);
            }
        }

        internal static void AwakeUnder(GameObject go) {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Awake(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name, params Type[] args) {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType) {
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            }
            return messages[(type, name)] = m;
        }

        static void Send(MonoBehaviour mb, string message, params object[] args) {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (m == null) return;
            Run(() => m.Invoke(mb, args));
        }

        // Runs a script's code as the engine does (a message, a coroutine's step, a tap's handler):
        // a throw is logged as an error and the game goes on.
        public static void Run(Action script) {
            try { script(); } catch (Exception e) {
                if (e is TargetInvocationException) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(e.ToString());
            }
        }

        // Active, live objects of the scene in hierarchy order; prefab templates are never among them.
        public static IEnumerable<Transform> Scene() {
            return roots.ToArray().SelectMany(r => r.Walk(false, false)).Where(t => !t.gameObject.destroyed);
        }

        internal static IEnumerable<Component> LiveComponents(Type type) {
            return Scene().SelectMany(t => t.gameObject.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co) {
            bool more = false;
            Run(() => more = co.routine.MoveNext());
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.waitFor = null;
            co.resumeFrame = FrameCount + 1;
            co.resumeTime = 0;
            // Any other yielded value resumes on the next frame, whereas Unity resumes a
            // WaitForEndOfFrame later in the same frame.
            if (y is WaitForSeconds w) co.resumeTime = Time.timeExact + w.seconds;
            else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested, null);
            else if (y is Coroutine || y is WWW) co.waitFor = y;
        }

        static void Finish(Coroutine co) {
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co) {
            if (FrameCount < co.resumeFrame || Time.timeExact < co.resumeTime) return false;
            if (co.waitFor is Coroutine c) return c.done;
            if (co.waitFor is WWW www) return www.isDone;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.owner == owner && (methodName == null || co.methodName == methodName)) Finish(co);
            }
        }

        internal static void StopCoroutinesUnder(GameObject go) {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) StopCoroutines(mb, null);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy; }

        // One frame: pending Starts, Updates, coroutines, queued scene loads, then queued destroys.
        public static void Step(float deltaTime) {
            FrameCount++;
            Time.Advance(deltaTime);
            bool again = true;
            while (again) {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray()) {
                    if (mb.started || !mb.enabled || !Live(mb)) continue;
                    mb.started = true;
                    again = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) {
                if (mb.started && mb.enabled && Live(mb)) Send(mb, "Update");
            }
            Run(() => EveryFrame?.Invoke());
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) Finish(co);
                else if (Ready(co)) Advance(co);
            }
            while (loadQueue.Count > 0) {
                var (name, additive) = loadQueue[0];
                loadQueue.RemoveAt(0);
                LoadNow(name, additive);
            }
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (quitPending && !QuitRequested) {
                SendToAll("OnApplicationQuit");
                QuitRequested = true;
            }
        }

        static void DestroyNow(Object o) {
            if (o is Transform t) o = t.gameObject;
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is GameObject go) {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go.transform);
                return;
            }
            var comp = (Component)o;
            comp.gameObject.components.Remove(comp);
            if (o is MonoBehaviour mb) {
                StopCoroutines(mb, null);
                behaviours.Remove(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
        }

        public static void SendToAll(string message, params object[] args) {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb)) Send(mb, message, args);
        }

        // Back to an empty world with the same registrations; the settings stay as they are.
        public static void Reset() {
            foreach (Transform t in roots.ToArray()) DestroyNow(t.gameObject);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loadQueue.Clear();
            awakeQueue.Clear();
            Errors.Clear();
            EveryFrame = null;
            QuitRequested = quitPending = false;
            FrameCount = 0;
            Time.timeExact = 0;
            PlayerPrefs.Reload();
        }
    }

    public static class Time {
        internal static double timeExact;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeExact; } }
        internal static void Advance(float dt) { deltaTime = Math.Max(dt, 0); timeExact += dt; }
    }

    /// <summary>
    /// Only two of Unity's reachability values are defined here; Unity's
    /// ReachableViaCarrierDataNetwork does not exist in this stub.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        /// <summary>
        /// The folder is whatever Engine.DataPath holds, which the host and the tests set, whereas
        /// Unity gives a fixed folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get { return Engine.DataPath; } }
        public static NetworkReachability internetReachability {
            // Reachability comes only from the Engine.Offline switch, not from any real network
            // state as in Unity.
            get { return Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
        public static void Quit() { Engine.RequestQuit(); }
        /// <summary>
        /// The link is only written to the console, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    /// <summary>
    /// Only three key codes are defined, far fewer than Unity's KeyCode has.
    /// </summary>
    public enum KeyCode { None, Escape, E }

    public static class Input {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        // A key given by the host counts as pressed and released during the next frame.
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// A pressed key reads as released in the very frame it reads as pressed, whereas Unity
        /// reports key up on the frame the key is let go.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return pressed.Contains(key); }
        internal static void EndFrame() { pressed.Clear(); }
    }

    public static class Screen {
        /// <summary>
        /// The screen size is fixed at 960 by 540, while Unity returns the size of the actual
        /// window or display.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 540; } }
    }

    public static class Debug {
        public static bool Quiet;
        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write("Error: " + message); }
        static void Write(string line) { if (!Quiet) Console.Error.WriteLine(line); }
    }
}
