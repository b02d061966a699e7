using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The social side from the start: the Google Play sign-in that opens the profiles' database, the Facebook login and
// invite of the daily bonus (paid as the remote settings say), the friends' pictures at their highest stage on the
// map, the player's profile saved when a level is won, the cloud messages' token, and the remote tuning values.
public class SocialJobTests : IDisposable
{
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "social_job_" + Environment.ProcessId);
    static readonly string Database = Path.Combine(Dir, "database.json");

    // The local files the stand-ins read: the player and his friends (a picture each), their saved profiles, the
    // remote settings.
    static void Files(string friendsJson, string profilesJson, string remoteJson)
    {
        Directory.CreateDirectory(Dir);
        Picture("ann.png", 50);
        Picture("bob.png", 64);
        File.WriteAllText(Path.Combine(Dir, "social.json"), "{\"me\": {\"id\": \"1001\", \"name\": \"Me\", \"picture\": {\"data\": {\"url\": \"" + Url("me.png") + "\"}}}, \"friends\": " + friendsJson + "}");
        File.WriteAllText(Database, profilesJson);
        File.WriteAllText(Path.Combine(Dir, "remote.json"), remoteJson);
        Environment.SetEnvironmentVariable("SOCIAL_DATA_FILE", Path.Combine(Dir, "social.json"));
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_URL", new Uri(Database).AbsoluteUri);
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", Path.Combine(Dir, "remote.json"));
    }

    static string Url(string file)
    {
        return new Uri(Path.Combine(Dir, file)).AbsoluteUri;
    }

    static string Friend(string id, string name, string picture)
    {
        return "{\"id\": \"" + id + "\", \"name\": \"" + name + "\", \"picture\": {\"data\": {\"url\": \"" + picture + "\"}}}";
    }

    static string Profile(string id, int stage)
    {
        return "\"" + id + "\": {\"fbid\": \"" + id + "\", \"name\": \"old\", \"picture\": \"old\", \"highest_stage\": " + stage + ", \"highest_level\": 1, \"total_score\": 1000}";
    }

    // A PNG header of a square picture this many pixels wide.
    static void Picture(string file, int size)
    {
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        png[19] = (byte)size;
        png[23] = (byte)size;
        File.WriteAllBytes(Path.Combine(Dir, file), png);
    }

    static JObject Saved(string id)
    {
        return (JObject)JObject.Parse(File.ReadAllText(Database))["user-profile"]?[id];
    }

    // The widths of the pictures shown over a stage's button on the map.
    static int[] Shown(int stage)
    {
        FriendAvatars friends = UnityEngine.Object.FindObjectOfType<MapMenuSocial>().StageAvatars[stage - 1];
        return friends.avatars.Where(a => a.gameObject.activeSelf).Select(a => a.avatar.sprite.texture.width).ToArray();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SOCIAL_DATA_FILE", null);
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_URL", null);
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        File.Delete(Path.Combine(Dir, "facebook_token.json"));
    }

    [Fact]
    public void FromTheStartTheInvitePaysTheRemoteRubiesTheMapShowsTheFriendsAtTheirStagesAndAWinSavesTheProfile()
    {
        Game.Fresh();
        Files("[" + Friend("2002", "Ann", Url("ann.png")) + ", " + Friend("3003", "Bob", Url("bob.png")) + "]",
            "{\"user-profile\": {" + Profile("2002", 2) + ", " + Profile("3003", 3) + "}}", "{\"invite_fb_ruby\": 25}");
        PlayerPrefsManager.SetPassIntro(true);
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.ToString("MMddyyyy"));
        SceneManager.LoadScene("Splash");
        Phone.Run(12);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Assert.True(Phone.Click("ButtonDailyBonus"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonFacebook"));
        Phone.Run(1);
        Assert.Equal(50, MoneySystem.Instance.GetCurrentRubys());
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonFacebook"));
        Phone.Run(1);
        Assert.Equal(75, MoneySystem.Instance.GetCurrentRubys());
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Back();

        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Phone.Back();
        Phone.Run(1);
        Assert.Equal(new[] { 50 }, Shown(2));
        Assert.Equal(new[] { 64 }, Shown(3));
        Assert.Empty(Shown(1));

        Game.OpenLevel1();
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
        Game.TapZombies(25);
        Phone.Run(8);
        Assert.True(Game.Shown<VictoryMenu>());

        JObject me = Saved("1001");
        Assert.Equal("Me", (string)me["name"]);
        Assert.Equal(PlayerPrefsManager.GetInt("level_record_1_1_score"), (long)me["total_score"]);
        Assert.Equal(3, (int)me["scoreData"]["scores"][0]["stars"]);
        Assert.Equal(PlayerPrefs.GetString("fcm_token"), (string)me["fcm_token"]);
        Assert.Equal(2, (int)Saved("2002")["highest_stage"]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // The player's profile as a win saves it: every level's stars and score, their total, under his id, replacing his
    // earlier entry and keeping the others; no id, no entry.
    [Fact]
    public void TheSavedProfileSumsTheScoresOfEveryLevelAndReplacesOnlyThePlayersOwnEntry()
    {
        Game.Fresh();
        Files("[]", "{\"user-profile\": {" + Profile("1001", 1) + ", " + Profile("2002", 2) + "}}", "{}");
        FacebookUser user = new FacebookUser { id = "1001", name = "Me" };
        user.picture.data.url = Url("me.png");
        StageDataCollection data = new StageDataCollection();
        data.stageData.Add(new StageData { index = 1, levelData = new List<LevelData> { new LevelData { index = 1, stars = 3, score = 120 }, null, new LevelData { index = 2, stars = 1, score = 80 } } });
        data.stageData.Add(new StageData { index = 2 });
        data.stageData.Add(null);

        GooglePlayGame.Instance.UpdateUserProfile(user, data, 2, 3);
        JObject me = Saved("1001");
        Assert.Equal(200, (long)me["total_score"]);
        Assert.Equal(new[] { 3, 1 }, me["scoreData"]["scores"].Select(s => (int)s["stars"]));
        Assert.Equal(2, (int)me["highest_stage"]);
        Assert.Equal(3, (int)me["highest_level"]);
        Assert.Equal(Url("me.png"), (string)me["picture"]);
        Assert.Equal(2, (int)Saved("2002")["highest_stage"]);

        GooglePlayGame.Instance.UpdateUserProfile(user, null, 2, 3);
        Assert.Equal(0, (long)Saved("1001")["total_score"]);
        Assert.Empty(Saved("1001")["scoreData"]["scores"]);

        string before = File.ReadAllText(Database);
        GooglePlayGame.Instance.UpdateUserProfile(new FacebookUser(), data, 2, 3);
        Assert.Equal(before, File.ReadAllText(Database));
    }

    // The map groups the friends that have a profile by their highest stage, with the name and picture Facebook gives
    // now; a picture that does not load stays hidden, a stage past the map shows nothing, and a new showing clears
    // the old pictures first.
    [Fact]
    public void TheMapShowsOnlyFriendsWithAProfileGroupedByStageAndClearsTheOldPicturesOnTheNextShowing()
    {
        Game.Fresh();
        Files("[" + Friend("2002", "Ann", Url("ann.png")) + ", " + Friend("3003", "Bob", Url("bob.png")) + ", " + Friend("4004", "Cy", Url("ann.png")) + ", "
            + Friend("5005", "Dee", "http://pictures.invalid/dee.png") + ", " + Friend("6006", "Eve", Url("bob.png")) + "]",
            "{\"user-profile\": {" + Profile("2002", 2) + ", " + Profile("3003", 2) + ", " + Profile("5005", 3) + ", " + Profile("6006", 9) + "}}", "{}");
        SceneManager.LoadScene("MainMenu");
        Phone.Run(2);
        Finder.Instance.socialManager.FBLogin(null);
        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Phone.Back();
        Phone.Run(1);

        Assert.Equal(new[] { 50, 64 }, Shown(2));
        Assert.Empty(Shown(3));
        List<UserProfile> profiles = Finder.Instance.googlePlayGame.facebookFriendProfiles;
        Assert.Equal(new[] { "2002", "3003", "5005", "6006" }, profiles.Select(p => p.fbid));
        Assert.Equal(new[] { "Ann", Url("ann.png") }, new[] { profiles[0].name, profiles[0].picture });

        profiles.RemoveAt(1);
        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Phone.Back();
        Phone.Run(1);
        Assert.Equal(new[] { 50 }, Shown(2));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // An invite that reaches no friend pays nothing and can be tried again; one that reaches a friend pays the
    // rubies once and the button waits out the delay.
    [Fact]
    public void AnInviteWithNoFriendToAskPaysNothingAndAPaidInviteWaitsForTheDelay()
    {
        Game.Fresh();
        Files("[]", "{}", "{\"invite_fb_delay\": 600}");
        PlayerPrefsManager.SetPassIntro(true);
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.ToString("MMddyyyy"));
        SceneManager.LoadScene("Splash");
        Phone.Run(12);
        Assert.True(Phone.Click("ButtonDailyBonus"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonFacebook"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(1);
        int rubies = MoneySystem.Instance.GetCurrentRubys();

        Assert.True(Phone.Click("ButtonFacebook"));
        Phone.Run(1);
        Assert.Equal(rubies, MoneySystem.Instance.GetCurrentRubys());
        Assert.True(DailyBonusMenu.Instance.btnConnectFacebook.interactable);

        Files("[" + Friend("2002", "Ann", Url("ann.png")) + "]", "{}", "{\"invite_fb_delay\": 600}");
        Assert.True(Phone.Click("ButtonFacebook"));
        Phone.Run(1);
        Assert.Equal(rubies + 10, MoneySystem.Instance.GetCurrentRubys());
        Assert.False(DailyBonusMenu.Instance.btnConnectFacebook.interactable);
        Assert.Equal("Next time:\n10:00", DailyBonusMenu.Instance.txtFBMessage.text);
    }

    // The tuning values: defaults at the start, then the remote keys; a missing key keeps its value, the ads switches
    // count only 1 as on, and a first purchase reward that does not parse keeps the old reward.
    [Fact]
    public void RemoteKeysOverwriteTheDefaultsMissingKeysKeepThemAndABadRewardIsIgnored()
    {
        Game.Fresh();
        Files("[]", "{}", "{\"cinema_reward\": 4000, \"admob_enable\": 2, \"first_time_purchase\": \"{gold:\", \"infinity_mode_enable\": false}");
        new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
        Phone.Run(0.1f);

        Assert.Equal(4000, RemoteSettingsConfig.CinemaReward);
        Assert.Equal(3, RemoteSettingsConfig.MiniGameFreeTurn);
        Assert.False(RemoteSettingsConfig.AdmobEnable);
        Assert.True(RemoteSettingsConfig.UnityAdsEnable);
        Assert.False(RemoteSettingsConfig.InfinityModeEnable);
        Assert.Equal(30000, RemoteSettingsConfig.FirstTimePurchaseGolds);
        Assert.Equal(300, RemoteSettingsConfig.FirstTimePurchaseRuby);
    }

    // A friend's profile that cannot be read (here the database file is broken) is reported as none.
    [Fact]
    public void AFriendProfileThatCannotBeReadIsReportedAsNone()
    {
        Game.Fresh();
        Files("[]", "{ broken", "{}");
        int calls = 0;
        UserProfile read = new UserProfile();

        GooglePlayGame.Instance.GetUserProfile(new FacebookUser { id = "2002", name = "Ann" }, profile =>
        {
            calls++;
            read = profile;
        });

        Assert.Equal(1, calls);
        Assert.Null(read);
    }

    // The cloud messages' token is kept for the profile; an empty one keeps the last.
    [Fact]
    public void TheCloudTokenIsKeptAndAnEmptyOneKeepsTheLast()
    {
        Game.Fresh();
        CloudMessageReceiver receiver = new GameObject("CloudMessageReceiver").AddComponent<CloudMessageReceiver>();
        Phone.Run(1);
        string token = PlayerPrefs.GetString("fcm_token");
        Assert.NotEmpty(token);

        receiver.OnTokenReceived(null, new TokenReceivedEventArgs(""));
        Assert.Equal(token, PlayerPrefs.GetString("fcm_token"));
        receiver.OnTokenReceived(null, new TokenReceivedEventArgs("next"));
        Assert.Equal("next", PlayerPrefs.GetString("fcm_token"));
    }
}
