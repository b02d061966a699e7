/*
 * Wraps the Google Mobile Ads SDK as one BaseAdsNetwork that loads and shows rewarded video,
 * interstitial and banner ads for placements whose ids come from the Admob entry of AdConfig. Each
 * load or show call looks up the placement id, records the placement in currentAdPlacement and
 * subscribes this object's handlers to the SDK object. Those handlers report back through the
 * inherited OnAdLoaded, OnAdFailedToLoad, OnAdStarted and OnAdFinished callbacks, tagged with that
 * placement. The rewarded ad is the SDK's shared RewardBasedVideoAd.Instance, so the isCallThisAds
 * flag lets only the instance that issued the last rewarded load or show react to its events.
 * Closing any ad requests the same placement again.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace PeldaTro
{
    public class AdmobAds : BaseAdsNetwork
    {
        //Reward Video
        private RewardBasedVideoAd rewardBasedVideo;

        // Interstitial
        private InterstitialAd interstitialAd;

        // Banner
        private BannerView bannerView;

        // Current placement id events
        private AdPlacement currentAdPlacement;

        /// <summary>
        /// Set by the reward callback and cleared before each show, so HandleAdClosed does not send
        /// a second, not-completed OnAdFinished after a reward has already been reported.
        /// </summary>
        private bool isRewarded;

        /// <summary>
        /// True from a rewarded load or show until the next loaded, failed or closed event. While
        /// it is false, every handler ignores events when the current placement is of the Rewarded
        /// type, because other instances subscribe to the same SDK rewarded object. Example:
        /// LoadRewardedVideo sets it true, HandleAdLoaded consumes it, then ShowRewardedVideo sets
        /// it true again for the opening, reward and close events.
        /// </summary>
        private bool isCallThisAds;

        public AdmobAds()
        {

        }

        #region implement

        /// <summary>
        /// Takes the Admob entry from AdConfig when one exists; with no config the SDK is not
        /// initialized and OnInitialize is not raised.
        /// </summary>
        protected override void Init()
        {
            if (AdConfig.Instance.AdConfigs != null && AdConfig.Instance.AdConfigs.ContainsKey(AdNetwork.Admob))
            {
                this.adConfig = AdConfig.Instance.AdConfigs [AdNetwork.Admob];
            }
            if (this.adConfig == null)
            {
                return;
            }

            MobileAds.Initialize(adConfig.gameId);

            if (OnInitialize != null)
            {
                OnInitialize.Invoke(AdNetwork.Admob);
            }
        }


        #endregion sử dụng Admob
        #region Class

        /// <summary>
        /// Kiểm tra quảng cáo đã tải xong chưa
        /// </summary>
        /// <param name="adPlacement">loại quảng cáo</param>
        /// <returns>true: quảng cáo đã tải xong, ngược lại</returns>
        public override bool IsAdsLoaded(AdPlacement adPlacement)
        {
            string placementId;
            // TryGetValue leaves placementId null when the placement has no Admob id.
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            if (placementId.Empty())
            {
                return false;
            }
            // Banners count as ready as soon as an id exists, without checking a load. Native
            // placements are never ready, because LoadNative only records the placement.
            // Interstitial and rewarded placements ask their SDK object.
            switch (adPlacement.GetAdType())
            {
                case AdType.Banner:
                    return true;
                case AdType.Native:
                    return false;
                case AdType.Interstitial:
                    return interstitialAd != null && interstitialAd.IsLoaded();
                case AdType.Rewarded:
                    return rewardBasedVideo.IsLoaded();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tải quảng cáo video thưởng
        /// </summary>
        /// <param name="placementId">Id thành phần thực hiện tải quảng cáo video thưởng</param>
        protected override void LoadRewardedVideo(AdPlacement adPlacement)
        {
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            //Reward Video
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            // The SDK hands out one shared rewarded object, so it is fetched afresh here, and its
            // later events reach every AdmobAds instance subscribed to it.
            if (rewardBasedVideo == null || placementId.Empty())
            {
                return;
            }

            // Recorded before the load so the SDK events that arrive later are reported under this
            // placement.
            currentAdPlacement = adPlacement;
            // Handlers are removed before being added, so repeated loads on this instance do not
            // attach the same handler twice and raise each event several times.
            try
            {
                //remove old events
                this.rewardBasedVideo.OnAdLoaded -= HandleAdLoaded;
                this.rewardBasedVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
                this.rewardBasedVideo.OnAdOpening -= HandleAdOpened;
                this.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
                this.rewardBasedVideo.OnAdClosed -= HandleAdClosed;
                this.rewardBasedVideo.OnAdLeavingApplication -= HandleAdLeftApplication;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Arms the rewarded-event gate so that the loaded or failed event answering this
            // request is handled.
            isCallThisAds = true;
            // Add events.
            this.rewardBasedVideo.OnAdLoaded += HandleAdLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += HandleAdOpened;
            this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += HandleAdClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += HandleAdLeftApplication;
            // The placement id serves both as the ad unit id and as the placement_id extra added
            // by CreateAdRequest.
            this.rewardBasedVideo.LoadAd(this.CreateAdRequest(placementId), placementId);
        }

        /// <summary>
        /// Hiển thị quảng cáo video thưởng
        /// </summary>
        /// <param name="placementId">Thành phần hiển thị quảng cáo</param>
        protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
        {
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            // When the shared rewarded object has nothing ready, the placement is reported through
            // OnAdFailedToLoad instead of being shown.
            if (rewardBasedVideo == null || placementId.Empty() || !rewardBasedVideo.IsLoaded())
            {
                OnAdFailedToLoad(AdNetwork.Admob, adPlacement);
                Debug.Log("admob reward video fail to show");
                return;
            }
            // Clears the reward flag and re-arms the gate, because HandleAdLoaded set
            // isCallThisAds false after the load; without this the opening, reward and close
            // events would be dropped.
            isRewarded = false;
            isCallThisAds = true;
            currentAdPlacement = adPlacement;
            this.rewardBasedVideo.Show();
        }

        /// <summary>
        /// Tải quảng cáo interstitial
        /// </summary>
        /// <param name="placementId">Thành phần tải quảng cáo interstitial</param>
        protected override void LoadInterstitial(AdPlacement adPlacement)
        {
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            if (placementId.Empty())
            {
                return;
            }

            currentAdPlacement = adPlacement;
            // Only one interstitial is held per instance, so the previous SDK object is destroyed
            // before a new one is created for this placement's id.
            if (interstitialAd != null)
            {
                interstitialAd.Destroy();
            }
            this.interstitialAd = new InterstitialAd(this.adConfig.placementIds[adPlacement]);
            // No reward handler is attached here, so closing an interstitial goes through
            // HandleAdClosed and reports a view that is not completed.
            this.interstitialAd.OnAdClosed += this.HandleAdClosed;
            this.interstitialAd.OnAdFailedToLoad += HandleAdFailedToLoad;
            this.interstitialAd.OnAdLoaded += this.HandleAdLoaded;
            this.interstitialAd.OnAdOpening += this.HandleAdOpened;
            this.interstitialAd.OnAdLeavingApplication += this.HandleAdLeftApplication;

            this.interstitialAd.LoadAd(this.CreateAdRequest(placementId));
        }

        /// <summary>
        /// Hien thi quang cao interstitial
        /// </summary>
        protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
        {
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            if (placementId.Empty() || interstitialAd == null || !interstitialAd.IsLoaded())
            {
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad.Invoke(AdNetwork.Admob, adPlacement);
                }
                Debug.Log("admob intertitial fail to load: " + placementId);
                return;
            }
            // The isCallThisAds gate only applies to Rewarded placements, so resetting isRewarded
            // is enough for HandleAdClosed to send the not-completed OnAdFinished.
            isRewarded = false;
            currentAdPlacement = adPlacement;
            this.interstitialAd.Show();
            Debug.Log("admob intertitial show");
        }

        /// <summary>
        /// Load banner
        /// </summary>
        protected override void LoadBanner(AdPlacement adPlacement)
        {
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            if (placementId.Empty())
            {
                return;
            }
            currentAdPlacement = adPlacement;
            // The old banner is destroyed before it is replaced, so each instance keeps one banner
            // view.
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
            // SmartBanner sizes to the screen width. AdPos.Bottom maps to the bottom edge and
            // every other AdPos value maps to the top.
            bannerView = new BannerView(placementId, AdSize.SmartBanner, (adPlacement.GetAdPos() == AdPos.Bottom) ? AdPosition.Bottom : AdPosition.Top);

            // Add Event Handlers
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
            bannerView.LoadAd(CreateAdRequest(placementId));
            // Show is called right after the load request, so LoadBanner also puts the banner on
            // screen; ShowBanner relies on this on its first call.
            bannerView.Show();
        }

        /// <summary>
        /// Show banner
        /// </summary>
        protected override void ShowBanner(AdPlacement adPlacement, bool isShowDefault = false)
        {
            // With no banner yet, loading is enough because LoadBanner shows it. Later calls
            // request a fresh ad into the existing view and show it again.
            if (bannerView == null)
            {
                LoadBanner(adPlacement);
                return;
            }
            string placementId;
            adConfig.placementIds.TryGetValue(adPlacement, out placementId);

            if (placementId.Empty())
            {
                return;
            }
            currentAdPlacement = adPlacement;
            bannerView.LoadAd(CreateAdRequest(placementId));
            bannerView.Show();
        }

        /// <summary>
        /// hide banner
        /// </summary>
        protected override void HideBanner(AdPlacement adPlacement)
        {
            // Hides the one banner this instance owns, whatever placement is passed; the view is
            // kept for a later ShowBanner.
            if (bannerView != null)
            {
                bannerView.Hide();
            }
        }

        /// <summary>
        /// load native ads
        /// </summary>
        protected override void LoadNative(AdPlacement adPlacement)
        {
            // No native ad is requested; only the placement is recorded, which is why IsAdsLoaded
            // reports native placements as not loaded.
            currentAdPlacement = adPlacement;
        }

        /// <summary>
        /// Show native ad
        /// </summary>
        protected override void ShowNative(AdPlacement adPlacement, bool isShowDefault = false)
        {
            currentAdPlacement = adPlacement;
        }

        /// <summary>
        /// Tao mot quang cao moi
        /// </summary>
        /// <returns>Quang cao duoc tao</returns>
        private AdRequest CreateAdRequest(String placementId)
        {
            // Every request carries the simulator test-device marker and the placement id as a
            // placement_id extra.
            AdRequest request = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddExtra("placement_id", placementId)
                .Build();
            return request;
        }

        /// <summary>
        /// Unity calls this when the object is destroyed. Detaching the handlers stops the shared
        /// rewarded object and the other SDK objects from calling into a destroyed instance.
        /// </summary>
        protected void OnDestroy()
        {
            if (this.rewardBasedVideo != null)
            {
                this.rewardBasedVideo.OnAdLoaded -= HandleAdLoaded;
                this.rewardBasedVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
                this.rewardBasedVideo.OnAdOpening -= HandleAdOpened;
                this.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
                this.rewardBasedVideo.OnAdClosed -= HandleAdClosed;
                this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleAdLeftApplication;
            }
            if (this.interstitialAd != null)
            {
                this.interstitialAd.OnAdClosed -= this.HandleAdClosed;
                this.interstitialAd.OnAdFailedToLoad -= HandleAdFailedToLoad;
                this.interstitialAd.OnAdLoaded -= this.HandleAdLoaded;
                this.interstitialAd.OnAdOpening -= this.HandleAdOpened;
                this.interstitialAd.OnAdLeavingApplication -= this.HandleAdLeftApplication;
                interstitialAd.Destroy();
            }

            if (this.bannerView != null)
            {
                this.bannerView.OnAdLoaded -= this.HandleAdLoaded;
                this.bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
                this.bannerView.OnAdOpening -= this.HandleAdOpened;
                this.bannerView.OnAdClosed -= this.HandleAdClosed;
                this.bannerView.OnAdLeavingApplication -= this.HandleAdLeftApplication;
            }
        }

        #region Admob Handler

        #region VIdeo Event

        private void HandleAdLoaded(object sender, EventArgs args)
        {
            // The gate: for Rewarded placements an event is ignored unless this instance issued
            // the last rewarded load or show; for other ad types events always pass.
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            // Consumes the gate, so a later load event belonging to another instance's rewarded
            // request is ignored here until this instance loads or shows again.
            isCallThisAds = false;
            MonoBehaviour.print("Admob ad loaded=" + currentAdPlacement);
            if (OnAdLoaded != null)
            {
                OnAdLoaded.Invoke(AdNetwork.Admob, currentAdPlacement);
            }
        }

        private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            isCallThisAds = false;
            MonoBehaviour.print("Admob ad failed to load=" + currentAdPlacement);
            if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad.Invoke(AdNetwork.Admob, currentAdPlacement);
            }
        }

        private void HandleAdOpened(object sender, EventArgs args)
        {
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            // Reported as OnAdStarted. The gate is not cleared, so the reward and close events of
            // the same showing still pass.
            MonoBehaviour.print("Admob ad opened=" + currentAdPlacement);
            if (OnAdStarted != null)
            {
                OnAdStarted.Invoke(AdNetwork.Admob, currentAdPlacement);
            }
        }

        private void HandleAdStarted(object sender, EventArgs args)
        {
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            // Raises OnAdStarted in the same way as HandleAdOpened.
            MonoBehaviour.print("Admob ad started=" + currentAdPlacement);
            if (OnAdStarted != null)
            {
                OnAdStarted.Invoke(AdNetwork.Admob, currentAdPlacement);
            }

        }

        void HandleAdClosed(object sender, EventArgs args)
        {
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            // Clears the gate after the close, then reports an incomplete view only when no reward
            // was granted during this showing.
            isCallThisAds = false;
            MonoBehaviour.print("Admob ad closed=" + currentAdPlacement);
            if (OnAdFinished != null && !isRewarded)
            {
                AdEndedEventArgs endedEventArgs = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    IsFailedToLoad = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                OnAdFinished.Invoke(AdNetwork.Admob, currentAdPlacement, endedEventArgs);
            }

            // Runs on every close, rewarded or not, and calls the inherited Load for the same
            // placement.
            Load(currentAdPlacement);
        }

        void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            if (currentAdPlacement.GetAdType() == AdType.Rewarded && !isCallThisAds)
            {
                return;
            }
            MonoBehaviour.print("Admob ad rewarded=" + currentAdPlacement);
            // Marks the reward before raising OnAdFinished with IsCompletedView true, so the close
            // that follows does not raise a second OnAdFinished.
            isRewarded = true;
            if (OnAdFinished != null)
            {
                AdEndedEventArgs endedEventArgs = new AdEndedEventArgs
                {
                    IsCompletedView = true,
                    IsFailedToLoad = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                OnAdFinished.Invoke(AdNetwork.Admob, currentAdPlacement, endedEventArgs);
            }

        }

        private void HandleAdLeftApplication(object sender, EventArgs args)
        {
            // Only logged; no callback is raised when the user leaves the app through an ad.
            MonoBehaviour.print("Admob ad left application=" + currentAdPlacement);
        }

        #endregion

        #endregion

        #endregion
    }
}
