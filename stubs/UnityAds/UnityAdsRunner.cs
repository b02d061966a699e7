// Stand-in for the Unity Ads SDK: hidden runner that holds this run's ads state and delivers SDK
// callbacks on the next frame (not the real SDK).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    internal sealed class UnityAdsRunner : MonoBehaviour
    {
        static UnityAdsRunner current;

        internal bool initialized;
        readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        internal static UnityAdsRunner Current
        {
            get { return current; }
        }

        internal static UnityAdsRunner Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[UnityAds]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<UnityAdsRunner>();
            }
            return current;
        }

        internal void NextFrame(Action action)
        {
            queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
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
