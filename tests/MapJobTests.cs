/*
 * Tests the map: the stage and level menus, level locks and stars, the shop area, and intents that
 * open a menu when the main menu scene loads. Finish records progress as the game does after a
 * level, and OpenMainMenu reaches the map through the splash scene with today's daily bonus
 * already taken. Most tests reset with Game.Fresh, finish some levels, open the map, click buttons
 * by name and read the stage menu's buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapJobTests
{
    // A level finished as the game saves it: the record with its stars, then the progress.
    static void Finish(int stage, int level, int stars)
    {
        // SaveLevelCompleted gets no stage or level, so the selection is set first for it to use.
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        LevelManager.Instance.SaveIfNewRecord(stage, level, 1000, 100, 0, stars);
        LevelManager.Instance.SaveLevelCompleted();
    }

    // Today's daily bonus is taken, so it does not open over the map.
    static void OpenMainMenu()
    {
        // The day is stored as today's date in month, day, year digits.
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.ToString("MMddyyyy"));
        SceneManager.LoadScene("Splash");
        // Fifteen seconds let the splash scene pass on to the map.
        Phone.Run(15);
    }

    static bool[] OpenLevels()
    {
        // One entry per level button: whether it can be clicked.
        return StageMenu.Instance.levelButtons.Select(b => b.GetButton().interactable).ToArray();
    }

    static int StarsOn(int level)
    {
        // Counts the level's star images showing the starOn sprite.
        return StageMenu.Instance.levelButtons[level - 1].stars.Count(s => s.sprite == StageMenu.Instance.starOn);
    }

    [Fact]
    public void TappingAStageAnOpenLevelAndPlayRunsThatLevel()
    {
        Game.Fresh();
        // With levels 1 and 2 finished, level 3 is the first unfinished level and still open.
        Finish(1, 1, 3);
        Finish(1, 2, 2);
        OpenMainMenu();

        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLevel3"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStartGame"));
        // Eight seconds let the GamePlay scene load and place the level's wave.
        Phone.Run(8);

        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal("WaveStage1Level3(Clone)", GameLevelController.Instance.ActiveEnemyWave.name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StageMenuOpensLevelsUpToTheFirstUnfinishedWithTheirSavedStars()
    {
        Game.Fresh();
        Finish(1, 1, 3);
        Finish(1, 2, 2);
        OpenMainMenu();
        Phone.Click("ButtonStage1");

        Assert.Equal("STAGE 1", StageMenu.Instance.topBarMenu.barTitle.text);
        // Levels 1 and 2 finished and level 3 open: three true, seven false.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false, false, false }, OpenLevels());
        Assert.Equal(new[] { 3, 2, 0 }, new[] { StarsOn(1), StarsOn(2), StarsOn(3) });
    }

    [Fact]
    public void ALockedLevelStartsNothing()
    {
        Game.Fresh();
        Finish(1, 1, 3);
        Finish(1, 2, 2);
        OpenMainMenu();
        Phone.Click("ButtonStage1");

        // Click gives false for a button that is not interactable, and nothing opens in the five
        // seconds after.
        Assert.False(Phone.Click("ButtonLevel4"));
        Phone.Run(5);

        Assert.True(EquipMenu.Instance == null);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinishingAStagesLastLevelOpensTheNextStageAndLiftsItsLock()
    {
        Game.Fresh();
        for (int level = 1; level <= 10; level++)
            Finish(1, level, 1);
        OpenMainMenu();

        // All ten levels of stage 1 are finished, so stage 2 has no lock left while stages 3 to 5
        // keep theirs.
        Assert.Equal(new[] { 3, 4, 5 }, UnityEngine.Object.FindObjectsOfType<StageLockAnimation>().Select(l => l.stage).OrderBy(s => s));
        Phone.Click("ButtonStage1");
        Assert.All(OpenLevels(), Assert.True);
        Phone.Click("ButtonLeft");
        Phone.Click("ButtonStage2");
        // Only the first level of the newly opened stage is open.
        Assert.Equal(new[] { true, false }, OpenLevels().Take(2));
        Phone.Click("ButtonLeft");
        Phone.Click("ButtonStage3");
        Assert.All(OpenLevels(), Assert.False);
    }

    [Fact]
    public void ShopAreaShowsOnlyOnceALevelIsFinished()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        AreaShop shop = UnityEngine.Object.FindObjectOfType<AreaShop>();
        Assert.False(shop.activeState.activeSelf);
        Assert.False(shop.GetComponent<UnityEngine.UI.Button>().interactable);

        // One finished level is enough. The scene is loaded again so the shop area is read afresh.
        Finish(1, 1, 1);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        shop = UnityEngine.Object.FindObjectOfType<AreaShop>();
        Assert.True(shop.activeState.activeSelf);
        Assert.False(shop.inActiveState.activeSelf);
    }

    [Fact]
    public void AStageIntentReopensTheSelectedStage()
    {
        Game.Fresh();
        // The intent carries no stage, so the stage menu takes the saved selection and its title
        // reads STAGE 2.
        PlayerPrefsManager.SetSelectedStage(2);
        Intent intent = new Intent("MainMenu");
        intent.PutExtra("open_menu", "Stage");
        // true is passed as Load's second argument.
        SceneLoader.Load(intent, true);
        Phone.Run(1);

        Assert.Equal("STAGE 2", StageMenu.Instance.topBarMenu.barTitle.text);
    }

    [Fact]
    public void NextLevelAfterAStagesLastLevelOpensEquipForTheNextStagesFirst()
    {
        Game.Fresh();
        for (int level = 1; level <= 10; level++)
            Finish(1, level, 1);
        Finish(2, 1, 1);
        // Stage 1 level 10 selected, the last level of the stage. next_level must carry the
        // selection over to stage 2 level 1.
        PlayerPrefsManager.SetSelectedStage(1);
        PlayerPrefsManager.SetSelectedLevel(10);
        Intent intent = new Intent("MainMenu");
        intent.PutExtra("open_menu", "Equip");
        intent.PutExtra("next_level", "true");
        SceneLoader.Load(intent, true);
        Phone.Run(1);

        Assert.Equal(2, PlayerPrefsManager.GetSelectedStage());
        Assert.Equal(1, PlayerPrefsManager.GetSelectedLevel());
        Assert.Contains("Level \"LEVEL 1\"", Phone.Screen());
    }

    [Fact]
    public void AnIntentForAnotherSceneOpensNoMenu()
    {
        Game.Fresh();
        Finish(1, 1, 1);
        Intent intent = new Intent("GamePlay");
        intent.PutExtra("open_menu", "Stage");
        // The extras name GamePlay but MainMenu is the scene loaded, so they are not applied.
        SceneLoader.PutExtras(intent);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);

        Assert.True(StageMenu.Instance == null);
    }

    [Fact]
    public void TheTutorialPlaysTheIntroLevelOfAFirstRun()
    {
        Game.Fresh();
        // A fresh save, so the tutorial plays level 0 of stage 1.
        SceneManager.LoadScene("Tutorial");

        Assert.Equal("WaveStage1Level0(Clone)", GameLevelController.Instance.ActiveEnemyWave.name);
    }

    [Fact]
    public void ALevelWithNoDesignFailsToLoad()
    {
        Game.Fresh();
        Intent intent = new Intent("GamePlay");
        intent.PutExtra("stage", "1");
        // Level 11 is past the ten levels of a stage.
        intent.PutExtra("level", "11");
        SceneLoader.Load(intent, true);

        // The failure is caught by the engine loop as an exception with this message, and no wave
        // is set.
        Assert.Contains(EngineLoop.Exceptions, e => e.Message == "Stage 1 Level 11 empty");
        Assert.Null(GameLevelController.Instance.ActiveEnemyWave);
    }

    [Fact]
    public void TheLevelButtonsTellWhichLevelsAreLocked()
    {
        Game.Fresh();
        Finish(1, 1, 3);
        OpenMainMenu();
        Phone.Click("ButtonStage1");

        // After level 1 only levels 1 and 2 are unlocked, so eight of the ten are locked.
        Assert.Equal(new[] { false, false, true, true, true, true, true, true, true, true }, StageMenu.Instance.levelButtons.Select(b => b.IsLocked).ToArray());
    }
}
