/*
 * A fireball bullet that flies straight and damages and knocks back every zombie or damageable
 * entity it overlaps, at a throttled rate. It disappears on a wall or outline-wall hit, or after
 * liveDuration. On expiry it fades its Spine skeleton out over half a second, then hides and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BulletFireBall : BulletStraight
{
    [Header("Bullet Fire Ball")]
    public SpriteRenderer bulletSprite;
    public Spine.Unity.SkeletonAnimation bulletAnimation;
    public SpriteRenderer lighting;

    private CircleCollider2D fireBallCollider;
    /// <summary>
    /// Time after which a new damage round may begin. Together with damageHitFrame it lets every
    /// target overlapped in the same frame take damage in that round.
    /// </summary>
    private float damageHitTimer;
    private int damageHitFrame;

    public float liveDuration = 3f;
    public float takeDamageInterval = 0.3f;
    public float knockBackPower = 0.2f;

    protected override void Awake()
    {
        base.Awake();
        fireBallCollider = gameObject.GetComponent<CircleCollider2D>();
    }

    public override void Active()
    {
        base.Active();
        StartCoroutine(IEDecreaseLiveTimes());

        // A zero-duration DOFade sets the light to full opacity at once.
        lighting.DOFade(1f, 0f);
    }

    private IEnumerator IEDecreaseLiveTimes()
    {
        yield return new WaitForSeconds(liveDuration);


        // Tweens the skeleton alpha to 0 over 0.5s through a getter and setter, then hides. The
        // light fades over the whole liveDuration instead, so with the default 3s it is still
        // mostly visible when the object is destroyed.
        DOTween.To(
            () => bulletAnimation.skeleton.A,
            (alpha) => bulletAnimation.skeleton.A = alpha,
            0f,
            0.5f)
            .OnComplete(() => HideBullet());

        lighting.DOFade(0f, liveDuration);
    }

    protected override void CheckCollider()
    {
        Vector2 colliderCenter = fireBallCollider.bounds.center;
        float colliderRadius = fireBallCollider.bounds.extents.x;

        /// Just only check the box cast like self fire and frag grenade
        var hits = Physics2D.CircleCastAll(colliderCenter, colliderRadius, Vector2.zero, 0f, layerMaskCollider.value);

        if (hits.Length > 0)
            OnHitsCollider(hits);
    }

    private void OnHitsCollider(RaycastHit2D[] hits)
    {
        // Handles every overlapped collider, so a single check can damage several targets.
        for (int i = 0; i < hits.Length; i++)
        {
            var hit = hits[i];
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
            {
                OnHitWall(hit);
            }
            else if (hit.collider.gameObject.layer == outLineWallLayer)
            {
                HideBullet();
            }
            else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Zombie") 
                || hit.collider.gameObject.layer == LayerMask.NameToLayer("EntityDamageable"))
            {
                OnHitDamageableObject(hit);
            }
        }
    }

    private void OnHitDamageableObject(RaycastHit2D hit)
    {
        // With an interval of 0.3, a hit at t=1.0 in frame 60 damages all targets overlapped in
        // frame 60. Frames 61 and later skip damage until t=1.3.
        if (damageHitTimer > Time.time && damageHitFrame != Time.frameCount) return;

        damageHitTimer = Time.time + takeDamageInterval;
        damageHitFrame = Time.frameCount;
        DamageExtraInfomation extraInfo = new DamageExtraInfomation
        {
            damageByWeapon = damageWeaponType,
            damageByType = damageType
        };
        CommonHelper.Instance.DoDamageRaycastHit(hit, damage, extraInfo);

        /// Do Knock back
        CommonHelper.Instance.DoKnockBackRaycastHit(hit, knockBackPower, null);
    }

    private void OnHitWall(RaycastHit2D hit)
    {
        SpawnImpactEffect(hit.point);

        HideBullet();
    }

    protected override void HideBullet()
    {
        if (!IsActive) return;
        base.HideBullet();

        enemyHitedIds.Clear();
        Destroy(gameObject);
    }
}
