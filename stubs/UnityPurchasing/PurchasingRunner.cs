// Stand-in for Unity IAP: hidden runner that holds the store of this run and delivers store
// callbacks on the next frame (not the real SDK).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    internal sealed class PurchasingRunner : MonoBehaviour
    {
        static PurchasingRunner current;

        internal readonly CodelessIAPStoreListener listener = new CodelessIAPStoreListener();
        readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        internal static PurchasingRunner Current
        {
            get { return current; }
        }

        internal static PurchasingRunner Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[UnityPurchasing]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<PurchasingRunner>();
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
