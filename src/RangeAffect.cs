/*
 * A base class for damage areas. After Init, StartAffect runs a coroutine that, every affectRate
 * seconds until duration has passed, casts a circle at position plus offset and passes any hits to
 * Handle_Affect, then calls Hide. It also spawns a particle effect for the same duration.
 * Subclasses provide the per-tick effect and the cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class RangeAffectInfo
{
    /// <summary>
    /// Serializable settings that the Init overload copies field by field into the area.
    /// </summary>
    public float radius;
    public float damage;
    public float duration;
    public float affectRate;
    public Vector2 colliderOffset;
    public LayerMask layerMaskCollider;
    public DamageableWeapon damageWeaponType;
}
public class RangeAffect : MonoBehaviour
{
    [Header("Default Attributes")]
    protected float radius;
    protected float damage;
    protected float duration;
    protected float affectRate;
    protected Vector2 colliderOffset;
    protected LayerMask layerMaskCollider;
    protected DamageableWeapon damageWeaponType;

    [Header("References")]
    public GameObject effectPrefab;

    public virtual void Init(float radius, float damage, float duration, float affectRate, Vector2 colliderOffset, LayerMask layerMaskCollider, DamageableWeapon damageWeaponType)
    {
        this.radius = radius;
        this.damage = damage;
        this.duration = duration;
        this.affectRate = affectRate;
        this.colliderOffset = colliderOffset;
        this.layerMaskCollider = layerMaskCollider;
        this.damageWeaponType = damageWeaponType;
    }
    public virtual void Init(RangeAffectInfo info)
    {
        this.radius = info.radius;
        this.damage = info.damage;
        this.duration = info.duration;
        this.affectRate = info.affectRate;
        this.colliderOffset = info.colliderOffset;
        this.layerMaskCollider = info.layerMaskCollider;
        this.damageWeaponType = info.damageWeaponType;
    }

    /// <summary>
    /// Must follow Init, because the coroutine and the effect read the fields Init sets.
    /// </summary>
    public virtual void StartAffect()
    {
        StartCoroutine(DoAffect());
        StartEffect();
    }

    protected IEnumerator DoAffect()
    {
        // The first cast happens at once. With duration 3 and rate 1, casts run at about 0, 1 and
        // 2 seconds. A rate of 0 makes it cast every frame.
        float affectTimer = Time.time + duration;
        while (affectTimer > Time.time)
        {
            Vector2 origin = (Vector2)gameObject.transform.position + colliderOffset;
            // A zero-length cast returns every collider on layerMaskCollider inside the radius.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(origin, radius, Vector2.zero, 0f, layerMaskCollider);

            if (hits.Length > 0)
            {
                // Handle_Affect is called only when something was hit.
                Handle_Affect(hits);
            }

            yield return new WaitForSeconds(affectRate);
        }
        Hide();
    }
    protected virtual void StartEffect()
    {
        // The particle is given the area's duration and radius along with its position.
        CommonHelper.Instance.SpawnAutoHideParticle(effectPrefab, gameObject.transform.position, duration, radius);
    }
    /// <summary>
    /// Does nothing in the base class; subclasses apply damage or other effects here.
    /// </summary>
    protected virtual void Handle_Affect(RaycastHit2D[] hits)
    {

    }
    protected virtual void Hide()
    {

    }
    protected void OnDrawGizmos()
    {
    }

    protected void DrawDebugColliderSize()
    {
    }
}
