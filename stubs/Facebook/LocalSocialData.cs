// Stand-in for the Facebook SDK's servers: the local player's profile and friends, read from a small JSON file (not the real SDK).
// File: env var SOCIAL_DATA_FILE, default "social.json" in the current directory; shape
// {"me": {"id": "...", "name": "...", "picture": {"data": {"url": "..."}}}, "friends": [ {same fields}, ... ]}.
// Missing file: no friends, and the profile holds only the local id.
// The phone's kept login: the access token in "facebook_token.json" beside that file, until logout.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
    // stand-in only
    internal static class LocalSocialData
    {
        const string LocalId = "local-player";

        static string DataFile()
        {
            string file = Environment.GetEnvironmentVariable("SOCIAL_DATA_FILE");
            if (string.IsNullOrEmpty(file))
            {
                file = "social.json";
            }
            return file;
        }

        static JObject Load()
        {
            string file = DataFile();
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        static string TokenFile()
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataFile())), "facebook_token.json");
        }

        // The token kept from an earlier login, or null.
        internal static AccessToken KeptToken()
        {
            if (!File.Exists(TokenFile()))
            {
                return null;
            }
            JObject kept = JObject.Parse(File.ReadAllText(TokenFile()));
            return new AccessToken((string)kept["access_token"], (string)kept["user_id"]);
        }

        // Keeps the token (null: forgets it).
        internal static void KeepToken(AccessToken token)
        {
            if (token == null)
            {
                File.Delete(TokenFile());
                return;
            }
            File.WriteAllText(TokenFile(), new JObject { ["access_token"] = token.TokenString, ["user_id"] = token.UserId }.ToString());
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
