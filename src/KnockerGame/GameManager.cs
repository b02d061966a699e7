/*
 * Runs the mini-game as a chain of states. Loading waits two seconds, intro shows the intro panel
 * and moves on when that panel is hidden, the ready notification plays, then playing polls the
 * main mission until it reports failed or success. On failure the code logs end-of-game analytics,
 * freezes time and shows the end notification and then the result dialog. When that dialog closes
 * it stores the gold as the reward value and loads the main menu, with an ad shown on some
 * finishes. On success it shows the result dialog and then the reward panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

namespace KnockerGame
{
    public class GameManager : AbstractFSMBehaviour
    {
        public event System.Action OnGameReady;
        /// <summary>
        /// Raised with false on game over and with true on a win, before the null checks on the UI
        /// and score managers, so listeners hear it even when those managers are absent.
        /// </summary>
        public event System.Action<bool> OnGameFinished;
        private BaseState loadingState;
        private BaseState introState;
        private BaseState notificationReadyState;
        private BaseState playingState;
        private BaseState winState;
        private BaseState gameOverState;
        private BaseState rewardState;

        /// <summary>
        /// Value of Time.time when playing began; PlayingTime is measured from it.
        /// </summary>
        private float startTime;

        [HideInInspector]
        public Mission mainMission;

        private float playingTime;

        /// <summary>
        /// Assigned in Awake, so Instance returns the most recently awoken GameManager.
        /// </summary>
        static GameManager _instance;

        /// <summary>
        /// Mirrors the enemy count of the latest point change; see OnPointChanged.
        /// </summary>
        private int lives;

        public static GameManager Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public float PlayingTime
        {
            get { return playingTime; }
            set { playingTime = value; }
        }

        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }

        public GAME_MODE GameMode { get { return GetGameMode(); } }



        void Awake()
        {
            _instance = this;
        }

        public override void Start()
        {
            base.Start();
            // The mode picks the watched mission: index 0 for NORMAL and index 1 for REWARD.
            // REWARD mode therefore needs at least two missions. If no mission is picked,
            // mainMission stays null and OnDuringPlayingState only tracks time.
            if (InstanceManager<MissionManager>.Instance != null)
            {
                if (InstanceManager<MissionManager>.Instance.missions != null
                   && InstanceManager<MissionManager>.Instance.missions.Length > 0)
                {
                    if (GameMode == GAME_MODE.NORMAL)
                    {
                        mainMission = InstanceManager<MissionManager>.Instance.missions[0];
                    }
                    else if (GameMode == GAME_MODE.REWARD)
                    {
                        mainMission = InstanceManager<MissionManager>.Instance.missions[1];
                    }
                }
            }
            if (InstanceManager<ScoreManager>.Instance != null)
            {
                InstanceManager<ScoreManager>.Instance.OnPointChanged += OnPointChanged;
            }
            // Preloads the finish ad at start so it can be ready when ShowFinishMinigameAds checks
            // it.
            Finder.Instance.adsController.Load(AdPlacement.FinishMiniGame, AdNetwork.Admob);
        }


        private void OnPointChanged(Point obj)
        {
            Lives = obj.enemyNumber;

        }

        public override void InitStates()
        {
            base.InitStates();

            // Only some states get handlers; entering a state without an OnEnterState does nothing
            // here.
            introState = new BaseState("intro_state");
            loadingState = new BaseState("loading_state");
            playingState = new BaseState("playing_state");
            winState = new BaseState("win_state ");
            gameOverState = new BaseState("game_over_state");
            rewardState = new BaseState("reward_state");

            notificationReadyState = new BaseState("notification_ready_state");
            notificationReadyState.OnEnterState = OnEnterNotificationReadyState;
            notificationReadyState.OnExitState = OnExitNotificationReadyState;

            introState.OnEnterState = OnEnterIntroState;
            introState.OnExitState = OnExitIntroState;
            loadingState.OnEnterState = OnEnterLoadingState;
            loadingState.OnExitState = OnExitLoadingState;

            playingState.OnEnterState = OnEnterPlayingState;
            playingState.OnDuringState = OnDuringPlayingState;
            winState.OnEnterState = OnEnterWinState;
            gameOverState.OnEnterState = OnEnterGameOverState;

            // Entering loading starts the two-second LoadingGame timer that leads to intro, so
            // this switch starts the whole flow.
            SwitchState(loadingState);
        }

        void OnExitNotificationReadyState()
        {
            // Stops ShowReady if the state is left early. It stops every coroutine on this
            // component.
            StopAllCoroutines();
        }

        void OnEnterNotificationReadyState()
        {
            StartCoroutine(ShowReady());
        }

        /// <summary>
        /// Waits 1 s, runs the ready notification to its end, waits 0.5 s, then switches to
        /// playing.
        /// </summary>
        IEnumerator ShowReady()
        {
            yield return new WaitForSeconds(1);
            yield return StartCoroutine(NotificationReadyGame.ShowUp());
            yield return new WaitForSeconds(0.5f);
            SwitchState(playingState);
        }

        void OnExitIntroState()
        {
        }

        void OnEnterIntroState()
        {
            IntroPanel panel = InstanceManager<UIController>.Instance.IntroPanel;
            // Assigned before the panel is shown because the panel's OnDisable runs this callback
            // when the player dismisses it, which advances to the ready notification.
            panel.OnBecameInvisible = () =>
            {
                SwitchState(notificationReadyState);
            };
            InstanceManager<UIController>.Instance.ShowIntroPanel();
        }

        void OnEnterGameOverState()
        {
            GlobalEventsTrigger.TriggerEventOnMiniGameRatFightEnd();
            if (OnGameFinished != null)
            {
                OnGameFinished(false);
            }


            if (InstanceManager<UIController>.Instance == null || InstanceManager<ScoreManager>.Instance == null) return;

            Debug.Log("game mode is: " + GameMode);
            // Game over always finishes through FinishNormalMode, whatever GameMode is.
            FinishNormalMode();
        }

        /// <summary>
        /// Static, so it counts finishes across scene loads. It starts at -1 so the first increment
        /// gives 0, and 0 modulo the interval is 0. With an interval of 3, the counts 0 and 3 show
        /// an ad while 1 and 2 go straight to the menu.
        /// </summary>
        static int playTimeCount = -1;

        private void FinishNormalMode()
        {
            // Any exception while building or sending the analytics event is swallowed so the end
            // flow still runs.
            try
            {
                // The play count is only read here, with a default of 1 when it has never been
                // saved.
                int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);
				Parameter[] param = new Parameter[]{
					new Parameter ("current_level",string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
					new Parameter ("minigame_play_time",playTime),
					new Parameter ("minigame_zombies",InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
					new Parameter ("minigame_golds",InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
				};
				OneTracker.Instance.TriggerEvent (FireBaseEvent.EVENT_END_MINIGAME, param);
            }
            catch (System.Exception)
            {
            }

            // Time is frozen before Celebrate. The end notification waits with
            // WaitForSecondsRealtime so it still finishes while timeScale is 0.
            Pause (true);
            StartCoroutine(Celebrate());
        }

        IEnumerator Celebrate()
        {
            yield return StartCoroutine(NotificationEndGame.ShowUp());

            InstanceManager<UIController>.Instance.ShowWinLoseDialog();
            var dialog = InstanceManager<UIController>.Instance.WinLoseDialog;

            dialog.SetCoinText(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            // The enemy count is clamped at zero for display.
            dialog.SetZombieCountText(Mathf.Max(InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber, 0));
            // Runs when the dialog's Done button deactivates it.
            dialog.OnBecameInvisible = () =>
            {
                PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
                // The gold reward key and the gold count are stored for the next scene.
                RewardManager.SetRewardKey(REWARD_ID.GOLD);
                RewardManager.SetRewardValue(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);

                Intent intent = new Intent("MainMenu");
                playTimeCount++;
                if (playTimeCount % RemoteSettingsConfig.FinishMiniGameAdsInterval != 0)
                {
                    SceneLoader.Load(intent, true);
                    return;
                }
                ShowFinishMinigameAds(intent);
            };
        }

        /// <summary>
        /// Makes closing the given dialog open the reward panel.
        /// </summary>
        void FinishGiftMode(WinLoseDialog dialog)
        {
            Debug.Log("Finish Gift Mode");

            dialog.OnBecameInvisible = () =>
            {
                Debug.Log("Show reward panel");
                InstanceManager<UIController>.Instance.ShowRewardPanel();
            };
        }

        void OnEnterWinState()
        {
            GlobalEventsTrigger.TriggerEventOnMiniGameRatFightEnd();
            if (OnGameFinished != null)
            {
                OnGameFinished(true);
            }

            // Returns before any UI work if either manager is missing.
            if (InstanceManager<UIController>.Instance == null || InstanceManager<ScoreManager>.Instance == null) return;
            InstanceManager<UIController>.Instance.ShowWinLoseDialog();
            var dialog = InstanceManager<UIController>.Instance.WinLoseDialog;

            dialog.SetCoinText(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            dialog.SetZombieCountText(InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber);
            // Closing the result dialog leads to the gift-box choice.
            dialog.OnBecameInvisible = () =>
            {
                InstanceManager<UIController>.Instance.ShowRewardPanel();
            };
        }

        void OnDuringPlayingState()
        {
            // Runs while playing: elapsed time is recomputed first so the clock shown by
            // CheckMainMission is current.
            PlayingTime = Time.time - startTime;
            if (mainMission == null) return;

            CheckMainMission();
        }

        private void CheckMainMission()
        {
            // Failed is checked before success, so a mission reporting failed always ends the game
            // as a loss. The clock only updates while the mission is still trying.
            if (mainMission.GetState() == MISSION_STATE.FAILED)
            {
                SwitchState(gameOverState);
            }
            else if (mainMission.GetState() == MISSION_STATE.SUCCESS)
            {
                SwitchState(winState);
            }
            else if (mainMission.GetState() == MISSION_STATE.TRYING)
            {
                InstanceManager<UIController>.Instance.SetClockSeconds(PlayingTime);
            }
        }

        void OnEnterPlayingState()
        {
            if (OnGameReady != null)
            {
                OnGameReady();
            }
            // startTime is set after OnGameReady listeners have run, so time spent in them does
            // not count.
            startTime = Time.time;
        }

        void OnExitLoadingState()
        {

        }

        void OnEnterLoadingState()
        {
            StartCoroutine(LoadingGame());
        }

        IEnumerator LoadingGame()
        {
            yield return new WaitForSeconds(2f);
            SwitchState(introState);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (OnGameReady != null)
            {
                OnGameReady = null;
            }
            // Stops any pending loading, ready or celebrate coroutine.
            StopAllCoroutines();
        }

        public void Pause(bool isPause)
        {
            if (isPause)
            {
                // Scaled waits and Update-driven movement stop while timeScale is 0.
                Time.timeScale = 0;
                return;
            }

            Time.timeScale = 1;
        }

        /// <summary>
        /// Stores the intent extras, hooks ad start and completion, and shows the ad if it is
        /// loaded. When the ad is not loaded, or an exception is thrown, the scene is loaded
        /// directly at the end.
        /// </summary>
        private void ShowFinishMinigameAds(Intent intent)
        {
            SceneLoader.PutExtras(intent);
            try
            {
				Finder.Instance.adsController.OnAdStarted = (AdNetwork network,AdPlacement placement)=>
				{
					LoadingController.instance.Closed ();

					Parameter[] param = new Parameter[]{
						new Parameter ("ad_network",network.ToString()),
						new Parameter ("ad_placement",placement.ToString()),
					};
					OneTracker.Instance.TriggerEvent (string.Format(FireBaseEvent.EVENT_ADS_START_FINISH_MINIGAME,network,placement),param);
				};

				Finder.Instance.adsController.OnAdCompleted = (AdNetwork network,AdPlacement placement,AdEndedEventArgs finishEvent)=>
                {
					Debug.Log("loading ad completed");
                    // Restores the timeScale that Pause set to 0 before the next scene loads.
                    Time.timeScale = 1f;
					LoadingController.instance.Closed ();
                    // The next scene is loaded from the ad completion callback, not from this
                    // method.
                    LoadingController.instance.LoadingWithoutClose(intent.SceneName);
					int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);

					Parameter[] param = new Parameter[]{
						new Parameter ("ad_completed_view",finishEvent.IsCompletedView.ToString()),
						new Parameter ("ad_failed_to_load",finishEvent.IsFailedToLoad.ToString()),
						new Parameter ("ad_time_watched",finishEvent.TimeWatched.ToString()),
						new Parameter ("ad_clicked",finishEvent.WasCallToActionClicked.ToString()),
						new Parameter ("ad_network",network.ToString()),
						new Parameter ("ad_placement",placement.ToString()),
						new Parameter ("current_level",string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
						new Parameter ("minigame_play_time",playTime),
						new Parameter ("minigame_zombies",InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
						new Parameter ("minigame_golds",InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
					};
					OneTracker.Instance.TriggerEvent (string.Format(FireBaseEvent.EVENT_ADS_DONE_FINISH_MINIGAME,network,placement,true),param);
                };

				if (Finder.Instance.adsController.IsAdsLoaded (AdPlacement.FinishMiniGame, AdNetwork.Admob)) {
					Finder.Instance.adsController.ShowAd (AdPlacement.FinishMiniGame, AdNetwork.Admob);
					int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);

					Parameter[] param = new Parameter[]{
						new Parameter ("current_level",string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
						new Parameter ("minigame_play_time",playTime),
						new Parameter ("minigame_zombies",InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
						new Parameter ("minigame_golds",InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
					};
					OneTracker.Instance.TriggerEvent (FireBaseEvent.EVENT_ADS_SHOW_FINISH_MINIGAME, param);
					// Returns so the direct scene load below does not run. OnAdCompleted does the
					// loading instead.
					return;
				}
			}
			catch (System.Exception ex) 
			{
				System.Console.WriteLine(ex);
			}
            // Reached when no ad was shown.
            SceneLoader.Load(intent, true);
        }

        public static GAME_MODE GetGameMode()
        {
            // Falls back to NORMAL when no mode has been saved.
            return (GAME_MODE)PlayerPrefs.GetInt("MINI_GAME_MODE", (int)GAME_MODE.NORMAL);
        }

        public static void SetGameMode(GAME_MODE gameMode)
        {
            PlayerPrefs.SetInt("MINI_GAME_MODE", (int)gameMode);
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }


    }
}
