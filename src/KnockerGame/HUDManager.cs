/*
 * Spawns floating HUD text for gold or lives at a world position through the shared spawner.
 * Unless a HUDText instance overrides them, it can also push a common duration, ease, fade time
 * and font size onto it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace KnockerGame
{
    public class HUDManager : InstanceManager<HUDManager>
    {
        public GameObject hudGoldPrefab;
        public GameObject hudLivesPrefab;

        public bool useCommonSettings;

        public float hudDuration;
        public Ease easeType;
        public float fadeDuration;
        public float fonSize;
        
        public void ShowHudGoldText(string text, Vector3 pos)
        {
            ShowText(hudGoldPrefab, text, pos);
        }

        public void ShowHudLivesText(string text, Vector3 pos)
        {
            ShowText(hudLivesPrefab, text, pos);
        }

        private void ShowText(GameObject hudTextPrefab, string text, Vector3 position)
        {
            // A spawned object may come back inactive, so it is activated before it is positioned.
            GameObject go = SpawnerManager.Instance.Instantiate(hudTextPrefab);

            if (!go.gameObject.activeInHierarchy)
            {
                go.gameObject.SetActive(true);
            }

            go.gameObject.transform.position = position;
            HUDText component = go.GetComponent<HUDText>();
            if (useCommonSettings && !component.overrideCommonSettings)
            {
                component.duration = hudDuration;
                component.easeType = easeType;
                component.fadeOutDuration = fadeDuration;
            }

            // The common timing is applied before Execute because Execute reads duration and ease
            // when it starts the tween; the text and font size are set afterwards.
            component.Execute();

            TextMeshPro content = go.GetComponent<TextMeshPro>();
            content.text = text;

            if (useCommonSettings && !component.overrideCommonSettings)
            {
                content.fontSize = fonSize;
            }
        }
    }
}
