/*
 * Standard straight bullet. Each frame it checks collisions and then moves along its set
 * direction. It damages and knocks back each enemy collider once, and keeps flying through enemies
 * until it has pierced more than shootThroughMax of them, then hides and returns to the spawner.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletShootGun : BaseBullet
{
    protected Vector2 moveDirection;
    /// <summary>
    /// Strength passed to the knockback helper for each enemy hit.
    /// </summary>
    public float knockBackPower = 0.2f;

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

    protected override void OnHitDamageableCollider(RaycastHit2D hit)
    {
        // Instance ids already hit are skipped, so an enemy overlapped across several frames takes
        // damage only once from this bullet.
        if (enemyHitedIds.Contains(hit.collider.GetInstanceID()))
        {
            return;
        }

        enemyHitedIds.Add(hit.collider.GetInstanceID());

        DamageExtraInfomation damageExtra = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = damageType
        };

        // Damage to zombie
        CommonHelper.Instance.DoDamageRaycastHit(hit, damage, damageExtra);

        // Apply zombie knock back
        CommonHelper.Instance.DoKnockBackRaycastHit(hit, knockBackPower, null);

        // Keep moving after shoot a enemy
        shootsThroughed++;
        // A shootThroughMax of 0 hides the bullet on the first enemy, and 1 lets it pass through
        // one enemy and stop on the second.
        if (shootsThroughed > shootThroughMax)
        {
            HideBullet();
        }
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
}
