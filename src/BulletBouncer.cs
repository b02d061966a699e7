/*
 * A straight-moving bullet that bounces. Each collision check overlaps its circle collider once.
 * On a wall or bound it reflects its move direction. On a zombie it deals damage, then reflects.
 * It is hidden on the outline wall layer or when liveDuration runs out, and hiding destroys the
 * object.
 */
using System.Collections;
using UnityEngine;

public class BulletBouncer : BulletStraight
{
    private CircleCollider2D bulletCicleCollider;
    /// <summary>
    /// Instance ID of the collider damaged last; it is reset to 0 by a wall bounce.
    /// </summary>
    private int lastVictimId;

    [Header("Bullet Bouncer")]
    public float liveDuration = 3f;

    protected override void Awake()
    {
        base.Awake();
        bulletCicleCollider = gameObject.GetComponent<CircleCollider2D>();
    }

    public override void Active()
    {
        base.Active();

        StartCoroutine(IEDecreaseLiveTimes());
    }

    private IEnumerator IEDecreaseLiveTimes()
    {
        yield return new WaitForSeconds(liveDuration);

        HideBullet();
    }

    protected override void CheckCollider()
    {
        Vector2 colliderCenter = bulletCicleCollider.bounds.center;
        float colliderRadius = bulletCicleCollider.bounds.extents.x;

        // With zero direction and distance, CircleCast acts as an overlap test, and only its
        // single first hit is handled per check.
        RaycastHit2D hit = Physics2D.CircleCast(colliderCenter, colliderRadius, Vector2.zero, 0f, layerMaskCollider.value);

        if (hit)
            OnHitsCollider(hit);
    }

    private void OnHitsCollider(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall") || hit.collider.gameObject.layer == LayerMask.NameToLayer("Bound"))
        {
            OnHitWall(hit);
        }
        else if (hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();
        }
        else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Zombie"))
        {
            OnHitDamageableObject(hit);
        }
    }

    private void OnHitDamageableObject(RaycastHit2D hit)
    {
        int hitObjectId = hit.collider.GetInstanceID();
        // For example, a zombie that overlaps the bullet for several frames takes damage once;
        // after a wall bounce the same zombie can be hit again.
        if (lastVictimId == hitObjectId) return;
       
        lastVictimId = hitObjectId;

        DamageExtraInfomation extraInfo = new DamageExtraInfomation
        {
            damageByWeapon = damageWeaponType,
            damageByType = damageType,
        };

        CommonHelper.Instance.DoDamageRaycastHit(hit, damage, extraInfo);
        SpawnImpactEffect(hit.point);

        // Reflecting about the hit normal sends the bullet back off the zombie, just as it does
        // off walls.
        moveDirection = Vector2.Reflect(moveDirection, hit.normal);
    }

    private void OnHitWall(RaycastHit2D hit)
    {
        SpawnImpactEffect(hit.point);

        moveDirection = Vector2.Reflect(moveDirection, hit.normal);
        lastVictimId = 0;
    }

    protected override void HideBullet()
    {
        // Returns early when IsActive is false, so later calls from the timer or a collision do
        // nothing.
        if (!IsActive) return;

        base.HideBullet();
        Destroy(gameObject);
    }
}
