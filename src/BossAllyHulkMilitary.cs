/*
 * An ally boss that alternates between two registered states, moving and attacking. After
 * ActiveBoss(delay) it wanders the shared normalMovePath in a freshly shuffled order each lap, and
 * attackInterval seconds after entering the moving state it switches to attacking. Attacking picks
 * one of two throw animations at random, pauses the mover, and switches back to moving after a
 * fixed wait. Projectile spawning is left to the public ThrowBowlingBall and ThrowingBullet
 * methods, which configure a DamageableEntity on each spawned object, and all damage is ignored
 * until activation finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAllyHulkMilitary : BaseBoss
{
    [Header("BossAllyHulkMilitary")]
    public float attackInterval = 2.5f;

    // Throw bowling ball

    [Header("Projectiles - 1 hand throw")]
    public GameObject bowlingBallThrowPrefab;
    public Transform bowlingBallThrowOrigin;
    public float bowlingBallThrowHealth = 6000;
    public float bowlingBallSpeed = 6;
    public float bowlingBallThrowDamage = 5;

    [Header("Skill Throw with 2 Hands")]
    public float throw2HandsAttackRate = 3f;
    [Header("Projectiles - 2 hand throw")]
    public GameObject bulletThrowPrefab;
    public Transform[] bulletThrowOrigins;
    public float bulletThrowHealth = 6000;
    public float bulletThrowSpeed = 6;
    public float bulletThrowDamage = 5;

    [HideInInspector]
    public List<Vector3> normalMovePath;
    public System.Action OnDead;

    private BaseState stateAttack;
    private BaseState stateMoving;
    private BossHulkMilitaryAnimator bossAnimator;

    /// <summary>
    /// bossAnimator is cached here and used by MakeBossMove and both attack coroutines to play
    /// clips.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        bossAnimator = gameObject.GetComponent<BossHulkMilitaryAnimator>();
    }

    /// <summary>
    /// Both states are created, registered and given their callbacks before base.InitStates runs.
    /// </summary>
    public override void InitStates()
    {
        stateAttack = new BaseState("stateAttack");
        RegisterState(stateAttack);
        stateAttack.OnEnterState = OnEnterState_Attacking;
        stateAttack.OnExitState = OnExitState_Attacking;

        stateMoving = new BaseState("stateMoving");
        RegisterState(stateMoving);
        stateMoving.OnEnterState = OnEnterState_Moving;

        base.InitStates();
    }

    /// <summary>
    /// Left empty, so knockback has no effect on this boss.
    /// </summary>
    public override void DoKnockBack(Vector3 direction, float force = 0)
    {

    }

    protected override void CacheData()
    {
        base.CacheData();
    }

    protected override void SlowDown()
    {
        enemyMover.SlowDown(0.7f, 0.35f);
    }

    protected override void ActiveBoss()
    {
        TogglePauseAnimation();
    }

    /// <summary>
    /// Invoke calls ChangeToStateActive once, after delay seconds; IsActived is only set there, so
    /// with delay 2 every hit in the first 2 seconds is dropped by TakeDamage.
    /// </summary>
    public void ActiveBoss(float delay)
    {
        Invoke(nameof(ChangeToStateActive), delay);
    }

    void ChangeToStateActive()
    {
        TogglePauseAnimation();
        SwitchState(stateMoving);
        IsActived = true;
    }

    protected override void TriggerEventBossHealthChange()
    {

    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        if (!IsActived) return;
        base.TakeDamage(amount, damageInfomation);
    }

    protected override void OnEnterStateActiveNormal()
    {
    }

    protected override void OnMoveToStartPositionComplete()
    {

    }


    #region State Moving
    private void OnEnterState_Moving()
    {
        StartCoroutine(IE_Moving());
    }

    /// <summary>
    /// The random wander keeps looping through its own completion callback; the wait only controls
    /// when the attack state is entered, for example 2.5 seconds with the default attackInterval.
    /// </summary>
    IEnumerator IE_Moving()
    {
        MakeBossMoveRandom(normalMovePath);

        yield return new WaitForSeconds(attackInterval);

        SwitchState(stateAttack);

        yield return null;
    }
    #endregion

    /// <summary>
    /// When the mover is paused, which both attacks do, it is resumed on its old path and the
    /// waypoints and onCompleteMove given here are ignored; otherwise the path is replaced and a
    /// new move started.
    /// </summary>
    private void MakeBossMove(List<Vector3> waypoints, System.Action onCompleteMove = null, bool IsPlayAnimation = true)
    {
        if (IsPlayAnimation) bossAnimator.PlayAnimation(BossHulkMilitaryAnimatorStates.move, 1);

        if (bossMover.IsPause)
        {
            bossMover.ResumeMoving();
            return;
        }

        bossMover.StopMoving(false);
        bossMover.waypoints = waypoints;
        bossMover.Move(() =>
        {
            if (onCompleteMove != null) onCompleteMove();
        });
        bossMover.ReleaseUpdateEvents();
    }

    /// <summary>
    /// Shuffle is called on the list itself, so normalMovePath changes order on every lap, and each
    /// completed lap starts the next one.
    /// </summary>
    private void MakeBossMoveRandom(List<Vector3> waypoints)
    {
        waypoints.Shuffle();
        MakeBossMove(waypoints, () =>
        {
            MakeBossMoveRandom(waypoints);
        });
    }

    #region State Attacking

    void OnEnterState_Attacking()
    {
        ExecuteAttackMethod();
    }

    void ExecuteAttackMethod()
    {
        // Range with int arguments excludes the upper bound, so randomIndex is 0 or 1, each about
        // half the time.
        int randomIndex = UnityEngine.Random.Range(0, 2);
        switch (randomIndex)
        {
            case 0:
                DoAttackNormalThrowing();
                break;
            case 1:
                DoAttackThrowTwiceBullet();
                break;
            default:
                DoAttackThrowTwiceBullet();
                break;
        }
    }

    void OnExitState_Attacking()
    {
        bossMover.SetMovingPercent(1);
    }

    #endregion


    /// <summary>
    /// Listeners on OnDead run before the base death handling.
    /// </summary>
    protected override void OnEnterDeathState()
    {
        if (OnDead != null) OnDead();
        base.OnEnterDeathState();
    }

    /// <summary>
    /// Returns quietly when no explosion prefabs are configured, but logs an error when the lookup
    /// for deadByDamageType gives null; a spawned effect is destroyed after 10 seconds.
    /// </summary>
    protected override void CreateDeadEffect()
    {
        if (zombieExpPrefabs == null || zombieExpPrefabs.Length <= 0)
        {
            return;
        }

        var expPrefab = GetDeadExpPrefab(deadByDamageType);
        if (expPrefab == null)
        {
            Debug.LogError("Dead exp prefab is null!");
            return;
        }

        var createdExp = SpawnerManager.Instance.Instantiate(expPrefab);
        createdExp.transform.position = gameObject.transform.position;

        Destroy(createdExp, 10);
    }

    /// <summary>
    /// After a freeze the boss goes back to moving, not to the attack it was in.
    /// </summary>
    protected override void OnUnFreeze()
    {
        SwitchState(stateMoving);
    }

    void DoAttackNormalThrowing(System.Action onFinish = null)
    {
        StartCoroutine(IE_DoAttackNormalThrowing(onFinish));
    }

    /// <summary>
    /// The mover is paused so that the next MakeBossMove resumes the same path; after 1.5 seconds
    /// the state returns to moving.
    /// </summary>
    IEnumerator IE_DoAttackNormalThrowing(System.Action onFinish)
    {
        bossMover.PauseMoving();
        bossAnimator.PlayAnimation(BossHulkMilitaryAnimatorStates.attack_throw_normal, 1);
        yield return new WaitForSeconds(1.5f);
        SwitchState(stateMoving);
    }

    // Triggered by animation event
    public void ThrowBowlingBall()
    {
        CreateThrowProjectile(bowlingBallThrowPrefab, bowlingBallThrowOrigin, bowlingBallSpeed, bowlingBallThrowDamage, bowlingBallThrowHealth);
    }

    /// <summary>
    /// The prefab needs a DamageableEntity component; it is placed at the origin, given the speed,
    /// damage and health passed in plus this boss's shieldPenetration, then started.
    /// </summary>
    void CreateThrowProjectile(GameObject prefab, Transform transformPos, float speed, float damage, float health)
    {
        var createdObj = SpawnerManager.Instance.Instantiate(prefab);
        createdObj.transform.position = transformPos.position;

        createdObj.GetComponent<DamageableEntity>().speed = speed;
        createdObj.GetComponent<DamageableEntity>().damage = damage;
        createdObj.GetComponent<DamageableEntity>().shieldPenetration = this.shieldPenetration;
        createdObj.GetComponent<DamageableEntity>().maxHealth = health;

        createdObj.GetComponent<DamageableEntity>().StartMoving();
    }

    // Throw two time bullet

    void DoAttackThrowTwiceBullet(System.Action onFinish = null)
    {
        StartCoroutine(IE_ThrowTwiceBullet(onFinish));
    }

    /// <summary>
    /// Same flow as the one-hand throw, with a 2.5 second wait before moving again.
    /// </summary>
    IEnumerator IE_ThrowTwiceBullet(System.Action onFinish)
    {
        bossMover.PauseMoving();
        bossAnimator.PlayAnimation(BossHulkMilitaryAnimatorStates.attack_throw_2hands, 1);
        yield return new WaitForSeconds(2.5f);
        SwitchState(stateMoving);
    }

    public void ThrowingBullet(int originPositionIndex)
    {
        // The index is clamped into the array, so with three origins an index of 5 uses origin 2
        // and -1 uses origin 0.
        originPositionIndex = Mathf.Clamp(originPositionIndex, 0, bulletThrowOrigins.Length - 1);

        CreateThrowProjectile(bulletThrowPrefab, bulletThrowOrigins[originPositionIndex], bulletThrowSpeed, bulletThrowDamage, bulletThrowHealth);
    }
}
