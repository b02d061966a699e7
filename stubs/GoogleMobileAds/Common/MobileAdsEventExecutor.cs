// Stand-in for the Google Mobile Ads SDK: MobileAdsEventExecutor, the hidden runner that holds this
// run's shared rewarded video and raises ad events on the next frame (not the real SDK).
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal sealed class MobileAdsEventExecutor : StandInRunner<MobileAdsEventExecutor>
    {
        internal readonly RewardBasedVideoAd rewardBasedVideo = new RewardBasedVideoAd();
    }
}
