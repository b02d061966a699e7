/*
 * Moves a TextMeshPro label along a randomly chosen path, then fades it out and deactivates it so
 * the object can be reused.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace KnockerGame
{
    public class HUDText : MonoBehaviour
    {
        public PathEx[] pathExs;
        public float duration;
        public float fadeOutDuration;
        public Ease easeType;

        private TextMeshPro textMeshPro;

        public bool overrideCommonSettings;

        private void OnEnable()
        {
            textMeshPro = GetComponent<TextMeshPro>();
        }

        public void Execute()
        {
            // The integer upper bound is exclusive, so any path can be picked; pathExs must not be
            // empty.
            int random = Random.Range(0, pathExs.Length);
            Vector3[] wps = pathExs[random].GetWps();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            // Alpha is reset to 1 because a previous run faded this label to zero.
            Color color = textMeshPro.color;
            color.a = 1;
            textMeshPro.color = color;

            transform.DOPath(wps, duration, PathType.CatmullRom, PathMode.Full3D).SetEase(easeType).OnComplete(() =>
            {                
                // The captured copy of the color, now with alpha 0, becomes the fade target.
                color.a = 0;
                textMeshPro.DOColor(color, fadeOutDuration).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            });
        }
    }
}
