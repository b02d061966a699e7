using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Pause, revive and game over in a level played from the map: the pause button stops time and input and its
// menu resumes or leaves; the revive offer by ad, its count-down, the one revive a level allows; retry.
public class PauseJobTests
{
    static void StartLevel()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLevel1"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    // Left unfired, the zombies reach the player and kill him: the revive offer shows.
    static void Die()
    {
        for (float t = 0f; t < 40f && !Shown<ReviveMenu>(); t += 0.5f)
            Phone.Run(0.5f);
        Assert.True(Shown<ReviveMenu>());
    }

    static bool Shown<T>() where T : Menu<T>
    {
        return Menu<T>.Instance != null && Menu<T>.Instance.gameObject.activeInHierarchy;
    }

    [Fact]
    public void ThePauseButtonStopsTimeAndInputAndResumeRestoresThem()
    {
        Game.Fresh();
        StartLevel();
        for (float t = 0f; t < 5f && Object.FindObjectOfType<BaseEnemy>() == null; t += 0.5f)
            Phone.Run(0.5f);
        BaseEnemy zombie = Object.FindObjectOfType<BaseEnemy>();
        Vector3 at = zombie.transform.position;

        Assert.True(Phone.Click("ButtonPause"));
        Phone.Run(2);
        Assert.True(Shown<PauseMenu>());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(EasyTouch.instance.enabled);
        Assert.Equal(at, zombie.transform.position);
        int shots = 0;
        EventManager.Instance.AddListener<OnWeaponAttack>(e => shots++);
        Phone.Tap(960, 700);
        Phone.Run(1);
        Assert.Equal(0, shots);

        Assert.True(Phone.Click("ButtonResume"));
        Phone.Run(1);
        Assert.False(Shown<PauseMenu>());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(EasyTouch.instance.enabled);
        Assert.NotEqual(at, zombie.transform.position);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HomeFromThePauseMenuLeavesForTheMapWithTimeRunning()
    {
        Game.Fresh();
        StartLevel();
        Phone.Click("ButtonPause");
        Phone.Run(1);

        Assert.True(Phone.Click("ButtonHome"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ARewardedAdBuysTheRevivalWithoutRubies()
    {
        Game.Fresh();
        StartLevel();
        Die();

        Assert.True(Phone.Click("ButtonReviveFree"));
        Phone.Run(4);

        Assert.False(Shown<ReviveMenu>());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(50f, Finder.Instance.playerController.Health);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheCountDownRunningOutLeadsToGameOver()
    {
        Game.Fresh();
        StartLevel();
        Die();

        Phone.Run(5);
        Assert.True(Shown<ReviveMenu>());
        Phone.Run(4);
        Assert.False(Shown<ReviveMenu>());
        Assert.True(Shown<GameOverMenu>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ASecondDeathGoesStraightToGameOver()
    {
        Game.Fresh();
        MoneySystem.Instance.AddRubys(10);
        StartLevel();
        Die();
        Phone.Click("ButtonReviveRuby");
        Phone.Run(3);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());

        bool offered = false;
        for (float t = 0f; t < 40f && !Shown<GameOverMenu>(); t += 0.5f)
        {
            Phone.Run(0.5f);
            offered |= Shown<ReviveMenu>();
        }
        Assert.True(Shown<GameOverMenu>());
        Assert.False(offered);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RetryFromGameOverOpensTheSameLevelsEquipmentAndStartsItAgain()
    {
        Game.Fresh();
        StartLevel();
        Die();
        Phone.Back();
        Phone.Run(4);
        Assert.True(Shown<GameOverMenu>());

        Assert.True(Phone.Click("ButtonRetry"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Shown<EquipMenu>());
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.Equal(1, Finder.Instance.gamePlayerManager.waveRoot.levelId);
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
    }
}
