/*
 * Flame stream launched by a weapon. Particle emission is set to zero on Awake and restored to its
 * authored rate on Active. In each active frame, Update box-casts the rotated collider area,
 * damages everything on the collider layers, and then calls HideBullet. DeActive turns the
 * emission back off and hides the stream.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletFlameThrower : BaseBullet
{
    [Header("BulletFlameThrower")]
    public ParticleSystem flameParticle;

    [HideInInspector]
    public GameObject weaponParent; // Weapon that launched this bullet, for example: FlameThrower

    private ParticleSystem.EmissionModule flameEffectParticleEmission;
    private float originFlameEffectRate;

    protected override void Awake()
    {
        base.Awake();
        bulletCollider = gameObject.GetComponent<BoxCollider2D>();
        InitFlameParticle();
    }

    private void InitFlameParticle()
    {
        flameEffectParticleEmission = flameParticle.emission;
        // The authored rate is saved before it is zeroed so that Active can restore it later.
        originFlameEffectRate = flameEffectParticleEmission.rateOverTime.constant;
        // deactive first
        SetFlameEffectRate(0);
    }

    public override void Active()
    {
        base.Active();
        SetFlameEffectRate(originFlameEffectRate);
    }

    public override void Update()
    {
        if (!IsActive)
            return;

        CheckCollider();
    }

    protected override void CheckCollider()
    {
        // Get Ray
        Vector2 origin = bulletCollider.bounds.center;
        // The object's z rotation is passed as the box angle, so the damage area turns with the
        // flame.
        float angle = gameObject.transform.rotation.eulerAngles.z;
        Vector2 size = CommonHelper.Instance.GetBoxColliderSizeWithScale(bulletCollider, gameObject);

        // Use boxcast for suport Case Collider2D->EdgeCollider2D
        RaycastHit2D[] hits = Physics2D.BoxCastAll(origin, size, angle, Vector2.zero, 0f, layerMaskCollider.value);

        if (hits.Length > 0)
        {
            DamageExtraInfomation damageExtra = new DamageExtraInfomation()
            {
                damageByWeapon = damageWeaponType,
                damageByType = damageType
            };

            CommonHelper.Instance.DoDamageRaycastHits(hits, damage, damageExtra);
        }

        // HideBullet is called whether or not anything was hit.
        HideBullet();
    }

    protected override void HideBullet()
    {
        base.HideBullet();
    }

    public void DeActive()
    {
        SetFlameEffectRate(0);
        HideBullet();
    }

    private void SetFlameEffectRate(float amount)
    {
        // The emission module is a struct wrapper, and assigning through the cached copy still
        // changes the live particle system.
        flameEffectParticleEmission.rateOverTime = amount;
    }
}
