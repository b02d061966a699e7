/*
 * Starts a level from the map with Game.StartLevel and works its pause, revive and game-over menus
 * through Phone clicks and back presses. It checks time scale, touch input, health, rubies and the
 * scene reached. Die is the shared step: it runs in half-second steps, for up to 40 s, until the
 * ReviveMenu shows, and fails the test otherwise. The revive tests rely on Die returning with the
 * offer freshly open.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Pause, revive and game over in a level played from the map: the pause button stops time and input and its
// menu resumes or leaves; the revive offer by ad, its count-down, the one revive a level allows; retry.
public class PauseJobTests
{
    // Left unfired, the zombies reach the player and kill him: the revive offer shows.
    static void Die()
    {
        // The loop stops as soon as the offer shows, so its count-down has run at most 0.5 s when
        // Die returns; TheCountDownRunningOutLeadsToGameOver times from that point.
        for (float t = 0f; t < 40f && !Game.Shown<ReviveMenu>(); t += 0.5f)
            Phone.Run(0.5f);
        Assert.True(Game.Shown<ReviveMenu>());
    }

    [Fact]
    public void ThePauseButtonStopsTimeAndInputAndResumeRestoresThem()
    {
        Game.Fresh();
        Game.StartLevel();
        // Waits up to 5 s for the first zombie. Its position is the reference for checking that it
        // stands still while paused and moves after resume.
        for (float t = 0f; t < 5f && Object.FindObjectOfType<BaseEnemy>() == null; t += 0.5f)
            Phone.Run(0.5f);
        BaseEnemy zombie = Object.FindObjectOfType<BaseEnemy>();
        Vector3 at = zombie.transform.position;

        Assert.True(Phone.Click("ButtonPause"));
        Phone.Run(2);
        Assert.True(Game.Shown<PauseMenu>());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(EasyTouch.instance.enabled);
        // An unchanged position after 2 s shows the zombie did not move while time was stopped.
        Assert.Equal(at, zombie.transform.position);
        int shots = 0;
        // Counts weapon attacks from here on; a tap while paused must fire none.
        EventManager.Instance.AddListener<OnWeaponAttack>(e => shots++);
        Phone.Tap(960, 700);
        Phone.Run(1);
        Assert.Equal(0, shots);

        Assert.True(Phone.Click("ButtonResume"));
        Phone.Run(1);
        Assert.False(Game.Shown<PauseMenu>());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(EasyTouch.instance.enabled);
        // Once time runs again the zombie moves away from where it stood.
        Assert.NotEqual(at, zombie.transform.position);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HomeFromThePauseMenuLeavesForTheMapWithTimeRunning()
    {
        Game.Fresh();
        Game.StartLevel();
        Phone.Click("ButtonPause");
        Phone.Run(1);

        Assert.True(Phone.Click("ButtonHome"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Pause set timeScale to 0, and leaving from the pause menu must put it back to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ARewardedAdBuysTheRevivalWithoutRubies()
    {
        Game.Fresh();
        Game.StartLevel();
        Die();

        Assert.True(Phone.Click("ButtonReviveFree"));
        Phone.Run(4);

        Assert.False(Game.Shown<ReviveMenu>());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
        // The free revive costs no rubies and gives back 50 health, the same as the ruby revive in
        // PlayJobTests.
        Assert.Equal(50f, Finder.Instance.playerController.Health);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheCountDownRunningOutLeadsToGameOver()
    {
        Game.Fresh();
        Game.StartLevel();
        Die();

        // The offer is still up 5 s after Die and gone 9 s after, with game over in its place, so
        // its count-down ends between those times.
        Phone.Run(5);
        Assert.True(Game.Shown<ReviveMenu>());
        Phone.Run(4);
        Assert.False(Game.Shown<ReviveMenu>());
        Assert.True(Game.Shown<GameOverMenu>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ASecondDeathGoesStraightToGameOver()
    {
        Game.Fresh();
        // Ten rubies pay for the first revive.
        MoneySystem.Instance.AddRubys(10);
        Game.StartLevel();
        Die();
        Phone.Click("ButtonReviveRuby");
        Phone.Run(3);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());

        bool offered = false;
        // Watches every half second, for up to 40 s, until game over, and records whether the
        // revive offer ever appeared; after one revive it must not.
        for (float t = 0f; t < 40f && !Game.Shown<GameOverMenu>(); t += 0.5f)
        {
            Phone.Run(0.5f);
            offered |= Game.Shown<ReviveMenu>();
        }
        Assert.True(Game.Shown<GameOverMenu>());
        Assert.False(offered);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RetryFromGameOverOpensTheSameLevelsEquipmentAndStartsItAgain()
    {
        Game.Fresh();
        Game.StartLevel();
        Die();
        // Back on the revive offer declines it, and game over follows within 4 s.
        Phone.Back();
        Phone.Run(4);
        Assert.True(Game.Shown<GameOverMenu>());

        Assert.True(Phone.Click("ButtonRetry"));
        Phone.Run(10);
        // Retry goes through the main menu's equipment menu rather than straight back into play.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Game.Shown<EquipMenu>());
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        // The restarted level has levelId 1, the same level as before.
        Assert.Equal(1, Finder.Instance.gamePlayerManager.waveRoot.levelId);
        // Unlike the Assert.Empty checks elsewhere, this assertion prints the collected exceptions
        // when it fails.
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
    }

    [Fact]
    public void ARevivalAdClosedBeforeItsEndStartsTheCountDownAgain()
    {
        Game.Fresh();
        Game.StartLevel();
        Die();
        Assert.True(Phone.Click("ButtonReviveFree"));

        // The player closes the ad before its end.
        System.Action<AdNetwork, AdPlacement, AdEndedEventArgs> ended = Finder.Instance.adsController.OnAdCompleted;
        // With OnAdCompleted cleared, the ad controller cannot report the ad's end itself, so the
        // saved handler below decides how the ad ended.
        Finder.Instance.adsController.OnAdCompleted = null;
        Phone.Run(1);
        // The handler is called with IsCompletedView false, as if the player closed the ad early;
        // ButtonOK then dismisses the notice that follows.
        ended(AdNetwork.UnityAds, AdPlacement.Revive, new AdEndedEventArgs { IsCompletedView = false });
        Assert.True(Phone.Click("ButtonOK"));
        // With no revive bought, the count-down runs again and has ended in game over 12 s later.
        Phone.Run(12);

        Assert.False(Game.Shown<ReviveMenu>());
        Assert.True(Game.Shown<GameOverMenu>());
    }
}
