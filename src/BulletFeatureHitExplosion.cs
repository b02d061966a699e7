/*
 * An add-on for a bullet. On each OnDoDamage it rolls hitExplosionChance and, on success, spawns
 * an explosion effect and deals flat damage to everything in radius. The Start/OnDestroy pair
 * subscribes and unsubscribes as in the other bullet features.
 */
using UnityEngine;

[RequireComponent(typeof(BaseBullet))]
public class BulletFeatureHitExplosion : MonoBehaviour
{
    [Header("BulletFeatureHitExplosion")]
    public GameObject explosionPrefab;

    BaseBullet baseBullet;

    [Header("Debug Gizmos")]
    public bool IsDrawDebug = true;
    public float debugRadius = 3;
    bool IsActive = false;

    void Start()
    {
        baseBullet = gameObject.GetComponent<BaseBullet>();
        if (baseBullet == null)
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

    void OnDoDamage(RaycastHit2D hit)
    {
        if (IsExplosionHit() == false)
        {
            return;
        }
        SpawnExplosionEffect();
        DoAreaDamage();
    }

    bool IsExplosionHit()
    {
        // The roll is 0 to 99, so a chance of 30 explodes on about 30% of damaging hits.
        int dice = Random.Range(0, 100);
        if (dice < baseBullet.hitExplosionChance)
        {
            return true;
        }
        return false;
    }

    void SpawnExplosionEffect()
    {
        GameObject go = SpawnerManager.Instance.Instantiate(explosionPrefab);
        // The explosion is placed at the bullet's position, not at the hit point.
        go.transform.position = gameObject.transform.position;
    }

    void DoAreaDamage()
    {


        Vector2 origin = gameObject.transform.position;
        // A zero-distance circle cast collects every collider on layerMaskCollider within
        // hitExplosionRadius of the bullet.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(origin, baseBullet.hitExplosionRadius, Vector2.zero, 0, baseBullet.layerMaskCollider);
        if (hits.Length > 0)
        {
            // Each collider found takes the full hitExplosionDamage, tagged as Explosion damage,
            // in addition to the bullet's own hit.
            DamageExtraInfomation damageInfo = new DamageExtraInfomation()
            {
                damageByWeapon = baseBullet.damageWeaponType,
                damageByType = DamagedByType.Explosion,
            };
            CommonHelper.Instance.DoDamageRaycastHits(hits, baseBullet.hitExplosionDamage, damageInfo);
        }

        
    }
}
