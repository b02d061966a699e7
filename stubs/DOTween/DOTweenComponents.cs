// Stand-in for DOTween: the DOTweenPath and DOTweenAnimation components (not the real library).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay()
        {
            DOTween.ForTarget(gameObject, t => t.isPlaying = !t.isComplete);
        }

        public void DOPause()
        {
            DOTween.ForTarget(gameObject, t => t.isPlaying = false);
        }
    }
}
