/*
 * Covers what PlayerPrefsManager, MoneySystem and LevelManager keep in the save. The tests check
 * the defaults of a new save, values that survive a save and reload, and balance changes together
 * with their OnGoldChange and OnRubyChange events. They also check withdrawals that answer through
 * a Response callback, and how a win or a replay moves the completed stage and level. Event tests
 * add a listener around the calls and remove it before asserting. Each test starts from
 * Game.Fresh, so balances begin at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveAndMoneyTests
{
    #region Saved values

    [Fact]
    public void ANewSaveStartsAtStageOneLevelOneWithNothingFinished()
    {
        Game.Fresh();

        Assert.Equal(1, PlayerPrefsManager.GetSelectedStage());
        Assert.Equal(1, PlayerPrefsManager.GetSelectedLevel());
        Assert.Equal(0, PlayerPrefsManager.GetCompletedStage());
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());
        Assert.False(PlayerPrefsManager.IsPassIntro());
        Assert.True(PlayerPrefsManager.IsFirstTimeUseMissileSupport());
        Assert.Equal(1f, PlayerPrefsManager.GetSoundVolume());
        Assert.Equal(1f, PlayerPrefsManager.GetMusicVolume());
        // A new save equips health and shield attributes and no weapon.
        Assert.Equal(new[] { ATTRIBUTE_TYPE.HEALTH, ATTRIBUTE_TYPE.SHIELD }, PlayerPrefsManager.GetEquipeAttributes());
        Assert.Empty(PlayerPrefsManager.GetEquipedWeapon());
    }

    [Fact]
    public void ProgressMoneyAndEquipmentSurviveARestart()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedStage(1);
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetPassIntro(true);
        PlayerPrefsManager.SetMusicVolume(0f);
        MoneySystem.Instance.AddGolds(500);
        PlayerPrefsManager.SetEquipedWeapon(new List<WEAPON_TYPE> { WEAPON_TYPE.SHOTGUN, WEAPON_TYPE.M4A1 });
        PlayerPrefsManager.SetEquipedBonusAttributes(new List<BONUS_ATTRIBUTE_TYPE> { BONUS_ATTRIBUTE_TYPE.NIGHT_VISION });

        // Save followed by Reload makes every getter below read its value back from what was
        // stored.
        PlayerPrefs.Save();
        PlayerPrefs.Reload();

        Assert.Equal(1, PlayerPrefsManager.GetCompletedStage());
        Assert.Equal(3, PlayerPrefsManager.GetCompletedLevel());
        Assert.True(PlayerPrefsManager.IsPassIntro());
        Assert.Equal(0f, PlayerPrefsManager.GetMusicVolume());
        Assert.Equal(500, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(new[] { WEAPON_TYPE.SHOTGUN, WEAPON_TYPE.M4A1 }, PlayerPrefsManager.GetEquipedWeapon());
        // The equip menu saves bonus attributes, the power-up tab reads them back as power-ups.
        Assert.Equal(new[] { BONUS_ATTRIBUTE_TYPE.NIGHT_VISION }, PlayerPrefsManager.GetEquipedPowerUp());
    }

    #endregion

    #region Money

    [Fact]
    public void AddGoldsSavesTheBalanceAndRaisesOnGoldChange()
    {
        Game.Fresh();
        var seen = new List<OnGoldChange>();
        // Held in one variable so RemoveListener gets the same delegate that was added.
        Action<OnGoldChange> listener = seen.Add;
        EventManager.Instance.AddListener(listener);

        MoneySystem.Instance.AddGolds(100);
        MoneySystem.Instance.AddGolds(25);
        // Removed before asserting so the list gathers nothing from later tests.
        EventManager.Instance.RemoveListener(listener);

        Assert.Equal(125, MoneySystem.Instance.GetCurrentGolds());
        // changeAmounts carries each addition and currentTotalGolds the total after it: 100, then
        // 100 + 25 = 125.
        Assert.Equal(new[] { 100, 25 }, seen.ConvertAll(e => e.changeAmounts));
        Assert.Equal(new[] { 100, 125 }, seen.ConvertAll(e => e.currentTotalGolds));
    }

    [Fact]
    public void AddRubysSavesTheBalanceAndRaisesOnRubyChange()
    {
        Game.Fresh();
        var seen = new List<OnRubyChange>();
        Action<OnRubyChange> listener = seen.Add;
        EventManager.Instance.AddListener(listener);

        MoneySystem.Instance.AddRubys(7);
        MoneySystem.Instance.AddRubys(3);
        EventManager.Instance.RemoveListener(listener);

        Assert.Equal(10, MoneySystem.Instance.GetCurrentRubys());
        // Same pattern for rubies: changes 7 and 3, totals 7 and 7 + 3 = 10.
        Assert.Equal(new[] { 7, 3 }, seen.ConvertAll(e => e.changeAmounts));
        Assert.Equal(new[] { 7, 10 }, seen.ConvertAll(e => e.currentTotalRubys));
    }

    [Fact]
    public void AddOpCoinAddsOnlyThePartsAboveZero()
    {
        Game.Fresh();
        MoneySystem.Instance.AddRubys(5);
        var rubyChanges = new List<OnRubyChange>();
        Action<OnRubyChange> listener = rubyChanges.Add;
        EventManager.Instance.AddListener(listener);

        // The negative ruby part is skipped rather than subtracted: the 5 rubies stay and no
        // OnRubyChange is raised, while the 300 gold is added.
        MoneySystem.Instance.AddOpCoin(new OpCoin { gold = 300, ruby = -2 });
        EventManager.Instance.RemoveListener(listener);

        Assert.Equal(300, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(5, MoneySystem.Instance.GetCurrentRubys());
        Assert.Empty(rubyChanges);
    }

    [Fact]
    public void WithdrawingMoreGoldThanTheBalanceIsRefusedAndSpendsNothing()
    {
        Game.Fresh();
        MoneySystem.Instance.AddGolds(50);
        var goldChanges = new List<OnGoldChange>();
        Action<OnGoldChange> listener = goldChanges.Add;
        EventManager.Instance.AddListener(listener);
        Response response = null;

        // 60 exceeds the 50 held, so the response reports STATUS_NOT_ENOUGH, nothing is taken and
        // no gold event is raised.
        MoneySystem.Instance.WithdrawGolds(60, r => response = r);
        EventManager.Instance.RemoveListener(listener);

        Assert.Equal(MoneySystem.STATUS_NOT_ENOUGH, response.status);
        Assert.Equal(50, MoneySystem.Instance.GetCurrentGolds());
        Assert.Empty(goldChanges);
    }

    [Fact]
    public void WithdrawingTheWholeGoldBalanceSucceedsAndRaisesTheSpend()
    {
        Game.Fresh();
        MoneySystem.Instance.AddGolds(50);
        var goldChanges = new List<OnGoldChange>();
        Action<OnGoldChange> listener = goldChanges.Add;
        EventManager.Instance.AddListener(listener);
        Response response = null;

        // An amount equal to the balance is allowed: 50 - 50 leaves 0.
        MoneySystem.Instance.WithdrawGolds(50, r => response = r);
        EventManager.Instance.RemoveListener(listener);

        // status is an int, so the enum value is cast before comparing.
        Assert.Equal((int)Response.Status.SUCCESS, response.status);
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        // A spend is raised as a negative change, -50, carrying the new total of 0.
        Assert.Equal(-50, Assert.Single(goldChanges).changeAmounts);
        Assert.Equal(0, goldChanges[0].currentTotalGolds);
    }

    [Fact]
    public void WithdrawRubysSpendsOnlyWhatTheBalanceCovers()
    {
        Game.Fresh();
        MoneySystem.Instance.AddRubys(10);
        var statuses = new List<int>();

        // 11 against 10 is refused; 4 then succeeds and leaves 10 - 4 = 6.
        MoneySystem.Instance.WithdrawRubys(11, r => statuses.Add(r.status));
        MoneySystem.Instance.WithdrawRubys(4, r => statuses.Add(r.status));

        Assert.Equal(new[] { MoneySystem.STATUS_NOT_ENOUGH, MoneySystem.STATUS_SUCCESS }, statuses);
        Assert.Equal(6, MoneySystem.Instance.GetCurrentRubys());
    }

    [Fact]
    public void WithdrawOpCoinTakesABundleWholeOrNotAtAll()
    {
        Game.Fresh();
        MoneySystem.Instance.AddGolds(1000);
        MoneySystem.Instance.AddRubys(5);
        var statuses = new List<int>();

        // Gold covers 400 of 1000, but rubies fall one short (6 against 5), so neither part is
        // taken.
        MoneySystem.Instance.WithdrawOpCoin(new OpCoin { gold = 400, ruby = 6 }, r => statuses.Add(r.status));
        Assert.Equal(1000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(5, MoneySystem.Instance.GetCurrentRubys());

        // Both parts are covered: 1000 - 400 = 600 gold and 5 - 5 = 0 rubies.
        MoneySystem.Instance.WithdrawOpCoin(new OpCoin { gold = 400, ruby = 5 }, r => statuses.Add(r.status));
        Assert.Equal(600, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(new[] { MoneySystem.STATUS_NOT_ENOUGH, MoneySystem.STATUS_SUCCESS }, statuses);
    }

    #endregion

    #region Level progress

    [Fact]
    public void WinningTheFirstUnfinishedLevelMovesProgressOn()
    {
        Game.Fresh();
        // Three levels are done and level 4 is selected, the first unfinished one; the selected
        // stage keeps its default of 1.
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetSelectedLevel(4);

        LevelManager.Instance.SaveLevelCompleted();

        Assert.Equal(0, PlayerPrefsManager.GetCompletedStage());
        // The completed level moves from 3 to 4 while the completed stage stays 0.
        Assert.Equal(4, PlayerPrefsManager.GetCompletedLevel());
    }

    [Fact]
    public void WinningTheLastLevelOfAStageFinishesTheStage()
    {
        Game.Fresh();
        // levelOfStages[0] is the level count of the first stage, so the selected level is its
        // last.
        int lastLevel = GameConfig.Instance.levelOfStages[0];
        PlayerPrefsManager.SetCompletedLevel(lastLevel - 1);
        PlayerPrefsManager.SetSelectedLevel(lastLevel);

        LevelManager.Instance.SaveLevelCompleted();

        // Winning the stage's last level raises the completed stage to 1 and starts the completed
        // level again at 0.
        Assert.Equal(1, PlayerPrefsManager.GetCompletedStage());
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsTheProgress()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedStage(1);
        // Stage 1 and two levels of stage 2 are finished. Both replays below, level 5 of stage 1
        // and level 2 of stage 2, lie inside that progress, so neither may move it.
        PlayerPrefsManager.SetCompletedLevel(2);

        foreach (var replay in new[] { (stage: 1, level: 5), (stage: 2, level: 2) })
        {
            PlayerPrefsManager.SetSelectedStage(replay.stage);
            PlayerPrefsManager.SetSelectedLevel(replay.level);
            LevelManager.Instance.SaveLevelCompleted();

            Assert.Equal(1, PlayerPrefsManager.GetCompletedStage());
            Assert.Equal(2, PlayerPrefsManager.GetCompletedLevel());
        }
    }

    [Fact]
    public void ALevelKeepsItsBestScoreAndItsMostStars()
    {
        Game.Fresh();
        // Three records for stage 1 level 2. The score kept is the highest of 900, 1200 and 700,
        // and the stars kept are 3, the most any call gave.
        LevelManager.Instance.SaveIfNewRecord(1, 2, 900, 50, 1, 3);
        LevelManager.Instance.SaveIfNewRecord(1, 2, 1200, 80, 2, 1);
        LevelManager.Instance.SaveIfNewRecord(1, 2, 700, 90, 3, 2);

        Assert.Equal(3, LevelManager.Instance.GetStars(1, 2));
        // Only one stage entry and one level entry exist, so repeated records for a level update
        // that entry rather than adding more.
        StageData stage = Assert.Single(LevelManager.Instance.GetAllStageData().stageData);
        LevelData level = Assert.Single(stage.levelData);
        Assert.Equal(1, stage.index);
        Assert.Equal(2, level.index);
        Assert.Equal(1200, level.score);
        Assert.Equal(3, level.stars);
    }

    #endregion
}
