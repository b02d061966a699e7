/*
 * Plays combo mode from the main menu's button, with the saved combo level preset through
 * PlayerPrefs. Combos are raised either by tapping zombies through Game.TapZombies or by firing
 * OnComboModified and OnComboBreak directly through EventManager; the order of those two events
 * decides whether the level is won or lost. The checks cover the reward credited to MoneySystem,
 * the saved combo level, the story progress left untouched, and the loadout weapon's damage
 * against its upgrader's table.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Combo mode from the main menu's button: the combo level the player is at (its goal, reward, waves and loadout),
// kills within the countdown raising the combo, the goal paying the reward once and saving the next combo level, a
// break failing to game over.
public class ComboModeJobTests
{
    /// <summary>
    /// Read and written with PlayerPrefs directly, unlike the PlayerPrefsManager keys; 0 is the
    /// first combo level.
    /// </summary>
    const string ComboLevel = "combo_mode_current_level";

    // The main menu's combo mode button; the dialog of the goal and loadout closed, the count-down run out.
    static void StartComboMode()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonComboMode"));
        // The 4 seconds cover the scene load, and the 8 seconds after closing the info panel cover
        // the count-down.
        Phone.Run(4);
        Assert.Equal("ComboMode", SceneManager.GetActiveScene().name);
        Assert.True(Phone.Click("ButtonClosePanelInfor"));
        Phone.Run(8);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    static int Golds()
    {
        return MoneySystem.Instance.GetCurrentGolds();
    }

    [Fact]
    public void AComboLevelPlayedToItsGoalPaysTheRewardOnceSavesTheNextComboLevelAndGoesBackToTheMainMenu()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Game.Shown<MainMenu>());
        Assert.True(Phone.Click("ButtonComboMode"));
        Phone.Run(4);
        Assert.Equal("ComboMode", SceneManager.GetActiveScene().name);
        // The screen's text must show level 0's goal of 5 and its reward of 500 gold.
        string screen = Phone.Screen();
        Assert.Contains("Goal \"5\"", screen);
        Assert.Contains("Gold \"500\"", screen);
        Assert.True(Phone.Click("ButtonClosePanelInfor"));
        Phone.Run(8);

        Game.TapZombies(15);
        Phone.Run(8);
        Assert.True(Game.Shown<ComboVictoryMenu>());
        Assert.False(Game.Shown<GameOverMenu>());
        // Gold picked up during play is shown on the gameplay menu and adds to the reward. For
        // example, 37 picked makes 537 in the wallet and "537" formatted with N0, which adds
        // thousands separators from 1,000 on.
        int picked = int.Parse(Menu<GamePlayMenu>.Instance.goldText.text);
        Assert.Equal(500 + picked, Golds());
        Assert.Equal((500 + picked).ToString("N0"), ComboVictoryMenu.Instance.txtGold.text);
        // The next combo level is saved as 1, while the story's completed level stays 0.
        Assert.Equal(1, PlayerPrefs.GetInt(ComboLevel));
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());

        // Another 5 seconds on the victory menu must not pay the reward a second time.
        Phone.Run(5);
        Assert.Equal(500 + picked, Golds());
        Assert.True(Phone.Click("ButtonMenu"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WhenTheCountdownRunsOutTheComboBreaksTheFailAnimationPlaysAndTheGameIsOverWithNoRewardAndNoNextLevel()
    {
        Game.Fresh();
        StartComboMode();
        Game.TapZombies(1);
        // Takes the number between the first '>' and the next '<' of the rich-text combo label;
        // "<b>3</b>/5" gives 3.
        int combo = int.Parse(ComboModeController.Instance.textCombo.text.Split('>')[1].Split('<')[0]);
        Assert.InRange(combo, 1, 4);
        // After 2.5 seconds the countdown has run out and the fail animation shows, but game over
        // only follows 4 seconds later.
        Phone.Run(2.5f);
        Assert.True(ComboModeController.Instance.animationFail.activeSelf);
        Assert.False(Game.Shown<GameOverMenu>());

        Phone.Run(4);
        Assert.True(Game.Shown<GameOverMenu>());
        Assert.False(Game.Shown<ComboVictoryMenu>());
        // Under 500 because the reward is not paid; only the picked-up gold remains.
        Assert.True(Golds() < 500);
        Assert.Equal(0, PlayerPrefs.GetInt(ComboLevel));
    }

    [Fact]
    public void ABreakAfterTheGoalFailsNothingAndAGoalAfterABreakPaysNothing()
    {
        Game.Fresh();
        StartComboMode();
        // Reaching combo 5 before the break wins, so the break after it fails nothing. The second
        // run below fires them in reverse order and must end in game over with nothing paid.
        EventManager.Instance.TriggerEvent(new OnComboModified { currentCombo = 5 });
        EventManager.Instance.TriggerEvent(new OnComboBreak());
        Phone.Run(8);
        Assert.True(Game.Shown<ComboVictoryMenu>());
        Assert.False(Game.Shown<GameOverMenu>());
        Assert.Equal(1, PlayerPrefs.GetInt(ComboLevel));

        Game.Fresh();
        StartComboMode();
        EventManager.Instance.TriggerEvent(new OnComboBreak());
        EventManager.Instance.TriggerEvent(new OnComboModified { currentCombo = 5 });
        Phone.Run(8);
        Assert.True(Game.Shown<GameOverMenu>());
        Assert.False(Game.Shown<ComboVictoryMenu>());
        Assert.Equal(0, Golds());
        Assert.Equal(0, PlayerPrefs.GetInt(ComboLevel));
    }

    [Fact]
    public void TheSavedComboLevelGivesItsGoalRewardWaveAndLoadoutAndPastTheLastOneAPickThatStaysTheSame()
    {
        Game.Fresh();
        PlayerPrefs.SetInt(ComboLevel, 1);
        StartComboMode();
        ComboModeData data = ComboModeController.Instance.ComboModeData;
        // Combo level 1 has a goal of 8, a reward of 800, 12 zombies over all waves, and a single
        // M4A1 at upgrade level 1's damage rather than level 0's.
        Assert.Equal(8, data.Goal);
        Assert.Equal(800, data.TotalGold);
        Assert.Equal(12, Finder.Instance.gamePlayerManager.waveRoot.GetTotalZombieOfAllWaves());
        Assert.Contains("/8", ComboModeController.Instance.textCombo.text);
        GameObject gun = PlayerEquipmentContainer.Instance.activeGuns.Single();
        Assert.Equal(WEAPON_TYPE.M4A1, gun.GetComponent<BaseWeapon>().type);
        M4A1Upgrader upgrader = Object.FindObjectOfType<M4A1Upgrader>();
        Assert.Equal(upgrader.GetInfor(1).damage, gun.GetComponent<BaseWeapon>().damage);
        Assert.NotEqual(upgrader.GetInfor(0).damage, gun.GetComponent<BaseWeapon>().damage);

        Game.Fresh();
        // Level 7 is past the last designed level. Assert.Same shows the data is picked once and
        // returned again on later reads, and the wave root's name, the picked enemyWave prefab's
        // name plus Unity's "(Clone)" suffix, shows the waves come from that pick.
        PlayerPrefs.SetInt(ComboLevel, 7);
        StartComboMode();
        data = ComboModeController.Instance.ComboModeData;
        Assert.Same(data, ComboModeController.Instance.ComboModeData);
        Assert.Equal(data.levelDesign.enemyWave.name + "(Clone)", Finder.Instance.gamePlayerManager.waveRoot.name);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
