/*
 * Straight-moving bullet that can pierce enemies and rolls for a critical hit on each new target.
 * A damageable hit counts only once per collider, tracked by instance id. A critical multiplies
 * the damage by criticalMulti and spawns an effect above the target. Once the bullet has pierced
 * more than shootThroughMax targets, it hides and goes back to the spawner.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletCritical : BaseBullet
{
    [Header("Bullet critical")]
    public GameObject criticalEffectPrefab;

    protected Vector2 moveDirection;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
        bulletCollider = gameObject.GetComponent<BoxCollider2D>();
    }

    public override void Update()
    {
        if (!IsActive)
            return;

        CheckCollider();
        Move();
    }

    public virtual void SetMoveDirection(Vector2 direction)
    {
        moveDirection = direction;
    }

    protected override void Move()
    {
        Vector2 moveVector = moveDirection * speed * Time.deltaTime;
        gameObject.transform.Translate(moveVector, Space.World);
    }

    protected override void HideBullet()
    {
        base.HideBullet();
        SpawnerManager.Instance.Destroy(gameObject);
    }

    protected override void OnHitDamageableCollider(RaycastHit2D hit)
    {
        // Skipping ids already hit keeps one enemy from taking damage every frame while the bullet
        // overlaps it.
        if (enemyHitedIds.Contains(hit.collider.GetInstanceID()))
        {
            return;
        }

        enemyHitedIds.Add(hit.collider.GetInstanceID());

        float finalDamage = damage;
        if (IsCriticalHit())
        {
            CreateEffectCritical(hit);
            finalDamage *= criticalMulti;
        }

        DamageExtraInfomation damageExtra = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = damageType
        };

        // Damage to zombie
        CommonHelper.Instance.DoDamageRaycastHit(hit, finalDamage, damageExtra);

        // Apply zombie knock back
        CommonHelper.Instance.DoKnockBackRaycastHit(hit, 0.1f, null);

        // Keep moving after shoot a enemy
        shootsThroughed++;
        // The check is greater-than, so with shootThroughMax 2 the bullet survives the first and
        // second targets and hides on the third.
        if (shootsThroughed > shootThroughMax)
        {
            HideBullet();
        }
    }

    private bool IsCriticalHit()
    {
        // Range(0, 100) on ints returns 0 to 99. A criticalChance of 25 succeeds for 25 of the 100
        // values, 0 never crits, and 100 or more always does.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < criticalChance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Create effect critical attack text UI
    /// </summary>
    private void CreateEffectCritical(RaycastHit2D hit)
    {
        // The effect is placed at the horizontal center and top edge of the hit collider's bounds.
        Vector2 effectPosition = new Vector2(hit.collider.bounds.center.x, hit.collider.bounds.max.y);
        GameObject effect = SpawnerManager.Instance.Instantiate(criticalEffectPrefab);
        effect.transform.position = effectPosition;
    }
}
