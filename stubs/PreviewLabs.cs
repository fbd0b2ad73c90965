// Stand-in for PreviewLabs.PlayerPrefs, a file-based key store: its keys live in a file under
// Application.persistentDataPath, which DeleteAll removes.
using System.IO;

namespace PreviewLabs {
    public static class PlayerPrefs {
        public static void DeleteAll() {
            string file = Path.Combine(UnityEngine.Application.persistentDataPath, "PreviewLabsPlayerPrefs.txt");
            if (File.Exists(file)) File.Delete(file);
        }
    }
}
