// Stand-in for the Facebook SDK's servers: the local player's profile and friends, read from a small JSON file (not the real SDK).
// File: env var SOCIAL_DATA_FILE, default "social.json" in the current directory; shape
// {"me": {"id": "...", "name": "...", "picture": {"data": {"url": "..."}}}, "friends": [ {same fields}, ... ]}.
// Missing file: no friends, and the profile holds only the local id.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
    // stand-in only
    internal static class LocalSocialData
    {
        const string LocalId = "local-player";

        static JObject Load()
        {
            string file = Environment.GetEnvironmentVariable("SOCIAL_DATA_FILE");
            if (string.IsNullOrEmpty(file))
            {
                file = "social.json";
            }
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        internal static JObject Me()
        {
            JObject me = Load()["me"] as JObject ?? new JObject();
            if (me["id"] == null)
            {
                me["id"] = LocalId;
            }
            return me;
        }

        internal static JArray Friends()
        {
            return Load()["friends"] as JArray ?? new JArray();
        }

        internal static string PlayerId()
        {
            return (string)Me()["id"];
        }

        internal static string PlayerName()
        {
            return (string)Me()["name"] ?? string.Empty;
        }
    }
}
