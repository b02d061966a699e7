/*
 * An add-on for a bullet. It subscribes to the bullet's OnDoDamage and, on a successful roll,
 * deals the extra critical damage on top of the normal hit and spawns an effect above the target.
 */
using UnityEngine;

[RequireComponent(typeof(BaseBullet))]
public class BulletFeatureCritical : MonoBehaviour
{
    public GameObject criticalEffectPrefab;
    BaseBullet baseBullet;

    /// <summary>
    /// Set only after subscribing, so OnDestroy unsubscribes only when Start actually subscribed.
    /// </summary>
    bool IsActive = false;
    void Start()
    {
        baseBullet = gameObject.GetComponent<BaseBullet>();
        if(baseBullet == null)
        {
            return;
        }
        baseBullet.OnDoDamage += OnDoDamage;
        IsActive = true;
    }

    void OnDestroy()
    {
        if (IsActive == false)
        {
            return;
        }
        baseBullet.OnDoDamage -= OnDoDamage;
    }

    void OnDoDamage(RaycastHit2D  hit)
    {
        if(IsCriticalHit() == false)
        {
            return;
        }

        // Only the part above normal damage is added: damage 100 with multiplier 1.5 gives 50
        // extra, 150 in total. A multiplier of 1 or less adds nothing.
        float amount = baseBullet.damage * baseBullet.criticalMulti - baseBullet.damage;
        if(amount <= 0)
        {
            return;
        }
        CreateEffectCritical(hit);

        DamageExtraInfomation damageInfo = new DamageExtraInfomation()
        {
            damageByWeapon = baseBullet.damageWeaponType,
            damageByType = baseBullet.damageType,
        };
        CommonHelper.Instance.DoDamageRaycastHit(hit, amount, damageInfo);
    }

    bool IsCriticalHit()
    {
        // The roll is 0 to 99, so criticalChance 25 hits 25% of the time and 100 or more always
        // hits.
        int dice = Random.Range(0, 100);
        if (dice < baseBullet.criticalChance)
        {
            return true;
        }
        return false;
    }

    void CreateEffectCritical(RaycastHit2D hit)
    {
        if(criticalEffectPrefab == null)
        {
            Debug.LogError("CriticalEffectPrefab is null!");
            return;
        }

        // The effect sits at the horizontal center and top edge of the hit collider's bounds.
        Vector2 origin = new Vector2(hit.collider.bounds.center.x, hit.collider.bounds.max.y);
        GameObject go = SpawnerManager.Instance.Instantiate(criticalEffectPrefab);
        go.transform.position = origin;

    }

}
