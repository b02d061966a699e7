/*
 * Plays stage 1 level 1, started with Game.StartLevel or through the map buttons. It checks kills,
 * gold pickups, saving, revives, shooting and reloading, plus two lifetime checks: a single
 * ObjectPool across restarts, and no drop-rule listeners left after leaving. DropRuleListeners
 * reads EventManager's private listener table by reflection. Event counters are attached with
 * EventManager.Instance.AddListener after the level has started, so they only see events from that
 * point on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Playing a level: stage 1 level 1 started from the map as a player starts it; the zombies come in waves down
// their path, taps on them fire the gun and kill them, their gold is picked up, and the level ends won (saved
// with its gold) or, when the player dies, with the revive offer and then game over.
public class PlayJobTests
{
    static BaseEnemy[] Zombies()
    {
        return UnityEngine.Object.FindObjectsOfType<BaseEnemy>();
    }

    [Fact]
    public void TappingTheZombiesWinsTheLevelAndSavesItWithTheGoldPickedUp()
    {
        Game.Fresh();
        Game.StartLevel();
        int killed = 0;
        EventManager.Instance.AddListener<OnEnemyDead>(e => killed++);

        Game.TapZombies(25);
        Phone.Run(8);

        // Exactly 7 zombies must die for the level to end won.
        Assert.Equal(7, killed);
        Assert.True(Game.Shown<VictoryMenu>());
        Assert.Equal(1, PlayerPrefsManager.GetCompletedLevel());
        // The record key names stage 1 level 1, and its stars must be 1 to 3.
        int stars = PlayerPrefsManager.GetInt("level_record_1_1_stars");
        Assert.InRange(stars, 1, 3);
        int picked = int.Parse(Menu<GamePlayMenu>.Instance.goldText.text);
        Assert.True(picked >= 100);
        // A win pays stars * 200 on top of the gold picked up: 120 picked up and 2 stars make 520.
        Assert.Equal(picked + stars * 200, MoneySystem.Instance.GetCurrentGolds());
        Assert.Empty(EngineLoop.Exceptions);
    }

    // The spawner lives on across scenes: the copy that each later main menu brings is dropped with no pool of its own.
    [Fact]
    public void ALevelStartedAgainFromTheMainMenuHasStillOnePool()
    {
        Game.Fresh();
        Game.StartLevel();
        Game.StartLevel();
        Game.StartLevel();

        // Each StartLevel passes through the main menu again; one ObjectPool after three starts
        // shows that none of the extra copies kept a pool.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ObjectPool>());
    }

    [Fact]
    public void APlayerWhoDoesNotFireDiesIsOfferedARevivalAndOnBackGetsGameOverWithTheLevelStillOpen()
    {
        Game.Fresh();
        Game.StartLevel();

        // 25 s without firing kills the player, and the revive offer stops time.
        Phone.Run(25);
        Assert.True(Game.Shown<ReviveMenu>());
        Assert.Equal(0f, Time.timeScale);
        Phone.Back();
        Phone.Run(4);

        Assert.True(Game.Shown<GameOverMenu>());
        // Declined by Back, the game ends with the level unsaved and no gold paid.
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.True(Phone.Click("ButtonMenu"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RubiesBuyTheRevivalWhichGivesBackHealthAndAmmoAndPlayGoesOn()
    {
        Game.Fresh();
        // Ten rubies are the revive's exact price, so the balance must end at 0.
        MoneySystem.Instance.AddRubys(10);
        Game.StartLevel();
        Phone.Run(25);
        PlayerController player = Finder.Instance.playerController;
        // The spare clips are read before the revive, which must raise them.
        int clips = player.activeGun.RestClip;

        Assert.True(Phone.Click("ButtonReviveRuby"));
        Phone.Run(3);

        Assert.False(Game.Shown<ReviveMenu>());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(50f, player.Health);
        Assert.True(player.activeGun.RestClip > clips);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TooFewRubiesForTheRevivalOpenTheBankOverTheLevelAndItsClosingTriesAgainAndIsRefused()
    {
        Game.Fresh();
        // Five rubies are too few for the revive, and ButtonOK on the refusal opens the bank over
        // the frozen level.
        MoneySystem.Instance.AddRubys(5);
        Game.StartLevel();
        Phone.Run(25);

        Assert.True(Phone.Click("ButtonReviveRuby"));
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(1);
        Assert.True(Game.Shown<BankMenu>());
        Assert.True(Phone.Click("ButtonClosePurchase"));
        // The free-ruby button's daily bonus pays in the frozen level.
        int golds = MoneySystem.Instance.GetCurrentGolds();
        Assert.True(Phone.Click("ButtonFreeRuby"));
        Phone.Run(1);
        Assert.NotNull(DailyBonusMenu.Instance);
        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(5);
        Assert.Equal(golds + 100, MoneySystem.Instance.GetCurrentGolds());
        // After the daily bonus has paid 100 gold, Back closes it and ButtonLeft leaves the bank.
        // Leaving retries the ruby revive, which is refused again, so the offer is back and the
        // rubies are still 5.
        Phone.Back();
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLeft"));
        Phone.Run(1.5f);

        Assert.False(Game.Shown<BankMenu>());
        Assert.True(Game.Shown<ReviveMenu>());
        Assert.Equal(5, MoneySystem.Instance.GetCurrentRubys());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TapsDuringTheCountDownDoNotFire()
    {
        Game.Fresh();
        // The level is started by hand so the test knows its timing: 4 s after Start, the pre-play
        // count-down is still running when the first tap comes.
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Phone.Click("ButtonStage1");
        Phone.Run(1);
        Phone.Click("ButtonLevel1");
        Phone.Run(1);
        Phone.Click("ButtonStartGame");
        Phone.Run(4);
        int shots = 0;
        EventManager.Instance.AddListener<OnWeaponAttack>(e => shots++);

        Phone.Tap(960, 700);
        Phone.Run(1);
        Assert.Equal(0, shots);

        // 6 s more ends the count-down, and the same tap then fires exactly once.
        Phone.Run(6);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Phone.Tap(960, 700);
        Phone.Run(1);
        Assert.Equal(1, shots);
    }

    [Fact]
    public void TheReloadButtonFillsAPartSpentClipAfterTheReloadTime()
    {
        Game.Fresh();
        Game.StartLevel();
        BaseWeapon gun = Finder.Instance.playerController.activeGun;
        Phone.Tap(960, 700);
        Phone.Run(0.5f);
        Phone.Tap(960, 700);
        Phone.Run(0.5f);
        // Two shots leave the clip two rounds short.
        Assert.Equal(gun.ammoInClip - 2, gun.CurrentAmmoInClip);

        Assert.True(Phone.Click("ButtonReload"));
        Phone.Run(0.5f);
        // 0.5 s after the reload button the clip is still short, and it is full at 1.1 s, so the
        // reload time lies between those two.
        Assert.Equal(gun.ammoInClip - 2, gun.CurrentAmmoInClip);
        Phone.Run(0.6f);
        Assert.Equal(gun.ammoInClip, gun.CurrentAmmoInClip);
    }

    [Fact]
    public void TheAmmoDisplayShowsTheRoundsInTheClipOneFewerAShotAndAFullClipAfterAReload()
    {
        Game.Fresh();
        Game.StartLevel();
        BaseWeapon gun = Finder.Instance.playerController.activeGun;
        TMP_Text ammo = Menu<GamePlayMenu>.Instance.ammunitionBeltBar.GetComponent<TMP_Text>();
        // The text shows the rounds in the clip: with a 12-round clip it reads 12, then 11 and 10
        // after two shots, and 12 again after the reload.
        Assert.Equal(gun.ammoInClip.ToString(), ammo.text);

        Phone.Tap(960, 700);
        Phone.Run(0.5f);
        Assert.Equal((gun.ammoInClip - 1).ToString(), ammo.text);
        Phone.Tap(960, 700);
        Phone.Run(0.5f);
        Assert.Equal((gun.ammoInClip - 2).ToString(), ammo.text);

        Assert.True(Phone.Click("ButtonReload"));
        Phone.Run(1.1f);
        Assert.Equal(gun.ammoInClip.ToString(), ammo.text);
    }

    [Fact]
    public void TheDropRulesOfALevelStopListeningWhenTheLevelIsLeft()
    {
        Game.Fresh();
        Game.StartLevel();
        // Starting the level registers drop-rule handlers, and loading MainMenu must remove every
        // one of them.
        Assert.NotEqual(0, DropRuleListeners());

        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.Equal(0, DropRuleListeners());
    }

    static int DropRuleListeners()
    {
        // Reads EventManager's private listeners field, a map from event type to its delegates,
        // and counts the delegates whose Target is a DropItemLogicBase across all event types. The
        // test breaks if that field is renamed or its type changes.
        FieldInfo field = typeof(EventManager).GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((Dictionary<Type, List<Delegate>>)field.GetValue(EventManager.Instance)).Values.Sum(handlers => handlers.Count(h => h.Target is DropItemLogicBase));
    }
}
