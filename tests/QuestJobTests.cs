/*
 * Plays the quest and gauntlet features end to end through scene loads, clicks and the back key.
 * Results are read from GameQuestManager, InfinityGauntletManager, MoneySystem and the main menu's
 * quest badge. A save is seeded by writing PlayerPrefs keys directly before any scene loads.
 * Remote settings come from a temporary JSON file named by REMOTE_SETTINGS_FILE, and that variable
 * is unset in finally. Phone.Run advances game time so that loads, level starts and end screens
 * finish before the next click.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The quests and the gauntlet as a player meets them: a save with a kill quest 5 zombies short and one gauntlet use
// left; the game starts at the splash, a level is played from the map, the gauntlet is used, the kill quest is
// announced, and back on the main menu its badge leads to the quest menu where the reward is claimed.
public class QuestJobTests
{
    /// <summary>
    /// The badge belongs to MainMenu.Instance, so this only works while a main menu exists.
    /// </summary>
    static GameObject Badge()
    {
        return MainMenu.Instance.questNotification;
    }

    static string BadgeCount()
    {
        // Passing true also searches inactive children, so the count can be read even while its
        // text object is hidden.
        return Badge().GetComponentInChildren<TextMeshProUGUI>(true).text;
    }

    [Fact]
    public void AKillQuestFinishedInALevelIsAnnouncedBadgedAndClaimedAndTheGauntletSpendsItsLastUse()
    {
        Game.Fresh();
        PlayerPrefsManager.SetPassIntro(true);
        // One use left, so a single press must bring the count to zero and hide the button.
        PlayerPrefs.SetInt("infinity_gauntlet_times_left", 1);
        // Saved quest state as JSON: progress 95 on target index 0 with none of the four targets
        // rewarded; the tapping loop below stops once progress reaches 100.
        PlayerPrefs.SetString("quest_kill_zombies", "{\"CurrentProgressValue\":95.0,\"QuestTargetsRewarded\":[false,false,false,false],\"CurrentTargetIndex\":0}");
        SceneManager.LoadScene("Splash");
        // Fifteen seconds covers the splash and the move on; with the intro marked passed it must
        // land on MainMenu.
        Phone.Run(15);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // No quest is finished yet, so the badge starts hidden.
        Assert.False(Badge().activeSelf);

        Game.OpenLevel1();
        Assert.True(Phone.Click("ButtonStartGame"));
        // Eleven seconds lets the level start before the gauntlet button is looked up.
        Phone.Run(11);
        ButtonUseGauntlet gauntlet = UnityEngine.Object.FindObjectOfType<ButtonUseGauntlet>();
        // The button's text shows the saved uses left.
        Assert.Equal("1", gauntlet.textTimeUseLefts.text);
        Assert.True(Phone.Click("ButtonUseGauntlet"));
        Assert.Equal(0, InfinityGauntletManager.Instance.GetGauntletTimesLeft());
        Assert.False(gauntlet.gameObject.activeSelf);

        QuestNotificationAnimationController notification = UnityEngine.Object.FindObjectOfType<QuestNotificationAnimationController>();
        BaseQuestInfoItem kills = GameQuestManager.Instance.QuestItems.Find(quest => quest.id == "kill_zombies");
        // Taps until progress reaches 100, capped at 80 rounds so a quest that never moves fails
        // the next assertion instead of looping forever.
        for (int i = 0; i < 80 && kills.GetCurrentProgress() < 100; i++)
            Game.TapZombies(0.3f);
        // The notification names the finished target.
        Assert.Equal("Kill 100 zombies", notification.textDescription.text);
        // A further 20 seconds of tapping and 8 of running bring the level to its end screen,
        // where ButtonMenu is clicked.
        Game.TapZombies(20);
        Phone.Run(8);
        Assert.True(Phone.Click("ButtonMenu"));
        Phone.Run(10);
        // The equip menu of the next level is open over the map: back to the main menu.
        for (int i = 0; i < 3 && !MainMenu.Instance.gameObject.activeInHierarchy; i++)
        {
            // Each press closes one layer, and a second of running lets it close before the loop
            // checks the main menu again.
            Phone.Back();
            Phone.Run(1);
        }
        Assert.True(MainMenu.Instance.gameObject.activeInHierarchy);
        // The badge text must equal this count, whatever other quests the level also finished.
        int finished = GameQuestManager.Instance.GetCompletedQuestCount();
        Assert.True(Badge().activeSelf);
        Assert.Equal(finished.ToString(), BadgeCount());

        // Read just before the claim so only the claimed reward is measured.
        int golds = MoneySystem.Instance.GetCurrentGolds();
        Assert.True(Phone.Click("ButtonQuest"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(1);
        Phone.Back();
        Phone.Run(1);

        // The first kill_zombies target pays 500 gold.
        Assert.Equal(golds + 500, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(finished - 1, GameQuestManager.Instance.GetCompletedQuestCount());
        // The badge stays only while another finished quest is left.
        Assert.Equal(finished > 1, Badge().activeSelf);
        // Any exception the game loop caught during the whole play fails the test.
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithTheModeTurnedOffRemotelyTheGauntletButtonHidesThoughUsesAreLeft()
    {
        Game.Fresh();
        string remote = Path.Combine(Path.GetTempPath(), "tests_remote_settings_gauntlet_off.json");
        // infinity_mode_enable false turns the gauntlet mode off remotely.
        File.WriteAllText(remote, "{\"infinity_mode_enable\":false}");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", remote);
        try
        {
            PlayerPrefs.SetInt("infinity_gauntlet_times_left", 2);
            new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
            // A tenth of a second lets RemoteSettingsConfig read the file before the button
            // exists.
            Phone.Run(0.1f);
            GameObject go = new GameObject("ButtonUseGauntlet");
            // The object starts inactive so the button component and its text are both set before
            // it wakes; it decides whether to show when it is activated.
            go.SetActive(false);
            go.AddComponent<UnityEngine.UI.Button>();
            go.AddComponent<ButtonUseGauntlet>().textTimeUseLefts = Make.Text("Text", go.transform, "");
            go.SetActive(true);
            Phone.Run(0.1f);

            // The button hid itself even though two uses are saved.
            Assert.False(go.activeSelf);
            Assert.False(Phone.Click("ButtonUseGauntlet"));
            // The refused click spent nothing: both uses remain.
            Assert.Equal(2, InfinityGauntletManager.Instance.GetGauntletTimesLeft());
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        }
    }

    [Fact]
    public void TheBadgeCountsTheFinishedQuestsEachTimeTheMainMenuShows()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.False(Badge().activeSelf);
        GameObject boss = new GameObject("Boss");
        // Inactive, so the BaseBoss never runs; it only serves as the dead enemy of the event.
        boss.SetActive(false);
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = boss.AddComponent<BaseBoss>() });
        // Together the boss kill and this level win finish the two quests the badge must count.
        GlobalEventsTrigger.TriggerEventOnPlayerCompleteStage(false);

        // Called directly, as showing the main menu does, so the badge is recounted without
        // reloading the scene.
        MainMenu.Instance.OnMenuBecameVisible();

        Assert.True(Badge().activeSelf);
        Assert.Equal("2", BadgeCount());
    }
}
