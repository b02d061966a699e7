// Stand-in for the Google Mobile Ads SDK: InterstitialAd (not the real SDK). A load succeeds on the
// next frame; a shown ad opens on the next frame and closes on the frame after.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;
        bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.NextFrame(() =>
            {
                if (destroyed) return;
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAdsEventExecutor.NextFrame(() =>
            {
                if (destroyed) return;
                if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
                MobileAdsEventExecutor.NextFrame(() =>
                {
                    if (destroyed) return;
                    if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
                });
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
