/*
 * Holds a bullet's damage settings, which SetAttributes copies from a weapon, and checks hits with
 * a box cast shaped like its own collider. Hits on the outline wall layer only deactivate it, and
 * hits on the Wall layer also spawn an impact effect. Any other hit damages the target once per
 * collider until the pierce limit is reached. CheckCollider dereferences bulletCollider, which
 * this class never assigns, so a subclass must set it before calling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BaseBullet : AbstractFSMBehaviour
{
    [Header("Base Attributes")]
    public float damage;
    public float speed;
    public DamageableWeapon damageWeaponType;
    public DamagedByType damageType;
    [Header("Critical shoots")]
    public float criticalMulti;
    public float criticalChance;
    [Header("Through shoots")]
    public int shootThroughMax = 1;
    [Header("Collider Check")]
    public GameObject impactPrefab;
    public LayerMask layerMaskCollider;
    [UnityEditorHelper.Layer]
    public int outLineWallLayer;
    [Header("For Explosion Bullet")]
    public float hitExplosionChance;
    public float hitExplosionDamage;
    public float hitExplosionRadius;

    [ReadOnlyAttribute]
    public bool IsActive;

    protected BoxCollider2D bulletCollider;
    /// <summary>
    /// Instance ids of colliders already damaged, so each target is hit only once per activation;
    /// the list is cleared in OnEnable.
    /// </summary>
    protected List<int> enemyHitedIds = new List<int>();
    protected float shootThroughTimer;
    protected int shootsThroughed;
    public Action<RaycastHit2D> OnDoDamage;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        enemyHitedIds.Clear();
        // Counting starts at 1: with shootThroughMax 3, hits raise it to 2, 3 and 4, and the third
        // target pushes it past the limit and hides the bullet; with 1, the first hit ends it.
        shootsThroughed = 1;
    }

    public virtual void Active()
    {
        IsActive = true;
    }

    public virtual void SetAttributes(BaseWeapon baseWeapon)
    {
        this.damage = baseWeapon.damage;
        this.speed = baseWeapon.speedBullet;
        this.shootThroughMax = baseWeapon.shootThroughMax;
        this.criticalMulti = baseWeapon.criticalMulti;
        this.criticalChance = baseWeapon.criticalChance;
        this.layerMaskCollider = baseWeapon.layerMaskCollider;
        this.damageWeaponType = baseWeapon.damageWeaponType;
        this.damageType = baseWeapon.damageType;
    }

    public override void Update()
    {
        base.Update();
    }

    protected virtual void Move()
    {
    }

    protected virtual void CheckCollider()
    {
        Vector2 center = bulletCollider.bounds.center;
        float angle = gameObject.transform.rotation.eulerAngles.z;
        Vector2 boxSize = CommonHelper.Instance.GetBoxColliderSizeWithScale(bulletCollider, gameObject);

        // A zero-distance cast only tests for overlap at the current position and returns a single
        // hit, so one contact is handled per call.
        RaycastHit2D hit = Physics2D.BoxCast(center, boxSize, angle, Vector2.zero, 0, layerMaskCollider.value);

        if (hit)
        {
            OnHitCollider(hit);
        }
    }

    protected virtual void OnHitCollider(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();
        }
        else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            SpawnImpactEffect(hit.point);
            HideBullet();
        }
        else
        {
            OnHitDamageableCollider(hit);
        }
    }

    protected virtual void OnHitDamageableCollider(RaycastHit2D hit)
    {
        // Later overlaps with the same collider are ignored, so a bullet that stays inside an
        // enemy for several frames damages it only once.
        if (enemyHitedIds.Contains(hit.collider.GetInstanceID()))
        {
            return;
        }
        enemyHitedIds.Add(hit.collider.GetInstanceID());

        // Listeners see the hit before damage is applied.
        if (OnDoDamage != null)
        {
            OnDoDamage(hit);
        }

        DamageExtraInfomation extraInfo = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType
        };

        CommonHelper.Instance.DoDamageRaycastHit(hit, damage, extraInfo);

        shootsThroughed++;
        if (shootsThroughed > this.shootThroughMax)
        {
            HideBullet();
        }
    }

    protected virtual void HideBullet()
    {
        this.IsActive = false;
    }

    protected virtual void SpawnImpactEffect(Vector2 position)
    {
        if (impactPrefab == null)
        {
            return;
        }
        GameObject impactEffect = SpawnerManager.Instance.Instantiate(impactPrefab);
        impactEffect.transform.position = position;
    }
}
