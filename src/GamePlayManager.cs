/*
 * Runs one level as a state machine: InitStates wires loading, dialog, playing, pausing, game over
 * and win states and starts in loading, which spawns guns and either goes through the environment
 * and enemy intros or straight to DelayToPlayState, which then enters playing. Playing starts the
 * waves, and their completion switches to win, while a player death leads to a single revive offer
 * or to game over. Gold and rubies picked up during the level collect in tempCurrentGolds and
 * tempCurrentRubys and reach MoneySystem only when game over or win is entered. Time.timeScale and
 * EasyTouch input are shared switches that pause, dialogs, revive and both endings turn off and
 * on, and OnDestroy resets the time scale. Event listeners added in Start are removed in
 * OnDestroy.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : AbstractFSMBehaviour
{

    #region States
    /// <summary>
    /// Each state is a named BaseState whose enter, exit and during callbacks are assigned in
    /// InitStates; IsPlaying compares currentState against these references.
    /// </summary>
    BaseState loadingState;
    BaseState playingState;
    BaseState pausingState;
    BaseState gameOverState;
    BaseState winLevelState;
    BaseState onRevivingState;
    BaseState onDialogSate;
    BaseState onEnemyInforState;
    #endregion

    public Transform gunPosition;

    #region Events
    public System.Action OnLoadedGame;
    #endregion

    private PlayerController playerController;

    public GameObject coinPrefab;

    public WaveRoot waveRoot;
    
    /// <summary>
    /// Waited with WaitForSeconds, so it only elapses while timeScale is above zero; the win state
    /// leaves timeScale untouched until Celebrate freezes it after this delay.
    /// </summary>
    private float intervalDelayCelebrating = 2f;

    public float intervalDelayX2;
    /// <summary>
    /// Both values are passed unchanged to playerController.Revive at the end of the rewind
    /// sequence.
    /// </summary>
    public float bonusReviveHealth;
    public float reviveAmmoClipPercent;
    public int reviveRubys;

    /// <summary>
    /// Set when the revive menu is first shown; a later entry into the reviving state goes straight
    /// to game over, so a level allows at most one revive.
    /// </summary>
    private bool isRevived;

    /// <summary>
    /// Level earnings, raised by coin pickups and AddGoldAndRuby and shown in GamePlayMenu; they
    /// are added to MoneySystem only on game over or win.
    /// </summary>
    private int tempCurrentGolds;
    private int tempCurrentRubys;
    /// <summary>
    /// Starts at 0 and is raised only in the win state, so game over saves 0 unless win already
    /// ran.
    /// </summary>
    private int numberOfStars;

    [Header("Revive")]
    public int intervalRevivingClock = 120;
    /// <summary>
    /// The wave rewind is given 0.99 of this interval so it ends just before the coroutine's own
    /// wait of the full interval; with 1 the waves get 0.99 s.
    /// </summary>
    public float intervalReviveEffect = 1;

    [ReadOnly]
    public bool IsShowReady = true;

    /// <summary>
    /// Both flags are passed to VictoryMenu and are set only while stars are counted in the win
    /// state.
    /// </summary>
    private bool isComboStar;
    private bool isHealthStar;
    /// <summary>
    /// Limits the grenade tutorial to the first full charge in this level.
    /// </summary>
    private bool isFirstFullGrenade = true;

    [Header("Rescue Tut")]
    public Vector2 rescueTutLevel = new Vector2(1, 3);
    /// <summary>
    /// Measured in Time.time seconds from the last entry into the playing state.
    /// </summary>
    public float delayRescueTutAppear = 20f;


    [Header("Dialog & Enemy Infor")]
    public bool hasIntro;

    private int dialogId;

    [Header("Others")]
    public float requireHealthPercentageLeftToGainStar = 0.7f;

    private bool IsGainComboStar = true;

    /// <summary>
    /// Reset on every entry into playing, including the one after a revive, so the rescue tutorial
    /// delay restarts then.
    /// </summary>
    private float startPlayingTime;

    public override void Start()
    {
        playerController = Finder.Instance.playerController;
        // Assigned with =, so this replaces any death handler the controller held before.
        playerController.OnPlayerDied = HandleOnPlayerDied;

        RegisterListeners();

        base.Start();

        // Shows the current totals without the per-pickup flag that On_EnemyDead passes when a
        // reward was gained.
        if (Menu<GamePlayMenu>.Instance != null)
        {
            Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, false);
            Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, false);
        }


        // Overwrites any waveRoot set in the inspector with the level controller's active wave.
        waveRoot = GameLevelController.Instance.ActiveEnemyWave;

        // Both camera effects stay off until the revive rewind turns them on for its duration.
        Camera.main.GetComponent<Kino.AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;

        // Preloads the finish-level Admob ad so ShowFinishLevelAds can find it loaded when the
        // level ends.
        Finder.Instance.adsController.Load(AdPlacement.FinishLevel, AdNetwork.Admob);

        GlobalEventsTrigger.TriggerEventOnGamePlayStart();
    }

    /// <summary>
    /// Uses the same method references that RemoveListeners passes, so the removal in OnDestroy
    /// matches these registrations.
    /// </summary>
    private void RegisterListeners()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.AddListener<OnGrenadeFullCharged>(HandleOnGrenadeFullCharged);
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

    private void RemoveListeners()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.RemoveListener<OnGrenadeFullCharged>(HandleOnGrenadeFullCharged);
        EventManager.Instance.RemoveListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

    /// <summary>
    /// Shows the grenade tutorial only when a TutorialManager exists and has not marked it learned,
    /// and only once per level; KillAllTuts runs first so no other tutorial stays on screen.
    /// </summary>
    private void HandleOnGrenadeFullCharged(OnGrenadeFullCharged eventParam)
    {
        TutorialManager tutManager = FindObjectOfType<TutorialManager>();

        if (tutManager != null && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_GRENADE) && isFirstFullGrenade)
        {
            tutManager.KillAllTuts();
            tutManager.TutByType(TUT_TYPE.USE_GRENADE, null, false);

            isFirstFullGrenade = false;
        }
    }

    /// <summary>
    /// Creates the states, assigns their callbacks, registers them and switches to loading, which
    /// starts the whole level flow.
    /// </summary>
    public override void InitStates()
    {
        base.InitStates();
        loadingState = new BaseState("loading_state");

        playingState = new BaseState("playing_state");
        pausingState = new BaseState("pausing_state");
        gameOverState = new BaseState("game_over_state");
        winLevelState = new BaseState("win_level_state");

        onRevivingState = new BaseState("on_reviving_state");

        onDialogSate = new BaseState("on_dialog_state");

        // set action in state

        #region ON MANAGERS STATE 

        loadingState.OnEnterState = HandleOnEnterLoadingState;
        loadingState.OnExitState = HandleOnExitLoadingState;

        playingState.OnEnterState = HandleOnEnterPlayingState;
        playingState.OnExitState = HandleOnExitPlayingState;
        playingState.OnDuringState = HandleOnDuringPlayingState;

        winLevelState.OnEnterState = HandleOnEnterWinLevelState;
        gameOverState.OnEnterState = HandleOnEnterGameOverState;
        pausingState.OnEnterState = HandleOnEnterPausingState;
        pausingState.OnExitState = HandleOnExitPausingState;

        onRevivingState.OnEnterState = HandleOnEnterRevivingState;

        onDialogSate.OnEnterState = HandleOnEnterDialogState;
        #endregion


        RegisterState(loadingState);
        RegisterState(onDialogSate);
        RegisterState(playingState);
        RegisterState(pausingState);
        RegisterState(gameOverState);
        RegisterState(winLevelState);

        // Entering loading runs HandleOnEnterLoadingState, which starts InitGamePlay.
        SwitchState(loadingState);
    }


    /// <summary>
    /// Freezes scaled time and touch input while intros are shown; DelayToPlayState later restores
    /// timeScale to 1 and input.
    /// </summary>
    private void HandleOnEnterDialogState()
    {
        Time.timeScale = 0;

        SetEnabledEasyTouch(false);

        var environmentIntroManager = InstanceManager<EnvironmentIntroManager>.Instance;

        // The environment intro is skipped when there is no manager, no environment, or it was
        // already introduced; otherwise the enemy intro check runs from its OnFinished callback,
        // so the two intros never overlap.
        if (environmentIntroManager == null || !environmentIntroManager.HasEnvironment || environmentIntroManager.IsNotExistOrAlreadyIntroduced)
        {
            CheckAndShowEnemyIntro();

        }
        else
        {
            environmentIntroManager.OnFinished = () => { CheckAndShowEnemyIntro(); };
            environmentIntroManager.ShowEnvironmentIntro();
        }
    }

    /// <summary>
    /// Looks up an enemy intro for the selected stage and level; both branches end in
    /// DelayToPlayState, either at once or when the intro's close button completes.
    /// </summary>
    private void CheckAndShowEnemyIntro()
    {
        var enemyIntroManager = InstanceManager<EnemyIntroManager>.Instance;
        int stageId = PlayerPrefsManager.GetSelectedStage();
        int levelId = PlayerPrefsManager.GetSelectedLevel();
        
        if (enemyIntroManager == null || !enemyIntroManager.HasEnemyIntro(stageId, levelId))
        {
            StartCoroutine(DelayToPlayState());
        }
        else
        {
            enemyIntroManager.OnCompletedCloseBtn = () => { StartCoroutine(DelayToPlayState()); };
            enemyIntroManager.Show(stageId, levelId);
        }

    }

    /// <summary>
    /// On the first death this pauses, stops spawning, recycles every pooled object and shows the
    /// revive menu, whose answer is expected through RevivePlayer.
    /// </summary>
    private void HandleOnEnterRevivingState()
    {
        if (!isRevived)
        {
            Pause(true);

            if (waveRoot != null)
            {
                waveRoot.StopSpawningWave();
            }
            
            // An exception from RecycleAll is swallowed so the revive menu is still shown.
            try
            {
                SpawnerManager.Instance.RecycleAll();
            } catch (System.Exception)
            {

            }

            ReviveMenu.Show();

            isRevived = true;
        }
        else
        {
            SwitchState(gameOverState);
        }

    }

    public void StopAllWaves()
    {
        if (waveRoot != null)
        {
            waveRoot.ForceStopAndKillAllZombies();
        }
    }

    /// <summary>
    /// A declined or failed revive ends in game over; a successful one plays a rewind effect,
    /// revives the player and resumes play.
    /// </summary>
    IEnumerator _RevivePlayer(bool isSuccess)
    {
        if (!isSuccess)
        {
            SwitchState(gameOverState);
            yield break;
        }

        // delay to resume
        yield return new WaitForSecondsRealtime(0.2f);
        Time.timeScale = 1;


        Camera.main.GetComponent<Kino.AnalogGlitch>().enabled = true;
        Camera.main.GetComponent<BWEffect>().enabled = true;


        WarningMenu.Show("Rewinding", WarningType.Normal);
        ForceToClearIngameUI();

        waveRoot.OnRevivedPlayer(intervalReviveEffect * 0.99f);

        // Together with the next wait the player is revived intervalReviveEffect plus one second
        // after the rewind starts, for example 2 s with an interval of 1.
        yield return new WaitForSeconds(intervalReviveEffect);
        yield return new WaitForSeconds(1f);
        playerController.Revive(bonusReviveHealth, reviveAmmoClipPercent);


        var inGameItemList = FindObjectOfType<InGameItemList>();
        if (inGameItemList != null)
        {
            inGameItemList.Reset();
        }

        Camera.main.GetComponent<Kino.AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;

        WarningMenu.Hide();

        // Re-enables touch input and music; timeScale is already 1 here.
        Pause(false);

        // Analytics errors are caught so they cannot stop the switch back to playing.
        try
        {
            GlobalEventsTrigger.TriggerEventOnReviveSuccess();
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_PLAYER_REVIVED);
        }
        catch (System.Exception)
        {
        }

        // Re-entering playing runs HandleOnEnterPlayingState again, which calls PlayLevel and
        // spawns the next wave.
        SwitchState(playingState);
    }

    /// <summary>
    /// Hides the grenade indicator and ends any tutorial; called before the rewind and when the
    /// level ends.
    /// </summary>
    private void ForceToClearIngameUI()
    {
        GrenadeIndicator.Instance.Hide();

        var tutManager = FindObjectOfType<TutorialManager>();
        if (tutManager != null)
        {
            tutManager.KillAllTuts();
        }
    }

    /// <summary>
    /// Public entry for the revive answer; the default treats the call as a successful revive.
    /// </summary>
    public void RevivePlayer(bool isSuccess = true)
    {
        StartCoroutine(_RevivePlayer(isSuccess));
    }


    private void HandleOnExitPausingState()
    {

    }

    private void HandleOnEnterPausingState()
    {
    }

    /// <summary>
    /// Adds the level earnings to MoneySystem, freezes time, saves a record with the current score
    /// and stars, updates experience with the score divided by 1000, and shows the game over menu
    /// with input off.
    /// </summary>
    private void HandleOnEnterGameOverState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        ForceToClearIngameUI();

        MoneySystem.Instance.AddGolds(tempCurrentGolds);
        MoneySystem.Instance.AddRubys(tempCurrentRubys);
        Time.timeScale = 0;

        LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel(), Finder.Instance.scoreController.CurrentScore, tempCurrentGolds, tempCurrentRubys, numberOfStars);

        if (Finder.Instance != null && Finder.Instance.googlePlayGame != null)
        {
            Finder.Instance.googlePlayGame.UpdatePlayerExp(Finder.Instance.scoreController.CurrentScore / 1000);
        }

        GameOverMenu.Show(Finder.Instance.scoreController.CurrentScore, tempCurrentGolds, 0);
        SetEnabledEasyTouch(false);

        SoundManager.Instance.PlaySoundGameOver();

        GlobalEventsTrigger.TriggerEventOnGamePlayEnding();
    }

    /// <summary>
    /// Stops spawning, clears tutorials, counts stars, saves progress and money, plays the victory
    /// animation and starts Celebrate for the delayed victory UI.
    /// </summary>
    private void HandleOnEnterWinLevelState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        ForceToClearIngameUI();

        // A combo level pays its reward with the level's pickups and shows its own victory menu.
        if (InstanceManager<ComboModeController>.Instance != null)
        {
            int golds = tempCurrentGolds + ComboModeController.Instance.ComboModeData.TotalGold;
            MoneySystem.Instance.AddGolds(golds);
            MoneySystem.Instance.AddRubys(tempCurrentRubys);
            ComboVictoryMenu.Show(golds, tempCurrentRubys);
            GlobalEventsTrigger.TriggerEventOnGamePlayEnding();
            return;
        }

        var introController = FindObjectOfType<IntroController>();
        // With an IntroController present the level awards all three stars and both star flags,
        // and skips saving records, experience, profile and victory count.
        if (introController)
        {
            isHealthStar = true;
            isComboStar = true;
            numberOfStars = 3;
        }
        else
        {
            // One star is always awarded for finishing the level.
            numberOfStars++;

            var playerHealthPercentage = playerController.Health / playerController.maxHealth;
            if (playerHealthPercentage >= requireHealthPercentageLeftToGainStar)
            {
                isHealthStar = true;
                numberOfStars++;
            }

            // Combo star rule: total combo must reach total zombies times comboStarRequire; with
            // 40 zombies and 0.5 the player needs a combo of 20.
            if (ComboController.Instance.GetTotalCombo() >= waveRoot.GetTotalZombieOfAllWaves() * waveRoot.comboStarRequire)
            {
                isComboStar = true;
                numberOfStars++;
            }

            // Each star adds 5000 to the saved score, so a score of 12000 with 2 stars is saved as
            // 22000.
            var finalScore = Finder.Instance.scoreController.CurrentScore + numberOfStars * 5000;

            // Gold in the record includes 200 per star, so 150 gold with 2 stars is saved as 550.
            LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel(), finalScore, tempCurrentGolds + numberOfStars * 200, tempCurrentRubys, numberOfStars);

            LevelManager.Instance.SaveLevelCompleted();

            if (Finder.Instance != null && Finder.Instance.googlePlayGame != null)
            {
                Finder.Instance.googlePlayGame.UpdatePlayerExp(finalScore / 1000);
            }

            // Profile and analytics updates are wrapped so their errors cannot stop the victory
            // flow.
            try
            {
                Finder.Instance.googlePlayGame.UpdateUserProfile(Finder.Instance.socialManager.facebookUser, LevelManager.Instance.GetAllStageData(), PlayerPrefsManager.GetCompletedStage() + 1, PlayerPrefsManager.GetCompletedLevel());
            }
            catch (System.Exception)
            {
            }

            try
            {
                OneTracker.Instance.SetUserProperty("highest_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetCompletedStage(), PlayerPrefsManager.GetCompletedLevel()));
            }
            catch (System.Exception)
            {
            }

            // Counted only for wins without an IntroController; Celebrate reads this count to
            // decide whether to offer the rate menu.
            var victoryCount = PlayerPrefsManager.GetInt("victory_count");
            victoryCount++;
            PlayerPrefsManager.SetInt("victory_count", victoryCount);
        }

        // The star bonus is added in both branches, so an intro win with 3 stars adds 600 extra
        // gold.
        MoneySystem.Instance.AddGolds(tempCurrentGolds + numberOfStars * 200);
        MoneySystem.Instance.AddRubys(tempCurrentRubys);

        Finder.Instance.playerController.PlayAnimationVictory();

        StartCoroutine(Celebrate());

        GlobalEventsTrigger.TriggerEventOnGamePlayEnding();
        GlobalEventsTrigger.TriggerEventOnPlayerCompleteStage(Finder.Instance.playerController.IsHurt);
    }

    /// <summary>
    /// Waits in scaled time, plays the victory sound and notification, then freezes time and input
    /// before showing the rate menu or the victory menu.
    /// </summary>
    IEnumerator Celebrate()
    {
        yield return new WaitForSeconds(intervalDelayCelebrating);

        SoundManager.Instance.PlaySoundVictory();

        yield return StartCoroutine(IEShowVictoryUI());

        Time.timeScale = 0;
        SetEnabledEasyTouch(false);

        var victoryCount = PlayerPrefsManager.GetInt("victory_count", 0);
        var showRateMenu = PlayerPrefsManager.GetBool("show_rate_menu", false);

        //check FirstIntro
        var firstIntro = FindObjectOfType<IntroController>();

        // The rate menu is offered only outside the intro, only until the player has chosen to
        // rate, and only when the victory count is a multiple of the remote delay; with a delay of
        // 3 it appears on wins 3, 6 and 9.
        if (firstIntro == null && !showRateMenu && victoryCount % RemoteSettingsConfig.RateMenuExperimentDelay == 0)
        {
            RateMenu.Show((isRate) =>
            {
                if (!isRate)
                {
                    // Every branch ends in the same VictoryMenu call, which shows tempCurrentGolds
                    // without the star bonus next to numberOfStars.
                    VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore, ComboController.Instance.GetTotalCombo(), (int)playerController.Health, tempCurrentGolds, tempCurrentRubys, numberOfStars, isComboStar, isHealthStar);
                }
                else
                {
                    // Saving this flag stops the rate menu from being offered again.
                    PlayerPrefsManager.SetBool("show_rate_menu", true);
                    new DialogBuilder().SetTitle("Awesome").SetMessage("Thank you for your support!").SetCancelable(false).SetOnPositiveButtonClick(() => {
                        VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore, ComboController.Instance.GetTotalCombo(), (int)playerController.Health, tempCurrentGolds, tempCurrentRubys, numberOfStars, isComboStar, isHealthStar);
                    }).SetOnNegativeButtonClick(() =>
                    {
                        VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore, ComboController.Instance.GetTotalCombo(), (int)playerController.Health, tempCurrentGolds, tempCurrentRubys, numberOfStars, isComboStar, isHealthStar);
                    })
                    .Show();
                }
            });
        }
        else
        {
            VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore, ComboController.Instance.GetTotalCombo(), (int)playerController.Health, tempCurrentGolds, tempCurrentRubys, numberOfStars, isComboStar, isHealthStar);
        }
    }

    IEnumerator IEShowVictoryUI()
    {
        yield return StartCoroutine(NotificationVictory.ShowUp());
    }

    /// <summary>
    /// Stops every coroutine this behaviour started, then raises OnLoadedGame as the level leaves
    /// loading for either the dialog or the playing state.
    /// </summary>
    private void HandleOnExitLoadingState()
    {
        StopAllCoroutines();
        if (OnLoadedGame != null)
        {
            OnLoadedGame();
        }
    }

    /// <summary>
    /// Starts the load sequence and the in-game music together.
    /// </summary>
    private void HandleOnEnterLoadingState()
    {
        Debug.Log("Enter loading state");
        StartCoroutine(InitGamePlay());
        SoundManager.Instance.PlayInGameMusic();
    }

    /// <summary>
    /// Builds a key such as "1-3" for stage 1, level 3, used as the prefix of the per-level play
    /// count key.
    /// </summary>
    private string GetLevelId()
    {
        return PlayerPrefsManager.GetSelectedStage() + "-" + PlayerPrefsManager.GetSelectedLevel();
    }

    /// <summary>
    /// Input stays off during a 1 s pause, the optional ready notification and a further 0.5 s;
    /// timeScale is set to 1 first so these waits run after a frozen dialog state.
    /// </summary>
    IEnumerator DelayToPlayState()
    {
        SetEnabledEasyTouch(false);
        Time.timeScale = 1;

        yield return new WaitForSeconds(1f);

        if (IsShowReady)
        {
            yield return StartCoroutine(NotificationReadyGame.ShowUp());
        }

        yield return new WaitForSeconds(0.5f);

        GlobalEventsTrigger.TriggerEventOnGameShowUpReadyEnd();

        SetEnabledEasyTouch(true);
        SwitchState(playingState);
    }

    /// <summary>
    /// Gun spawning runs alongside this wait of 1.3 s, after which the level goes to the dialog
    /// state or straight to DelayToPlayState.
    /// </summary>
    private IEnumerator InitGamePlay()
    {
        StartCoroutine(SpawnActiveGuns());
        yield return new WaitForSeconds(1.3f);

        if (hasIntro)
        {
            SwitchState(onDialogSate);
        }
        else
        {
            yield return StartCoroutine(DelayToPlayState());
        }
    }

    /// <summary>
    /// An IntroController always unlocks the missile button; otherwise the unlock is saved once the
    /// selected stage is at least 1 and the selected level is at least 3, both checked on their
    /// own, so stage 2 level 1 does not unlock it.
    /// </summary>
    private void SetActiveButtonUseMissile()
    {

        if (FindObjectOfType<IntroController>())
        {
            PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
            return;
        }

        if (!PlayerPrefsManager.IsCanUseMissileSupport())
        {
            //stage 2 level 4
            if (PlayerPrefsManager.GetSelectedStage() >= 1 && PlayerPrefsManager.GetSelectedLevel() >= 3)
            {
                PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            }
        }

        Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
    }

    private void HandleOnExitPlayingState()
    {
    }

    /// <summary>
    /// Runs while playing; once the delay has passed it shows the rescue tutorial if it is not yet
    /// learned and the selected stage and level match rescueTutLevel.
    /// </summary>
    private void HandleOnDuringPlayingState()
    {
        if (Time.time - startPlayingTime > delayRescueTutAppear)
        {
            var tutManager = Finder.Instance.TutorialManager;
            if (tutManager != null &&
                !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.RESCUE_BUTTON) &&
                rescueTutLevel.x == PlayerPrefsManager.GetSelectedStage() &&
                rescueTutLevel.y == PlayerPrefsManager.GetSelectedLevel())
            {
                tutManager.TutByType(TUT_TYPE.RESCUE_BUTTON, null, false);
            }
        }
    }

    private void HandleOnEnterPlayingState()
    {
        SetActiveButtonUseMissile();
        // The count is only written while it is 0, so the key goes from 0 to 1 and then stays at
        // 1.
        var countPlayedLevel = PlayerPrefsManager.GetInt(GetLevelId() + "_COUNT");
        if (countPlayedLevel == 0)
        {
            PlayerPrefsManager.SetInt(GetLevelId() + "_COUNT", countPlayedLevel + 1);
        }

        StartCoroutine(DelayShowWeaponTut());

        PlayLevel();
        startPlayingTime = Time.time;
    }

    /// <summary>
    /// Shows the weapon tutorial at most once per device, guarded both by the LEARN_WEAPON_TUT
    /// preference and by the tutorial manager's learned status.
    /// </summary>
    IEnumerator DelayShowWeaponTut()
    {
        yield return new WaitForSeconds(0.5f);

        var tutManager = Finder.Instance.TutorialManager;

        if (PlayerPrefs.GetInt("LEARN_WEAPON_TUT", 0) == 0 && tutManager != null && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_WEAPON))
        {
            tutManager.KillAllTuts();
            tutManager.TutByType(TUT_TYPE.USE_WEAPON, null, false);

            PlayerPrefs.SetInt("LEARN_WEAPON_TUT", 1);
            yield break;
        }
    }

    /// <summary>
    /// OnCompleted is set before the first spawn so finishing the last wave switches to win; with
    /// no waveRoot no waves start and only MakeGameVictory can end the level as a win.
    /// </summary>
    private void PlayLevel()
    {
        if (waveRoot != null)
        {
            waveRoot.OnCompleted = () =>
            {
                SwitchState(winLevelState);
            };

            waveRoot.SpawnNextWave();
        }
    }

    public void MakeGameVictory()
    {
        SwitchState(winLevelState);
    }

    public void MakeGameOver()
    {
        SwitchState(gameOverState);
    }

    /// <summary>
    /// Polls the equipment container once per frame until it has guns, then parents each one to
    /// gunPosition at its local origin.
    /// </summary>
    private IEnumerator SpawnActiveGuns()
    {
        GameObject[] activeGuns = null;
        while (activeGuns == null || activeGuns.Length == 0)
        {
            activeGuns = PlayerEquipmentContainer.Instance.activeGuns;
            yield return null;
        }

        foreach (var item in activeGuns)
        {
            item.transform.SetParent(gunPosition);
            item.transform.localPosition = Vector3.zero;
        }

    }

    /// <summary>
    /// The reward is added only when the flying coin reaches the gold counter, so the totals lag
    /// behind the kill by the coin's fade and flight time.
    /// </summary>
    private void On_EnemyDead(OnEnemyDead eventParam)
    {
        StartCoroutine(SpawnCoin(eventParam.deadEnemy.transform.position, delegate () {
            tempCurrentGolds += eventParam.deadEnemy.gold;
            tempCurrentRubys += eventParam.deadEnemy.ruby;
            if (Menu<GamePlayMenu>.Instance != null)
            {
                Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, eventParam.deadEnemy.gold > 0);
                Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, eventParam.deadEnemy.ruby > 0);
            }
        }));
    }

    /// <summary>
    /// Adds rewards at once with no coin effect; the totals change even when the menu is missing
    /// and only the display update is skipped.
    /// </summary>
    public void AddGoldAndRuby(int gold, int ruby)
    {
        tempCurrentRubys += ruby;
        tempCurrentGolds += gold;
        if (Menu<GamePlayMenu>.Instance == null)
        {
            Debug.LogError("GamePlayMenu is null");
            return;
        }

        Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, gold > 0);
        Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, ruby > 0);

    }

    /// <summary>
    /// Levels with a boss go straight to game over; other levels go through the reviving state.
    /// </summary>
    private void HandleOnPlayerDied()
    {
        if (waveRoot.HasBoss)
        {
            SwitchState(gameOverState);
        }
        else
        {
            SwitchState(onRevivingState);
        }

    }

    /// <summary>
    /// Opens the pause menu only when pausing; unpausing just resumes play.
    /// </summary>
    public void ShowPauseMenu(bool isPause)
    {
        if (isPause)
        {
            PauseMenu.Show();
        }

        Pause(isPause);
    }

    /// <summary>
    /// Pausing stops the player and gun, blocks input, freezes time, pauses music and disables any
    /// score combo effect; resuming undoes time, input and music.
    /// </summary>
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            playerController.StopPlayerAndGun();
            SetEnabledEasyTouch(false);

            Time.timeScale = 0;
            SoundManager.Instance.PauseMusic();

            var scoreComboEffect = FindObjectOfType<ScoreComboEffect>();
            if (scoreComboEffect == null)
            {
                // The early return is the last step of pausing, so no pause work is skipped when
                // no combo effect exists.
                return;
            }
            scoreComboEffect.DisableEffect(0f);
        }
        else
        {
            Time.timeScale = 1;
            SetEnabledEasyTouch(true);
            SoundManager.Instance.ResumeMusic();
        }
    }

    /// <summary>
    /// Compares state references, so it is false during loading, intros, revive and both endings.
    /// </summary>
    public bool IsPlaying()
    {
        return currentState == playingState;
    }

    #region Gameplay
    /// <summary>
    /// Spawns a pooled coin at the death point, waits its fade interval in scaled time, then flies
    /// it at 20 units per second to the world point under the gold UI target, returning it to the
    /// pool and running the callback on arrival.
    /// </summary>
    IEnumerator SpawnCoin(Vector3 pos, DG.Tweening.TweenCallback callback)
    {
        GameObject coin = SpawnerManager.Instance.Instantiate(coinPrefab);
        coin.transform.position = pos;

        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";
        yield return new WaitForSeconds(coin.GetComponent<Coin>().intervalFading);

        Vector3 targetPosition;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(Menu<GamePlayMenu>.Instance.goldTargetPosition.rectTransform, Menu<GamePlayMenu>.Instance.goldTargetPosition.transform.position, Camera.main, out targetPosition);
        Vector3[] paths = new Vector3[] { coin.transform.position, targetPosition };
        // Moving the coin to the Camera sorting layer for the flight changes how it is drawn
        // against the scene while it travels to the UI.
        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Camera";
        coin.transform.DOPath(paths, 20f, pathType: PathType.Linear).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            SpawnerManager.Instance.Destroy(coin);
            callback();
        });
    }
    #endregion

    #region Game's State

    /// <summary>
    /// Turning the EasyTouch instance off blocks touch gestures; pause, dialogs and both endings
    /// use this.
    /// </summary>
    public void SetEnabledEasyTouch(bool isEnabled)
    {
        EasyTouch.instance.enabled = isEnabled;
    }



    #endregion



    /// <summary>
    /// Toggles on the current scale, so 1 becomes 3 and 3 becomes 1; a paused scale of 0 also
    /// becomes 3.
    /// </summary>
    public void SpeedUp(bool isSpeedUp)
    {
        if (Time.timeScale <= 1f)
        {
            Time.timeScale = 3f;
        }
        else
        {
            Time.timeScale = 1f;
        }

    }

    /// <summary>
    /// Removes the event listeners and sets timeScale back to 1 so a level that ended frozen does
    /// not freeze the next scene.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListeners();
        CleanUp();
    }

    private void CleanUp()
    {
        Time.timeScale = 1;
    }

    static System.Action<AdNetwork, AdPlacement> OnFinishLevelAdClosed;

    /// <summary>
    /// Stores the scene intent and shows the finish-level ad if it is loaded, so the scene loads
    /// from OnAdCompleted; when no ad is loaded or the check throws, the scene loads directly.
    /// </summary>
    public void ShowFinishLevelAds(Intent intent)
    {
        SceneLoader.PutExtras(intent);

        // The ad callbacks are assigned with =, so they replace handlers left by any earlier
        // caller.
        Finder.Instance.adsController.OnAdStarted = (network, placement) =>
            {
                LoadingController.instance.Closed();

                var extraParameters = new Firebase.Analytics.Parameter[]
                    {
                        new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                        new Firebase.Analytics.Parameter("ad_placement", placement.ToString()),
                        new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
                    };

                OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_ADS_START_FINISH_LEVEL, network, placement), extraParameters);
            };


        Finder.Instance.adsController.OnAdCompleted = (network, placement, finishEvent) =>
        {
            Debug.Log("loading ad completed");

            // Time is unfrozen because game over and Celebrate both leave timeScale at 0.
            Time.timeScale = 1;

            LoadingController.instance.Closed();
            LoadingController.instance.LoadingWithoutClose(intent.SceneName);

            var extraParameters = new Firebase.Analytics.Parameter[]
                {
                    new Firebase.Analytics.Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()),
                    new Firebase.Analytics.Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()),
                    new Firebase.Analytics.Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()),
                    new Firebase.Analytics.Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()),
                    new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                    new Firebase.Analytics.Parameter("ad_placement", placement.ToString()),
                    new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
                };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_ADS_DONE_FINISH_LEVEL, network, placement, true), extraParameters);
        };

        try
        {
            if (Finder.Instance.adsController.IsAdsLoaded(AdPlacement.FinishLevel, AdNetwork.Admob))
            {
                Finder.Instance.adsController.ShowAd(AdPlacement.FinishLevel, AdNetwork.Admob);

                var extraParameters = new Firebase.Analytics.Parameter[]
                    {
                        new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel()))
                    };

                OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_ADS_SHOW_FINISH_LEVEL, extraParameters);

                return;
            }
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);

        }
        SceneLoader.Load(intent, true);
}

    /// <summary>
    /// One-shot flag so the low-health rescue tutorial is shown at most once per level.
    /// </summary>
    private bool isShowCallMissibleGuide;
    
    /// <summary>
    /// Only damage counts; when health falls to 30 percent or below, for example 25 of 100, the
    /// rescue tutorial is shown once.
    /// </summary>
    private void OnPlayerHealthChange(OnPlayerHealthChange parameters)
    {
        if (parameters.changeValue >= 0f)
        {
            return;
        }

        var playerHealthPercentage = parameters.currentHealth / parameters.maxHealth;
        if (playerHealthPercentage <= 0.3f && !isShowCallMissibleGuide)
        {
            isShowCallMissibleGuide = true;

            var tutManager = Finder.Instance.TutorialManager;
            if (tutManager != null)
            {
                tutManager.TutByType(TUT_TYPE.RESCUE_BUTTON, null, true);
            }

        }
    }
}
