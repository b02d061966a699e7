/*
 * Freezes an enemy for a set time. DoFreeze starts a coroutine that raises OnFreezeStart, spawns a
 * random ice prefab over the enemy, waits, then clears the flag and raises OnFreezeEnd. Init must
 * run first, because it copies the ice prefabs, the ice size and the sprite renderer from the
 * enemy. BrokenIce shatters the current ice early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezeEnemyComponent : MonoBehaviour
{
    private IEnumerator coroutineFreeze;

    private GameObject[] freezeIcePrefabs;
    private float iceSize;
    private FreezeIce freezeIce;
    private SpriteRenderer enemySpriteRenderer;

    private bool isFreezing;
    public bool IsFreezing { get => isFreezing; set => isFreezing = value; }


    public System.Action OnFreezeStart;
    public System.Action OnFreezeEnd;

    public void Init(BaseEnemy enemy)
    {
        freezeIcePrefabs = enemy.freezeIcePrefabs;
        iceSize = enemy.iceSize;
        enemySpriteRenderer = enemy.SpriteRenderer;
    }


    private void OnEnable()
    {
        // The flag is reset on enable so that a re-enabled enemy never starts out marked as
        // frozen.
        isFreezing = false;
    }

    /// <summary>
    /// Freeze enemiy
    /// </summary>
    /// <param name="duration"></param>
    public void DoFreeze(float duration)
    {
        // A freeze that is already running is neither extended nor restarted.
        if (isFreezing)
            return;

        if (coroutineFreeze != null)
            StopCoroutine(coroutineFreeze);

        coroutineFreeze = Freezing(duration);
        StartCoroutine(coroutineFreeze);
    }

    //Do Freeze Monster (lock enemy in duration)
    private IEnumerator Freezing(float duration)
    {
        isFreezing = true;

        //notify enemy is start
        if (OnFreezeStart != null)
            OnFreezeStart.Invoke();

        //spawn freeze object
        SpawnFreezeIce(duration);

        yield return new WaitForSeconds(duration);

        isFreezing = false;

        //notify enemy is ended
        if(OnFreezeEnd != null)
            OnFreezeEnd.Invoke();
    }

    /// <summary>
    /// Spawn freeze ice
    /// </summary>
    private void SpawnFreezeIce(float duration)
    {
        // The int overload of Random.Range excludes its upper bound, so any prefab in the array
        // can be picked.
        GameObject iceObject = SpawnerManager.Instance.Instantiate(freezeIcePrefabs[Random.Range(0, freezeIcePrefabs.Length)]);
        iceObject.transform.position = gameObject.transform.position;
        iceObject.transform.localScale = new Vector3(iceSize, iceSize, 1);

        freezeIce = iceObject.GetComponent<FreezeIce>();
        freezeIce.SetSortingLayer(GetSortingOrder());
        freezeIce.StartFreeze(duration);
    }

    /// <summary>
    /// Get sorting order display
    /// </summary>
    /// <returns></returns>
    private int GetSortingOrder()
    {
        if(enemySpriteRenderer == null)
            return 100;

        // Puts the ice above the enemy; for example, sorting order 10 gives 15. Without a
        // renderer, 100 is used.
        return enemySpriteRenderer.sortingOrder + 5;
    }

    /// <summary>
    /// Broken ice effect
    /// </summary>
    public void BrokenIce()
    {
        if (freezeIce != null)
            freezeIce.DoBroken();
        // The Freezing coroutine keeps waiting, so OnFreezeEnd still fires when its duration ends
        // unless a new DoFreeze stops it first.
        freezeIce = null;
        isFreezing = false;
    }

}
