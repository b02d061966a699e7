/*
 * Plugs the Unity Advertisement SDK into the shared ad network base class. Init looks up this
 * network's settings in the AdConfig singleton, starts the SDK with the configured game id and
 * raises OnInitialize. Each AdPlacement maps to an SDK placement id through adConfig.placementIds.
 * The load methods only check that this mapping exists, while the show methods also ask the SDK
 * whether the id is ready. Load and show calls record the placement in currentAdPlacement, and
 * HandleShowResult reads it later to label the SDK's result, so a new call made before that result
 * arrives changes the placement that gets reported.
 */
using UnityEngine;
using UnityEngine.Advertisements;


namespace PeldaTro
{
    public class UnityAds : BaseAdsNetwork
    {
        /// <summary>
        /// Set by load and show calls and read in HandleShowResult, because the SDK's result
        /// callback does not carry the placement.
        /// </summary>
        private AdPlacement currentAdPlacement;

        public UnityAds() : base()
        {
        }

        protected override void Init()
        {
            if (AdConfig.Instance.AdConfigs != null && AdConfig.Instance.AdConfigs.ContainsKey(AdNetwork.Unity))
            {
                adConfig = AdConfig.Instance.AdConfigs[AdNetwork.Unity];
            }

            // With no Unity entry in the config, Init returns before OnInitialize, so listeners
            // never hear that this network started.
            if (adConfig == null)
                return;

            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(adConfig.gameId);
            }

            // Raised even when the platform is unsupported and the SDK was not initialized.
            OnInitialize?.Invoke(AdNetwork.Unity);
        }

        public override bool IsAdsLoaded(AdPlacement adPlacement)
        {
            string adPlacementId;
            // A placement with no entry leaves adPlacementId null, which the empty check rejects
            // before the SDK is asked.
            adConfig.placementIds.TryGetValue(adPlacement, out adPlacementId);
            return !TextUtil.Empty(adPlacementId) && Advertisement.IsReady(adPlacementId);
        }

        protected override void LoadRewardedVideo(AdPlacement adPlacement)
        {
            string adPlacementId;
            adConfig.placementIds.TryGetValue(adPlacement, out adPlacementId);
            if (TextUtil.Empty(adPlacementId))
            {
                return;
            }

            // Loaded is reported without any SDK request; whether an ad is actually available is
            // checked only at show time through IsReady.
            currentAdPlacement = adPlacement;

            OnAdLoaded?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
        {
            string adPlacementId;
            adConfig.placementIds.TryGetValue(adPlacement, out adPlacementId);
            // A missing id or an SDK that is not ready is reported as a load failure, and no show
            // is attempted.
            if (TextUtil.Empty(adPlacementId) || !Advertisement.IsReady(adPlacementId))
            {
                OnAdFailedToLoad.Invoke(AdNetwork.Unity, adPlacement);
                return;
            }

            currentAdPlacement = adPlacement;

            ShowOptions options = new ShowOptions();
            // Routes the SDK's finished, skipped or failed outcome to HandleShowResult, which
            // raises OnAdFinished.
            options.resultCallback = HandleShowResult;

            Advertisement.Show(adPlacementId, options);

            // Raised as soon as Show is called, without waiting for the SDK to confirm playback.
            OnAdStarted?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void LoadInterstitial(AdPlacement adPlacement)
        {
            string adPlacementId;
            // Uses the same id lookup and load-time check as rewarded video.
            adConfig.placementIds.TryGetValue(adPlacement, out adPlacementId);
            if (TextUtil.Empty(adPlacementId))
            {
                return;
            }

            currentAdPlacement = adPlacement;

            OnAdLoaded?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
        {
            string adPlacementId;
            adConfig.placementIds.TryGetValue(adPlacement, out adPlacementId);
            if (TextUtil.Empty(adPlacementId) || !Advertisement.IsReady(adPlacementId))
            {
                OnAdFailedToLoad?.Invoke(AdNetwork.Unity, adPlacement);
                return;
            }

            currentAdPlacement = adPlacement;

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(adPlacementId, options);

            OnAdStarted?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void LoadBanner(AdPlacement adPlacement)
        {
            // Banners skip the placement lookup entirely and are always reported as loaded.
            currentAdPlacement = adPlacement;

            OnAdLoaded?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void ShowBanner(AdPlacement adPlacement, bool isShowDefault = false)
        {
            currentAdPlacement = adPlacement;

            // Showing a banner always reports failure, so nothing is displayed through this
            // network.
            OnAdFailedToLoad?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void LoadNative(AdPlacement adPlacement)
        {
            currentAdPlacement = adPlacement;

            // Native ads report failure on both load and show.
            OnAdFailedToLoad?.Invoke(AdNetwork.Unity, adPlacement);
        }

        protected override void ShowNative(AdPlacement adPlacement, bool isShowDefault = false)
        {
            currentAdPlacement = adPlacement;

            OnAdFailedToLoad?.Invoke(AdNetwork.Unity, adPlacement);
        }

        /// <summary>
        /// Turns the SDK outcome into AdEndedEventArgs for the placement recorded in
        /// currentAdPlacement. Finished sets IsCompletedView, Skipped leaves both flags false, and
        /// Failed sets IsFailedToLoad. TimeWatched is always 0 and no click is reported. Any other
        /// result value raises no event.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                print("Unity ad finished=" + currentAdPlacement);

                if (OnAdFinished != null)
                {
                    AdEndedEventArgs adEndedEventArgs = new AdEndedEventArgs
                    {
                        IsCompletedView = true,
                        IsFailedToLoad = false,
                        TimeWatched = 0,
                        WasCallToActionClicked = false
                    };

                    OnAdFinished(AdNetwork.Unity, currentAdPlacement, adEndedEventArgs);
                }
            }
            else if (result == ShowResult.Skipped)
            {
                print("Unity ad skipped=" + currentAdPlacement);

                if (OnAdFinished != null)
                {
                    AdEndedEventArgs adEndedEventArgs = new AdEndedEventArgs
                    {
                        IsCompletedView = false,
                        IsFailedToLoad = false,
                        TimeWatched = 0,
                        WasCallToActionClicked = false
                    };

                    OnAdFinished(AdNetwork.Unity, currentAdPlacement, adEndedEventArgs);
                }
            }
            else if (result == ShowResult.Failed)
            {
                print("Unity ad failed to load=" + currentAdPlacement);

                if (OnAdFinished != null)
                {
                    AdEndedEventArgs adEndedEventArgs = new AdEndedEventArgs
                    {
                        IsCompletedView = false,
                        IsFailedToLoad = true,
                        TimeWatched = 0,
                        WasCallToActionClicked = false
                    };

                    OnAdFinished(AdNetwork.Unity, currentAdPlacement, adEndedEventArgs);
                }
            }
        }
    }
}
