/*
 * Presets a save with progress, a count of past daily bonus claims and the day of the last claim
 * in MMddyyyy, then opens the main menu. The menu opens the daily bonus menu by itself when a
 * claim is due. Claims go through ButtonClaim, and the reward is credited only after the reveal.
 * Checked reads the Checked mark under a day's DayN cell in the table.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DailyBonusJobTests
{
    // A save with progress, this many claims, the last one this many days ago; then the main menu.
    static void OpenMainMenu(int claims, int daysAgo)
    {
        // Stage 1 and level 3 complete give the save progress. daysAgo 0 makes the last claim
        // today.
        PlayerPrefsManager.SetCompletedStage(1);
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetInt("daily_bonus", claims);
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.AddDays(-daysAgo).ToString("MMddyyyy"));
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
    }

    static bool Checked(int day)
    {
        return DailyBonusMenu.Instance.tableLayoutGroup.transform.Find("Day" + day + "/Checked").gameObject.activeSelf;
    }

    [Fact]
    public void AClaimTheDayAfterTheLastPaysTheDaysRewardAfterTheRevealChecksTheDayAndWaitsForTomorrow()
    {
        Game.Fresh();
        // Two claims with the last one yesterday make day 3 due. Its 5 rubies are not credited
        // after 1 second but are after 6 in all, once the reveal has played.
        OpenMainMenu(2, 1);
        Assert.NotNull(DailyBonusMenu.Instance);
        Assert.False(Checked(3));
        int rubies = MoneySystem.Instance.GetCurrentRubys();

        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(1);
        Assert.Equal(rubies, MoneySystem.Instance.GetCurrentRubys());
        Phone.Run(5);

        Assert.Equal(rubies + 5, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(3, PlayerPrefsManager.GetInt("daily_bonus"));
        Assert.Equal(DateTime.Now.ToString("MMddyyyy"), PlayerPrefsManager.GetString("daily_bonus_day"));
        Assert.True(Checked(3));
        Assert.False(Checked(4));
        Assert.Equal("Next Daily Bonus in", DailyBonusMenu.Instance.dailyBonusMessage.text);
        // After the claim, the button no longer takes a tap.
        Assert.False(Phone.Click("ButtonClaim"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ASecondClaimTheSameDayIsRefusedWithTheCountdownToMidnight()
    {
        Game.Fresh();
        OpenMainMenu(3, 0);
        Assert.True(DailyBonusMenu.Instance == null);
        Assert.True(Phone.Click("ButtonDailyBonus"));
        Phone.Run(1);
        int golds = MoneySystem.Instance.GetCurrentGolds();

        Assert.False(Phone.Click("ButtonClaim"));
        Phone.Run(5);

        // The time left is parsed as hh:mm:ss and must match the time to the next midnight within
        // 2 seconds either way.
        TimeSpan left = TimeSpan.ParseExact(DailyBonusMenu.Instance.dailyBonusTime.text, @"hh\:mm\:ss", null);
        Assert.InRange((DateTime.Now.Date.AddDays(1) - DateTime.Now - left).TotalSeconds, -2, 2);
        Assert.Equal("Next Daily Bonus in", DailyBonusMenu.Instance.dailyBonusMessage.text);
        Assert.Equal(golds, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(3, PlayerPrefsManager.GetInt("daily_bonus"));
    }

    [Fact]
    public void AMissedDayKeepsTheCountAndTheEighthClaimStartsTheWeekAgain()
    {
        Game.Fresh();
        // Seven claims with the last one 2 days ago: the missed day does not reset the count, and
        // the eighth claim pays 100 gold, checks day 1 again and saves a count of 8.
        OpenMainMenu(7, 2);
        Assert.False(Checked(1));
        int golds = MoneySystem.Instance.GetCurrentGolds();

        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(6);

        Assert.Equal(golds + 100, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(8, PlayerPrefsManager.GetInt("daily_bonus"));
        Assert.True(Checked(1));
        Assert.False(Checked(2));
    }

    [Fact]
    public void ASaveWithoutProgressHidesTheDailyBonusAndOpensNoMenu()
    {
        Game.Fresh();
        // Game.Fresh leaves no progress, so the button does not take a tap and no menu opens.
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);

        Assert.False(Phone.Click("ButtonDailyBonus"));
        Assert.True(DailyBonusMenu.Instance == null);
    }

    [Fact]
    public void TheBackButtonClosesTheMenu()
    {
        Game.Fresh();
        OpenMainMenu(2, 1);

        // The top bar's left button is pressed through its own reference instead of a click by
        // name.
        DailyBonusMenu.Instance.topBarMenu.buttonLeft.Press();
        Phone.Run(2);

        Assert.True(DailyBonusMenu.Instance == null);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheMiniGameButtonStartsTheMiniGameScene()
    {
        Game.Fresh();
        OpenMainMenu(3, 0);
        Assert.True(Phone.Click("ButtonDailyBonus"));
        Phone.Run(1);

        Assert.True(Phone.Click("ButtonPlayMiniGame"));
        Phone.Run(8);

        Assert.Equal("MiniGame", SceneManager.GetActiveScene().name);
        // Starting the mini game saves a play count of 1 under minigame_play_time.
        Assert.Equal(1, PlayerPrefs.GetInt("minigame_play_time"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AClaimOnANewDayInTheMenuReopenedFromTheBankPaysThatDaysReward()
    {
        Game.Fresh();
        OpenMainMenu(2, 1);
        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(6);
        int golds = MoneySystem.Instance.GetCurrentGolds();
        int rubies = MoneySystem.Instance.GetCurrentRubys();

        // Midnight passes with the menu open; the bank's free rubies open it again.
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.AddDays(-1).ToString("MMddyyyy"));
        // The top bar's ruby button opens the bank, and its free ruby button leads back to the
        // daily bonus menu. Day 4's claim there pays 300 gold and no rubies.
        DailyBonusMenu.Instance.topBarMenu.buttonRuby.Press();
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonFreeRuby"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(6);

        Assert.Equal(golds + 300, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(rubies, MoneySystem.Instance.GetCurrentRubys());
    }

    [Fact]
    public void ARevealWithoutItsAnimatorStillPaysTheReward()
    {
        Game.Fresh();
        OpenMainMenu(2, 1);
        // DestroyImmediate removes the reveal's Animator at once, so the claim runs without it and
        // must still credit day 3's 5 rubies.
        UnityEngine.Object.DestroyImmediate(DailyBonusMenu.Instance.dailyBonusAnim.GetComponent<Animator>());
        int rubies = MoneySystem.Instance.GetCurrentRubys();

        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(6);

        Assert.Equal(rubies + 5, MoneySystem.Instance.GetCurrentRubys());
    }
}
