/*
 * A land mine bullet. On activation it moves at constant speed to a set destination, then checks
 * its circle collider every half second for zombies or damageable entities. A detected target, or
 * liveDuration running out, arms it exactly once. After prepareToExplosionTime it damages and
 * knocks back everything in layerExplosionCheck, spawns an explosion and a sound, and arms any
 * other land mines it hit. Then it destroys itself. Subclasses can override Init and the spawn,
 * sound and hit handling.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BulletLandMine : BaseBullet
{
    [Header("BulletLandMine")]
    public LayerMask layerExplosionCheck;
    public AudioClipExtend soundEplosion;
    public GameObject expPrefab;

    public ParticleSystem effectCheckingRadius;
    public ParticleSystem effectActiveMine;

    [Header("Spine Animations")]
    public SkeletonAnimation animationSpine;
    [SpineAnimation]
    public string animMovingLoop;
    [SpineAnimation]
    public string animActive;
    [SpineAnimation]
    public string animStopMoving;

    [Header("Options")]
    public float liveDuration = 10f;
    public float prepareToExplosionTime = 2f;

    /// <summary>
    /// Must be set through SetDestination before Active, because the move toward it starts there.
    /// </summary>
    protected Vector2 destination;
    protected CircleCollider2D mineCollider;

    /// <summary>
    /// Latch that lets ActiveMine run only once, whether it is called by the timer, by a detection
    /// or by a neighbouring mine's blast.
    /// </summary>
    private bool IsMineActiveExp = false;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
        mineCollider = gameObject.GetComponent<CircleCollider2D>();
    }

    public void SetDestination(Vector2 destination)
    {
        this.destination = destination;
    }

    public override void Active()
    {
        base.Active();

        MoveToDestination();

        // Arms the mine after liveDuration even if it never saw a target; Invoke finds the method
        // by name, so ActiveMine must keep that exact name.
        Invoke("ActiveMine", liveDuration);

        /// Moving and Loop
        SpineAnimationUtilities.PlayAnimation(animationSpine, animMovingLoop, false);
    }

    protected void MoveToDestination()
    {
        // SetSpeedBased turns speed into a units-per-second rate rather than a duration, so travel
        // time grows with distance: 6 units at speed 3 take 2s.
        transform.DOMove(destination, speed, false).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(() =>
        {
            // Stop move and start checking the radius every 0.5s
            SpineAnimationUtilities.PlayAnimation(animationSpine, animStopMoving, false);
            // Radius checks begin only on arrival, so a mine still in transit cannot detect
            // targets by itself.
            StartCoroutine(IEStartCheckingRadius());
        });
    }

    private IEnumerator IEStartCheckingRadius()
    {
        while (true)
        {
            // The wait comes first, so the first check runs half a second after stopping.
            yield return new WaitForSeconds(0.5f);

            CheckingEnemyOnRadius();

            // Emits a single pulse particle per check while the effect is idle.
            if (!effectCheckingRadius.isPlaying)
                effectCheckingRadius.Emit(1);
        }
    }

    protected override void HideBullet()
    {
        base.HideBullet();

        Destroy(gameObject);
    }


    #region Check Hit Collider

    /// <summary>
    /// Check trong vùng bán kính xem có vùng nào đụng Collider với các đối tượng có thể bị tác động hay không
    /// Nếu có thì phát nổ liên hoàn
    /// </summary>
    protected void CheckingEnemyOnRadius()
    {
        Vector2 colliderCenter = mineCollider.bounds.center;
        float colliderRadius = mineCollider.bounds.extents.x;

        RaycastHit2D[] hits = Physics2D.CircleCastAll(colliderCenter, colliderRadius, Vector2.zero, 0f, layerMaskCollider.value);

        if (hits.Length > 0)
            OnHitsCollider(hits);
    }

    private void OnHitsCollider(RaycastHit2D[] hits)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit2D hit = hits[i];

            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Zombie")
                || hit.collider.gameObject.layer == LayerMask.NameToLayer("EntityDamageable"))
            {
                // Called for each matching hit; the latch in ActiveMine makes the repeat calls
                // harmless.
                ActiveMine();
            }
        }
    }
    #endregion


    #region Active Mine and Explosion
    private void ActiveMine()
    {
        if (IsMineActiveExp) return; /// To prevent explosive many times
        IsMineActiveExp = true;

        // Stops the radius-check loop and any other coroutine on this object, so only the
        // explosion countdown remains. The pending Invoke is not a coroutine, but the latch
        // absorbs it.
        StopAllCoroutines();
        StartCoroutine(IEDoExplosion());

        /// Activate effect
        effectActiveMine.gameObject.SetActive(true);

        /// Play Animation
        SpineAnimationUtilities.PlayAnimation(animationSpine, animActive, true);
    }

    private IEnumerator IEDoExplosion()
    {
        yield return new WaitForSeconds(prepareToExplosionTime);
        DoExplosive();
    }

    protected void DoExplosive()
    {
        // Uses layerExplosionCheck rather than layerMaskCollider, so the blast can reach a
        // different set of objects than detection does.
        RaycastHit2D[] hits = CommonHelper.Instance.GetHitsCircleCollider(mineCollider, this.gameObject, layerExplosionCheck);
        if (hits.Length > 0)
        {
            HandleHits(hits);
        }

        SpawnExp();
        PlaySoundExp();

        // HideBullet destroys the object, so it has to be the last step.
        HideBullet();
    }

    protected virtual void SpawnExp()
    {
        GameObject gObj = SpawnerManager.Instance.Instantiate(expPrefab);
        gObj.transform.position = gameObject.transform.position;
    }

    protected virtual void PlaySoundExp()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundEplosion.clip, soundEplosion.volumeScale);
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
        DamageExtraInfomation extraInfo = new DamageExtraInfomation
        {
            damageByWeapon = damageWeaponType,
            damageByType = DamagedByType.Explosion,
        };
        CommonHelper.Instance.DoDamageRaycastHits(hits, damage, extraInfo);
        // Knock back uses a fixed power of 0.5 and passes the mine's transform as its source.
        CommonHelper.Instance.DoKnockBackRaycastHits(hits, 0.5f, gameObject.transform);

        // Handle Effect
        HandleHitsOtherLandMine(hits);
    }

    private void HandleHitsOtherLandMine(RaycastHit2D[] hits)
    {
        foreach (var item in hits)
        {
            // A neighbouring mine is armed rather than exploded at once, so a chain goes off one
            // prepare time apart: with the default 2s, three mines in a row explode at 2s, 4s and
            // 6s.
            if (item.transform != null && item.transform.GetComponent<BulletLandMine>())
            {
                item.transform.GetComponent<BulletLandMine>().ActiveMine();
            }
        }
    }
    #endregion

}
