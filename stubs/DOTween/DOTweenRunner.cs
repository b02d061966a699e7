// Stand-in for DOTween: the hidden object that runs the tweens on the frame loop (not the real library).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    // stand-in only: created on first use, again after EngineLoop.Reset destroyed it
    internal class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();
        internal bool defaultAutoKill = true;

        internal static DOTweenRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenRunner>();
                }
                return instance;
            }
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active) t.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
