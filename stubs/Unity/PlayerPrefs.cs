// Stand-in for the Unity engine: PlayerPrefs, kept in <Folder>/prefs.json; every Set writes the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        private static string folder;
        private static string loadedFrom;
        private static DateTime loadedStamp;
        private static Store store;

        /// The data folder: GAME_DATA_DIR, else ~/.windiscoming, unless set.
        public static string Folder
        {
            get
            {
                if (folder == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    folder = string.IsNullOrEmpty(env)
                        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".windiscoming")
                        : env;
                }
                return folder;
            }
            set
            {
                folder = value;
                store = null;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Folder, "prefs.json"); }
        }

        // The store, read again when the folder or the file changed.
        private static Store Data
        {
            get
            {
                string path = FilePath;
                DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
                // Unlike Unity, which keeps prefs in memory once they are loaded, a new write time
                // on the file makes the next read load it again, so edits made to the file by
                // other programs show up.
                if (store == null || loadedFrom != path || stamp != loadedStamp)
                {
                    store = new Store();
                    if (File.Exists(path))
                    {
                        try
                        {
                            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
                        }
                        catch (JsonException)
                        {
                            Debug.LogError("PlayerPrefs: " + path + " cannot be read; starting empty");
                            store = new Store();
                        }
                    }
                    loadedFrom = path;
                    loadedStamp = stamp;
                }
                return store;
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Folder);
            string path = FilePath;
            File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
            loadedFrom = path;
            loadedStamp = File.GetLastWriteTimeUtc(path);
        }

        private static void Remove(Store s, string key)
        {
            s.strings.Remove(key);
            s.ints.Remove(key);
            s.floats.Remove(key);
        }

        public static void SetString(string key, string value)
        {
            Store s = Data;
            Remove(s, key);
            s.strings[key] = value;
            Write();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.strings.ContainsKey(key) || s.ints.ContainsKey(key) || s.floats.ContainsKey(key);
        }

        public static void Save()
        {
            Data.ToString();
            Write();
        }

        // Drops the cached store so the next use reads the file again.
        internal static void Forget()
        {
            store = null;
        }
    }
}
