using System.Collections;
using UnityEngine;

/// <summary>
/// Base class for all dropping items includes: health, ammo, money, ruby.
/// Manipulate basic properties like life time, using interval.
/// </summary>
public class DroppingItem : PowerUpItem
{
    // This item's life time.
    public float lifeTime;

    // This item's using interval.
    public float intervalDelayUsing;

    // Item type, set value in each child prefab.
    public DROPPING_ITEM droppingItem;
    
    protected virtual void OnEnable ()
    {
        Init ();
        StartCoroutine (Execute ());	
    }

    private void Init ()
    {
        if (InstanceManager<DroppingItemManager>.Instance == null) {
            return;
        }

        if (InstanceManager<DroppingItemManager>.Instance.useCommonSettings && !OverrideCommonSettings) {
            lifeTime = InstanceManager<DroppingItemManager>.Instance.lifeTime;
            intervalDelayUsing = InstanceManager<DroppingItemManager>.Instance.intervalItemDelayUsing;
        }
    }

    protected virtual IEnumerator Execute ()
    {
        yield return new WaitForSeconds (intervalDelayUsing);
        Use ();
        Animator animator = GetComponent <Animator> ();

        if (animator != null) {
            animator.Play ("dropping_item");
        }

        yield return new WaitForSeconds (lifeTime);
        SpawnerManager.Instance.Destroy (gameObject);
    }

    public virtual void SetItemValue (float value)
    {
        
    }

    void OnDisable ()
    {
        StopAllCoroutines ();
    }
}
