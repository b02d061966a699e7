/*
 * Straight-flying rocket that moves along a set direction each frame and explodes when
 * OnHitCollider reports a collider other than the outline wall. The explosion damages and knocks
 * back every collider overlapping a separate circle collider, spawns an explosion object, plays a
 * sound, then hides the rocket and returns it to the spawner. Hitting the outline-wall layer
 * removes the rocket without exploding. A smoke trail is spawned as a child on Active and detached
 * on hide, so it is not destroyed along with the rocket.
 */
using DG.Tweening;
using UnityEngine;

public class BulletBazooka : BaseBullet
{
    [Header("BulletBazooka")]
    public GameObject expPrefab;

    [Header("Collider Exp")]
    public CircleCollider2D colliderExp;
    public LayerMask layerExplosionCheck;

    // The resulf of explosive
    public float expRadius = 3f;

    [Header("Sounds")]
    public AudioClipExtend soundEplosion;

    [Header("Effects")]
    public GameObject particleSmokeTrail;
    private GameObject smokeTrail;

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

        // Collisions are checked before moving, so a hit this frame is resolved at the current
        // position.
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
        // Detaching the trail before Destroy keeps it alive after the rocket goes back to the
        // spawner. smokeTrail is only assigned in Active, so Active must have run before the
        // rocket hides.
        smokeTrail.transform.SetParent(null);
        SpawnerManager.Instance.Destroy(gameObject);
    }

    protected override void OnHitCollider(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();
        }
        else
        {
            DoExplosive();
        }
    }

    protected virtual void DoExplosive()
    {
        // Damage uses the area of the explosion circle collider, not the bullet's own collider.
        // With no hits, the explosion object and sound still appear.
        RaycastHit2D[] hits = CommonHelper.Instance.GetHitsCircleCollider(colliderExp, gameObject, layerExplosionCheck);
        if (hits.Length > 0)
        {
            HandleHits(hits);
        }
        SpawnExp();
        PlaySoundExp();
        HideBullet();
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
        DamageExtraInfomation damageExtra = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = DamagedByType.Explosion
        };

        CommonHelper.Instance.DoDamageRaycastHits(hits, damage, damageExtra);
        // The 0.5 knockback strength uses the rocket's transform as the reference point for each
        // hit.
        CommonHelper.Instance.DoKnockBackRaycastHits(hits, 0.5f, gameObject.transform);
    }

    protected virtual void SpawnExp()
    {
        GameObject expObject = SpawnerManager.Instance.Instantiate(expPrefab);
        expObject.transform.position = gameObject.transform.position;
    }

    protected virtual void PlaySoundExp()
    {
        SoundManager.Instance.PlaySound(soundEplosion.clip, soundEplosion.volumeScale);
    }

    public override void Active()
    {
        base.Active();
        SpawnSmokeTrail();
    }

    private void SpawnSmokeTrail()
    {
        // A new trail is spawned on every Active, so each launch from the pool gets its own trail.
        smokeTrail = SpawnerManager.Instance.Instantiate(particleSmokeTrail);
        smokeTrail.transform.parent = gameObject.transform;
        smokeTrail.transform.localPosition = Vector3.zero;
    }

}
