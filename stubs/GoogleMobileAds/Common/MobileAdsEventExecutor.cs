// Stand-in for the Google Mobile Ads SDK: MobileAdsEventExecutor, the hidden runner that holds this
// run's shared rewarded video and raises ad events on the next frame (not the real SDK).
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal sealed class MobileAdsEventExecutor : MonoBehaviour
    {
        static MobileAdsEventExecutor current;

        internal readonly RewardBasedVideoAd rewardBasedVideo = new RewardBasedVideoAd();
        readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        internal static MobileAdsEventExecutor Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[GoogleMobileAds]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<MobileAdsEventExecutor>();
            }
            return current;
        }

        internal static void NextFrame(Action action)
        {
            Get().queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            int count = queue.FindIndex(p => p.Key >= Time.frameCount);
            List<KeyValuePair<int, Action>> now = queue.GetRange(0, count < 0 ? queue.Count : count);
            queue.RemoveRange(0, now.Count);
            foreach (KeyValuePair<int, Action> entry in now)
            {
                entry.Value();
            }
        }
    }
}
