/*
 * Each test plays stage 1 level 1, ends it by tapping zombies or by forcing victory, and then
 * reads the saved level record, the gold balance and the menus shown. Stars reads the star count
 * saved for that level. The gold paid follows the stars in these tests: 1 star leaves 200 gold and
 * 2 stars leave 400. The rate offer is steered through the saved victory_count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Winning a level: the stars as the manager counts them (one for the win, one for health left, one for the combo),
// the victory menu's double reward for a completed ad, the rate offer after some victories, and the button on to the
// map where the next level is open.
public class VictoryJobTests
{
    static int Stars()
    {
        // The key names stage 1 and level 1, the only level these tests play.
        return PlayerPrefsManager.GetInt("level_record_1_1_stars");
    }

    [Fact]
    public void AWinWithFullHealthAndALongComboEarnsThreeStarsTheDoubleRewardPaysTheGoldAgainAndTheNextLevelOpens()
    {
        Game.Fresh();
        Game.StartLevel();
        Game.TapZombies(25);
        Phone.Run(8);
        Assert.True(Game.Shown<VictoryMenu>());
        Assert.Equal(3, Stars());
        int gold = MoneySystem.Instance.GetCurrentGolds();
        // The gold collected during the level is read from the in-game menu's text, and a
        // completed double-reward ad adds that amount once more.
        int picked = int.Parse(Menu<GamePlayMenu>.Instance.goldText.text);

        Assert.True(Phone.Click("ButtonX2Coin"));
        Phone.Run(2);
        Assert.Equal(gold + picked, MoneySystem.Instance.GetCurrentGolds());

        Assert.True(Phone.Click("ButtonMenu"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Going on from the win opens the map's equip menu with level 2 selected and its label on
        // screen.
        Assert.True(Game.Shown<EquipMenu>());
        Assert.Equal(2, PlayerPrefsManager.GetSelectedLevel());
        Assert.Contains("LEVEL 2", Phone.Screen());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AWinWithLowHealthAndNoComboEarnsOnlyTheStarForWinning()
    {
        Game.Fresh();
        Game.StartLevel();
        Finder.Instance.playerController.Health = Finder.Instance.playerController.maxHealth * 0.5f;
        Finder.Instance.gamePlayerManager.MakeGameVictory();
        Phone.Run(8);
        Assert.True(Game.Shown<VictoryMenu>());
        Assert.Equal(1, Stars());
        Assert.Equal(200, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void AWinWithFullHealthButNoComboEarnsTheHealthStarOnly()
    {
        Game.Fresh();
        Game.StartLevel();
        Finder.Instance.gamePlayerManager.MakeGameVictory();
        Phone.Run(8);
        Assert.Equal(2, Stars());
        Assert.Equal(400, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void ADoubleRewardAdThatIsNotWatchedToTheEndPaysNothingMore()
    {
        Game.Fresh();
        Game.StartLevel();
        Finder.Instance.gamePlayerManager.MakeGameVictory();
        Phone.Run(8);
        int gold = MoneySystem.Instance.GetCurrentGolds();

        Assert.True(Phone.Click("ButtonX2Coin"));
        // The ad is reported as not watched to the end, so no extra gold is paid and a dialog is
        // shown instead.
        Finder.Instance.adsController.OnAdCompleted(AdNetwork.UnityAds, AdPlacement.X2Victory, new AdEndedEventArgs { IsCompletedView = false });
        Phone.Run(2);
        Assert.Equal(gold, MoneySystem.Instance.GetCurrentGolds());
        Assert.True(DialogMenu.Instance != null && DialogMenu.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheRateOfferComesOnTheFifthVictoryAndLaterLeadsToTheVictoryMenu()
    {
        Game.Fresh();
        // With four victories saved, this win is the fifth, and the rate offer comes before the
        // victory menu.
        PlayerPrefsManager.SetInt("victory_count", 4);
        Game.StartLevel();
        Finder.Instance.gamePlayerManager.MakeGameVictory();
        Phone.Run(8);
        Assert.False(Game.Shown<VictoryMenu>());
        Assert.True(RateMenu.Instance.gameObject.activeInHierarchy);
        Assert.True(Phone.Click("ButtonLater"));
        Phone.Run(1);
        Assert.True(Game.Shown<VictoryMenu>());
        // Once Later has been pressed, the saved show_rate_menu flag reads false.
        Assert.False(PlayerPrefsManager.GetBool("show_rate_menu", false));
    }
}
