// Stand-in for the engine's Resources and the assets it returns: tables as TextAsset, PNG images
// as Sprite (size from the PNG header), sounds as AudioClip, prefabs from the host's registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public class Sprite : Object {
        public Rect rect { get; internal set; }
    }

    public class AudioClip : Object { }

    public static class Resources {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type) {
            if (type == typeof(GameObject)) return Engine.Prefab(path);
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object found)) return found;
            string[] endings = type == typeof(TextAsset) ? new[] { ".csv", ".txt" }
                : type == typeof(Sprite) ? new[] { ".png" } : new[] { ".wav", ".ogg", ".mp3" };
            string file = endings.Select(e => Path.Combine(Engine.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
            return cache[key] = file == null ? null : Read(file, type);
        }

        public static T[] LoadAll<T>(string folder) where T : Object {
            string dir = Path.Combine(Engine.ResourcesPath, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => Load<T>(Path.GetRelativePath(Engine.ResourcesPath, Path.ChangeExtension(f, null))))
                .Where(a => a != null).ToArray();
        }

        static Object Read(string file, Type type) {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) };
            // A sound is only given its name and the file's contents are never read, so the clip
            // carries none of the audio data a Unity AudioClip holds.
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            byte[] head = new byte[24];
            using (FileStream s = File.OpenRead(file)) s.ReadExactly(head, 0, 24);
            int width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
            int height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
            return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
        }

        /// <summary>
        /// The body is empty and nothing is returned, while Unity's version frees assets that
        /// nothing references and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class PlayerPrefsException : Exception {
        public PlayerPrefsException(string message) : base(message) { }
    }

    // Keys are kept in a file under Application.persistentDataPath.
    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values {
            get {
                if (values != null) return values;
                values = System.IO.File.Exists(File)
                    ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                    : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }
}
