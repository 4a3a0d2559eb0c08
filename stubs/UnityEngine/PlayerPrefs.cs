// Stand-in for Unity's UnityEngine.PlayerPrefs (engine API): kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        sealed class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        // Loaded from the file at first use.
        static Store Data {
            get {
                if (store == null) {
                    try {
                        store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null;
                    } catch (JsonException e) {
                        Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
                    }
                    store = store ?? new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value; }

        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void SaveIfUsed() { if (store != null) Save(); }

        internal static void Reset() { store = null; }
    }
}
