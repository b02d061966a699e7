/*
 * Chainsaw strike that does its damage in Update while active. It gathers every collider
 * overlapping its box collider on the configured layers, damages all of them with normal damage,
 * and then calls HideBullet. PlayAnimation and StopAnimation switch its Animator between the
 * shooting and inactive states and are meant to be called from animation events.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletChainSaw : BaseBullet
{
    private BoxCollider2D chainsawBulletCollider;

    private Animator _animator;

    protected override void Awake()
    {
        base.Awake();
        chainsawBulletCollider = gameObject.GetComponent<BoxCollider2D>();
        _animator = gameObject.GetComponent<Animator>();
    }

    public override void Update()
    {
        if (!IsActive)
            return;

        CheckCollider();
    }

    protected override void CheckCollider()
    {
        RaycastHit2D[] hits = CommonHelper.Instance.GetHitsBoxCollider(chainsawBulletCollider, gameObject, layerMaskCollider);
        if (hits.Length > 0)
        {
            DamageExtraInfomation damageExtra = new DamageExtraInfomation()
            {
                damageByWeapon = damageWeaponType,
                damageByType = DamagedByType.Normal
            };

            CommonHelper.Instance.DoDamageRaycastHits(hits, damage, damageExtra);
        }
        // HideBullet runs whether or not anything was hit.
        HideBullet();
    }

    #region ANIMATIONS

    /// <summary>
    /// This is event for excuted on animation has event
    /// </summary>
    public void PlayAnimation()
    {
        if (_animator != null)
        {
            // Layer -1 lets the Animator use the layer that holds the named state, and time 0
            // restarts that state from the beginning.
            _animator.Play("Shooting", -1, 0f);
        }
    }

    public void StopAnimation()
    {
        if (_animator != null)
        {
            _animator.Play("Inactive", -1, 0f);
        }
    }
    #endregion
}
