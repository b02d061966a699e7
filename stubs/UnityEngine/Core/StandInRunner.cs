// Stand-in only (not the real engine): the hidden runner a library stand-in keeps its run's state on. It lives
// on a DontDestroyOnLoad object, made when first asked for and made again after EngineLoop.Reset destroyed it,
// and calls what it is handed on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class StandInRunner<T> : MonoBehaviour where T : StandInRunner<T>
    {
        static T current;
        readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        public static T Current
        {
            get { return current; }
        }

        public static T Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[" + typeof(T).Name + "]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<T>();
            }
            return current;
        }

        public static void NextFrame(Action action)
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
