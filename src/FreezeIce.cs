/*
 * Ice on a frozen object. StartFreeze restarts a timer. When the timer runs out, or when DoBroken
 * is called directly, the ice spawns its break effect at its own position and hands itself to
 * SpawnerManager to destroy.
 */
using System.Collections;
using UnityEngine;

public class FreezeIce : MonoBehaviour
{
    public GameObject brokenEffectPrefab;

    private IEnumerator coroutineFreeze;

    public void SetSortingLayer(int sortingOrder)
    {
        foreach (var iceRenderer in gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            iceRenderer.sortingOrder = sortingOrder;
        }
    }

    public void StartFreeze(float duration)
    {
        // Restarting stops the old timer, so only the latest duration counts.
        if (coroutineFreeze != null)
            StopCoroutine(coroutineFreeze);

        coroutineFreeze = Freezing(duration);
        StartCoroutine(coroutineFreeze);
    }

    private IEnumerator Freezing(float duration)
    {
        yield return new WaitForSeconds(duration);
        DoBroken();
    }

    public void DoBroken()
    {
        // This also stops a pending timer, so breaking the ice directly cannot trigger a second
        // break later.
        StopAllCoroutines();

        if (brokenEffectPrefab != null)
        {
            var brokenEffect = SpawnerManager.Instance.Instantiate(brokenEffectPrefab);
            brokenEffect.transform.position = gameObject.transform.position;
        }

        SpawnerManager.Instance.Destroy(gameObject);
    }
}
