// Stand-in for Unity Remote Settings: RemoteSettings (not the real service). A fetch reads the keys
// from a local JSON file (path from REMOTE_SETTINGS_FILE, default remote_settings.json in the
// current directory); it runs on the next frame after a handler subscribes to Updated, and then
// raises Updated. Without a fetch or a key, the getters return their defaults.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated
        {
            add
            {
                RemoteSettingsRunner runner = RemoteSettingsRunner.Get();
                runner.updated += value;
                runner.RequestFetch();
            }
            remove
            {
                RemoteSettingsRunner runner = RemoteSettingsRunner.Current;
                if (runner != null)
                {
                    runner.updated -= value;
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            JToken token = Find(key);
            return token != null && token.Type == JTokenType.Integer ? (int)token : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            JToken token = Find(key);
            return token != null && token.Type == JTokenType.String ? (string)token : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            JToken token = Find(key);
            return token != null && token.Type == JTokenType.Boolean ? (bool)token : defaultValue;
        }

        static JToken Find(string key)
        {
            RemoteSettingsRunner runner = RemoteSettingsRunner.Current;
            return runner != null && runner.values != null ? runner.values[key] : null;
        }

        internal static JObject Fetch()
        {
            string path = Environment.GetEnvironmentVariable("REMOTE_SETTINGS_FILE");
            if (string.IsNullOrEmpty(path))
            {
                path = "remote_settings.json";
            }
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }
    }
}
