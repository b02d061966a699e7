// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as a JSON file (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;

        // The file comes from the PLAYERPREFS_FILE environment variable, else playerprefs.json in the current folder.
        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    string path = FilePath;
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
                    if (store == null)
                    {
                        store = new Store();
                    }
                }
                return store;
            }
        }

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
        }

        // Also forgets what was read from the file, so a test starts clean.
        public static void DeleteAll()
        {
            store = new Store();
        }

        /// <summary>
        /// This stub writes only when Save is called, directly or through Application.Quit, while
        /// Unity also saves on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        // stand-in only: drops the values in memory; the next use reads the file again (a restart of the game).
        public static void Reload()
        {
            store = null;
        }
    }
}
