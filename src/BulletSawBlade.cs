/*
 * Bouncing saw blade that moves in a straight line, reflects off walls, and hides after
 * maxReflects bounces or on touching the outline wall. Each frame it circle-casts its own collider
 * area and sorts the hits by layer. Wall always bounces the blade, but Bound bounces it only after
 * the first reflection. Each zombie takes damage at most once between bounces. When
 * IsCreateChildBlade is set before Active, the blade spawns totalChildCreate copies spaced evenly
 * around a circle after delayCreateChilds seconds, passing on the cached weapon attributes.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class BulletSawBlade : BaseBullet
{
    [Header("BulletSawBlade")]
    public int maxReflects = 5;

    // effect
    [Header("Childs Blade")]
    public float delayCreateChilds = 1.5f;
    public int totalChildCreate = 6;
    public GameObject childBladePrefab;
    public Transform transformForCalculateChildDirection;


    protected Vector2 moveDirection;

    private CircleCollider2D sawBladeCollider;
    private int reflectCounts;
    private bool isCreateChildBlade;

    /// <summary>
    /// Kept from SetAttributes so that child blades receive the same weapon attributes as their
    /// parent.
    /// </summary>
    private BaseWeapon cacheBaseWeapon;

    public bool IsCreateChildBlade
    {
        get
        {
            return isCreateChildBlade;
        }

        set
        {
            isCreateChildBlade = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        sawBladeCollider = gameObject.GetComponent<CircleCollider2D>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Pooled blades are reset here, so the child flag must be set after enabling and before
        // Active.
        reflectCounts = 0;
        isCreateChildBlade = false;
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

    protected override void CheckCollider()
    {
        // Get Ray
        Vector2 origin = sawBladeCollider.bounds.center;
        // extents.x is half the bounds width, and it is used as the cast radius.
        float radius = sawBladeCollider.bounds.extents.x;

        // Use circlecast for suport Case Collider2D->EdgeCollider2D
        RaycastHit2D[] hits = Physics2D.CircleCastAll(origin, radius, Vector2.zero, 0f, layerMaskCollider.value);

        if (hits.Length > 0)
        {
            OnHitsCollider(hits);
        }
    }

    private void OnHitsCollider(RaycastHit2D[] hits)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            // One cast can return several colliders, and they are handled in order, so a wall and
            // a zombie touched in the same frame both take effect.
            RaycastHit2D hit = hits[i];
            // Handle by colliders
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall") ||
                (reflectCounts > 0 && hit.collider.gameObject.layer == LayerMask.NameToLayer("Bound")))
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
    }

    /// <summary>
    /// Handle when collider with zombie
    /// </summary>
    private void OnHitDamageableObject(RaycastHit2D hit)
    {
        int instanceId = hit.collider.GetInstanceID();

        // How much hit zombie was applied
        if (enemyHitedIds.Contains(instanceId))
        {
            return;
        }

        enemyHitedIds.Add(instanceId);

        // Damage to zombie
        DamageExtraInfomation damageExtra = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = damageType
        };

        CommonHelper.Instance.DoDamageRaycastHit(hit, damage, damageExtra);
    }

    /// <summary>
    /// The dot-product guard ignores a wall the blade is already leaving, so a wall still
    /// overlapped on the next frame does not reflect it back. For example, moving (1,0) against
    /// normal (-1,0) gives -1 and bounces the blade to (-1,0); on the next frame the dot product is
    /// 1 and the hit is skipped.
    /// </summary>
    private void OnHitWall(RaycastHit2D hit)
    {
        // Already moving away from this wall: no second bounce
        if (Vector2.Dot(moveDirection, hit.normal) >= 0f)
            return;

        // Create effect bullet hit collider
        SpawnImpactEffect(hit.point);

        moveDirection = Vector2.Reflect(moveDirection, hit.normal);

        // Clearing the list lets the blade damage the same zombies again after each bounce.
        enemyHitedIds.Clear();

        // Handle max reflect
        reflectCounts++;
        // With maxReflects 5, the fifth bounce hides the blade.
        if (reflectCounts >= maxReflects)
        {
            HideBullet();
        }
    }

    protected override void HideBullet()
    {
        // Returning early when the blade is inactive means a repeated hide call does not reach the
        // spawner's Destroy again.
        if (!IsActive)
            return;

        base.HideBullet();
        SpawnerManager.Instance.Destroy(gameObject);
    }

    public override void Active()
    {
        base.Active();

        if (isCreateChildBlade)
        {
            // Invoke looks the method up by name, so renaming CreateBladeChilds without updating
            // this string stops the children from spawning.
            Invoke("CreateBladeChilds", delayCreateChilds);
        }
    }

    public override void SetAttributes(BaseWeapon baseWeapon)
    {
        base.SetAttributes(baseWeapon);
        cacheBaseWeapon = baseWeapon;
    }

    private void CreateBladeChilds()
    {
        // With 6 children the step is 60 degrees, giving angles 60, 120 and so on up to 360. Each
        // direction is the up vector of the helper transform rotated to that angle.
        float angle = 360f / totalChildCreate;
        Vector3 tempAngle = Vector3.zero;
        for (int i = 0; i < totalChildCreate; i++)
        {
            Vector3 direction = Vector3.zero;
            tempAngle.z += angle;
            transformForCalculateChildDirection.transform.eulerAngles = tempAngle;
            direction = transformForCalculateChildDirection.transform.up.normalized;

            CreateBladeChild(direction);
        }
    }

    private void CreateBladeChild(Vector3 direction)
    {
        GameObject child = SpawnerManager.Instance.Instantiate(childBladePrefab);
        Transform transformParent = gameObject.transform;
        child.transform.position = transformParent.position;
        // CreateBladeChild never sets IsCreateChildBlade on the child, so children do not spawn
        // further children.
        BulletSawBlade bullet = child.GetComponent<BulletSawBlade>();
        bullet.SetMoveDirection(direction);
        // Attributes come from the parent's cached weapon, so SetAttributes must have run on the
        // parent before its children spawn.
        bullet.SetAttributes(cacheBaseWeapon);
        bullet.Active();
    }
}
