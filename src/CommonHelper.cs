using UnityEngine;

/// <summary>
/// Shared gameplay helpers: hit checks shaped like a collider, and damage, knock back, slow down
/// and freeze for whatever a cast has hit.
/// </summary>
public class CommonHelper
{
    private static CommonHelper _Instance;

    public static CommonHelper Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new CommonHelper();
            return _Instance;
        }
    }

    #region Colliders

    /// <summary>
    /// Size of the box collider in world units, with the object's scale.
    /// </summary>
    public Vector2 GetBoxColliderSizeWithScale(BoxCollider2D boxCollider, GameObject obj)
    {
        Vector3 scale = obj.transform.lossyScale;
        return new Vector2(boxCollider.size.x * Mathf.Abs(scale.x), boxCollider.size.y * Mathf.Abs(scale.y));
    }

    /// <summary>
    /// Everything on layerMask inside the circle collider, placed and scaled as the object is.
    /// </summary>
    public RaycastHit2D[] GetHitsCircleCollider(CircleCollider2D circleCollider, GameObject obj, LayerMask layerMask)
    {
        Vector2 center = obj.transform.TransformPoint(circleCollider.offset);
        Vector3 scale = obj.transform.lossyScale;
        float radius = circleCollider.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));

        return Physics2D.CircleCastAll(center, radius, Vector2.zero, 0f, layerMask.value);
    }

    /// <summary>
    /// Everything on layerMask inside the box collider, placed, turned and scaled as the object is.
    /// </summary>
    public RaycastHit2D[] GetHitsBoxCollider(BoxCollider2D boxCollider, GameObject obj, LayerMask layerMask)
    {
        Vector2 center = obj.transform.TransformPoint(boxCollider.offset);
        Vector2 size = GetBoxColliderSizeWithScale(boxCollider, obj);
        float angle = obj.transform.rotation.eulerAngles.z;

        return Physics2D.BoxCastAll(center, size, angle, Vector2.zero, 0f, layerMask.value);
    }

    #endregion

    #region Affect hits

    public void DoDamageRaycastHits(RaycastHit2D[] hits, float damage, DamageExtraInfomation extraInfomation)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            DoDamageRaycastHit(hits[i], damage, extraInfomation);
        }
    }

    /// <summary>
    /// Damages what was hit, or the nearest parent of it that can take damage.
    /// </summary>
    public void DoDamageRaycastHit(RaycastHit2D hit, float damage, DamageExtraInfomation extraInfomation)
    {
        IDamagable damagable = hit.collider.GetComponentInParent<IDamagable>();
        if (damagable == null)
        {
            return;
        }
        damagable.TakeDamage(damage, extraInfomation);
    }

    public void DoKnockBackRaycastHits(RaycastHit2D[] hits, float force, Transform source)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            DoKnockBackRaycastHit(hits[i], force, source);
        }
    }

    /// <summary>
    /// Pushes the hit enemy away from source, or away from the player when there is no source.
    /// </summary>
    public void DoKnockBackRaycastHit(RaycastHit2D hit, float force, Transform source = null)
    {
        BaseEnemy enemy = hit.collider.GetComponentInParent<BaseEnemy>();
        if (enemy == null)
        {
            return;
        }

        Vector3 from = source != null ? source.position : Finder.Instance.playerController.transform.position;
        enemy.DoKnockBack(enemy.transform.position - from, force);
    }

    /// <summary>
    /// Enemies hit move at speedPercent of their speed for a short while.
    /// </summary>
    public void SlowDownEnemys(RaycastHit2D[] hits, float speedPercent)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            AbstractEnemyMover mover = hits[i].collider.GetComponentInParent<AbstractEnemyMover>();
            if (mover != null)
            {
                mover.SlowDown(speedPercent);
            }
        }
    }

    public void FreezeEnemys(RaycastHit2D[] hits, float duration)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            BaseEnemy enemy = hits[i].collider.GetComponentInParent<BaseEnemy>();
            if (enemy != null)
            {
                enemy.Freeze(duration);
            }
        }
    }

    #endregion

    #region Effects

    /// <summary>
    /// Spawns a particle effect of the given duration and radius that goes back to the pool once
    /// its particles are gone.
    /// </summary>
    public void SpawnAutoHideParticle(GameObject particlePrefab, Vector3 position, float duration, float radius)
    {
        GameObject effect = SpawnerManager.Instance.Instantiate(particlePrefab);
        effect.transform.position = position;

        ParticleExtension particle = effect.GetComponent<ParticleExtension>();
        particle.SetActiveParticle(false);
        particle.SetParticleDuration(duration);
        particle.SetParticleShapeRadius(radius);
        particle.SetActiveParticle(true);
        particle.StartAutoHide();
    }

    #endregion

    #region Resources

    public string GetJsonTextFromResourcesFolder(string path)
    {
        return Resources.Load<TextAsset>(path).text;
    }

    #endregion
}
