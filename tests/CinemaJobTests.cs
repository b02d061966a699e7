/*
 * Tests the map's cinema area. Watching an ad pays gold, adds to today's view count and starts a
 * countdown clock, which reads CLOSED at the daily limit. State is preset through the saved keys
 * cinema_<MMddyyyy> and cinema_last_view_second. Remote settings are written to a temporary JSON
 * file whose path goes in the REMOTE_SETTINGS_FILE environment variable, which is cleared again in
 * finally.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CinemaJobTests
{
    /// <summary>
    /// The count is kept under one key per calendar day, so a new day starts counting from 0.
    /// </summary>
    static string Today
    {
        get { return "cinema_" + DateTime.Now.ToString("MMddyyyy"); }
    }

    // The game started as the phone starts it, on a save past the tutorial whose daily bonus is taken today.
    static void OpenMainMenu()
    {
        PlayerPrefsManager.SetCompletedLevel(2);
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.ToString("MMddyyyy"));
        SceneManager.LoadScene("Splash");
        Phone.Run(15);
    }

    // The same, on these remote settings.
    static void OpenMainMenu(string remoteSettings)
    {
        // The variable is cleared even when opening fails, so no later test starts with these
        // settings.
        string settings = Path.Combine(Path.GetTempPath(), "cinema_remote_settings.json");
        File.WriteAllText(settings, remoteSettings);
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", settings);
        try
        {
            OpenMainMenu();
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        }
    }

    static string Clock()
    {
        TextMeshProUGUI clock = UnityEngine.Object.FindObjectOfType<AreaCinema>().clockText;
        // Returns null when the clock is hidden, so "no countdown" is told apart from any text the
        // clock shows.
        return clock.gameObject.activeSelf ? clock.text : null;
    }

    /// <summary>
    /// Taps the area, confirms with OK, then gives the ad and the payout 2 seconds.
    /// </summary>
    static void Watch()
    {
        Assert.True(Phone.Click("AreaCinema"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(2);
    }

    [Fact]
    public void WatchingTheCinemaFromTheMapPaysTheGoldRecordsTheViewAndStartsTheCountdown()
    {
        Game.Fresh();
        OpenMainMenu();

        Watch();

        // One view pays 2500 gold and counts 1 for today. The countdown starts in its fifth
        // minute, and the area no longer takes a tap.
        Assert.Equal(2500, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(1, PlayerPrefsManager.GetInt(Today, 0));
        Assert.Equal("CONGRATS", DialogMenu.Instance.txtTitle.text);
        Assert.StartsWith("00:05:", Clock());
        Assert.False(Phone.Click("AreaCinema"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WhenTheCooldownHasRunOutTheCountdownEndsAndTheAreaOpensAgain()
    {
        Game.Fresh();
        // A view 100 seconds ago is still cooling down. The saved second is then moved back to
        // 1000 seconds ago while the menu stays open, so the clock hiding within 2 seconds shows
        // the area reads the saved value again while open.
        PlayerPrefsManager.SetInt("cinema_last_view_second", TimeUtilities.GetTotalSeconds2017() - 100);
        OpenMainMenu();
        Assert.False(Phone.Click("AreaCinema"));
        Assert.StartsWith("00:0", Clock());

        PlayerPrefsManager.SetInt("cinema_last_view_second", TimeUtilities.GetTotalSeconds2017() - 1000);
        Phone.Run(2);

        Assert.Null(Clock());
        Watch();
        Assert.Equal(2500, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void TheCountdownCountsWholeSecondsFromTheLastView()
    {
        Game.Fresh();
        // A view 81 seconds ago must show 00:04:0x, so the clock counts whole seconds from the
        // saved second.
        PlayerPrefsManager.SetInt("cinema_last_view_second", TimeUtilities.GetTotalSeconds2017() - 81);
        OpenMainMenu();

        Assert.StartsWith("00:04:0", Clock());
    }

    [Fact]
    public void AtTheDailyLimitTheAreaIsClosedAndATapOnlyShowsTheRunOutNotice()
    {
        Game.Fresh();
        // Three views today reach the limit. The area still takes a tap, but that tap only shows
        // the notice, and the count stays at 3.
        PlayerPrefsManager.SetInt(Today, 3);
        OpenMainMenu();
        Assert.Equal("CLOSED", Clock());

        Assert.True(Phone.Click("AreaCinema"));
        Phone.Run(1);
        Assert.Contains("run out of tickets", DialogMenu.Instance.txtMessage.text);
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(2);

        Assert.Equal(3, PlayerPrefsManager.GetInt(Today, 0));
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal("CLOSED", Clock());
    }

    [Fact]
    public void ACinemaAdNoNetworkHasLoadedPaysNothingAndShowsTheRunOutNotice()
    {
        Game.Fresh();
        string settings = Path.Combine(Path.GetTempPath(), "cinema_remote_settings.json");
        // Unlike the helper, the variable stays set through Cinema.Show. No Load is called, so no
        // AdMob ad is ready and nothing is paid.
        File.WriteAllText(settings, "{ \"unity_ads_enable\": 0, \"admob_enable\": 1 }");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", settings);
        try
        {
            OpenMainMenu();
            Cinema.Show();
            Phone.Run(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        }

        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Assert.Contains("run out of tickets", DialogMenu.Instance.txtMessage.text);
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void AUnityCinemaAdTellsItsStart()
    {
        Game.Fresh();
        OpenMainMenu();

        // Reuses BankJobTests.Logged to capture the analytics line logged as the Unity ad starts.
        string log = BankJobTests.Logged(Watch);

        Assert.Contains("event cinema_start_movie_UnityAds_Cinema", log);
    }

    [Fact]
    public void AnAdmobCinemaAdRewardedAndThenClosedPaysTheGoldOnce()
    {
        Game.Fresh();
        OpenMainMenu("{ \"unity_ads_enable\": 0, \"admob_enable\": 1 }");
        // The cinema placement is loaded first, and 1 second is given so an AdMob ad is ready
        // before Show.
        Finder.Instance.adsController.Load(AdPlacement.Cinema);
        Phone.Run(1);

        Cinema.Show();
        Phone.Run(2);

        Assert.Equal(2500, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal("CONGRATS", DialogMenu.Instance.txtTitle.text);
    }

    [Fact]
    public void WithBothAdNetworksOffTheMainMenuOpensAndTheAreaStaysClosed()
    {
        Game.Fresh();
        // With both networks off, startup must still reach MainMenu without exceptions, and the
        // area must not take a tap.
        OpenMainMenu("{ \"unity_ads_enable\": 0, \"admob_enable\": 0 }");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(Phone.Click("AreaCinema"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithBothAdNetworksOffTheCinemaPaysNothingAndShowsTheRunOutNotice()
    {
        Game.Fresh();
        OpenMainMenu("{ \"unity_ads_enable\": 0, \"admob_enable\": 0 }");

        Cinema.Show();
        Phone.Run(1);

        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Assert.Contains("run out of tickets", DialogMenu.Instance.txtMessage.text);
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
    }
}
