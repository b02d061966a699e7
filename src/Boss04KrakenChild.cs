/*
 * A boss that alternates between a moving state and an attacking state, and can be knocked into a
 * stun state during some attacks. After it reaches its start position it wanders a shuffled path
 * for attackInterval seconds and then enters attacking. There bossPhase picks an attack from
 * current and maximum health. Each attack coroutine ends by switching back to moving, or by
 * chaining into another attack that does. Close-range and power-jump attacks set IsCanStun, so
 * damage taken adds up in totalDamageGain until stunDamageRequire triggers the stun state. The
 * stun state then returns to the base normal active state after stunDuration.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HA.BossKraken;
using UnityEngine;

public class Boss04KrakenChild : BaseBoss
{
    #region Parameter
    private Boss04KrakenAnimator bossAnimator;
    [Header("Boss 02 Kraken Child")]
    public float attackInterval = 5f;
    /// <summary>
    /// Seconds of moving between throws in the multi-throw attacks.
    /// </summary>
    public float multiThrowingInterval = 1.5f;
    public float shortAttackScreenShakeAmplitude = 2f;
    /// <summary>
    /// Passed to SetMovingPercent while the boss approaches the close-range position; leaving the
    /// attacking state sets it back to 1.
    /// </summary>
    public float shortAttackSpeedIncrease = 1.5f;

    [Header("State stun")]
    public float stunDuration = 5f;
    /// <summary>
    /// Damage that must add up during one stunnable attack before the boss is stunned.
    /// </summary>
    public float stunDamageRequire = 10000f;
    private BaseState stateStun;
    private BaseState stateMoving;
    private BaseState stateAttacking;

    [Header("Skill Throwing Rock")]
    public GameObject rockPrefab;
    /// <summary>
    /// ThrowingRock clamps its index into this array, so it needs at least one entry.
    /// </summary>
    public Transform[] rockOrigins;
    public float rockHealth;
    public float rockSpeed;
    public float rockDamage;

    [Header("Skill short range attack")]
    public float shortAttackDamage;

    public float shortAttackRate;
    public float shortAttackDuration;
    public GameObject stunEffect;

    [Header("Skill attack power jump")]
    public float powerJumpDamage = 5;

    public float powerJumpDuration = 5;
    public float powerJumpScreenShakeAmplitude = 5f;
    public float powerJumpScreenShakeDecay = 0.1f;
    public GameObject powerJumpRockPrefab;
    public float powerJumpRockVelocityVertical;
    /// <summary>
    /// The x and y components are used as the minimum and maximum of the random horizontal speed
    /// given to each falling rock.
    /// </summary>
    public Vector2 powerJumpRockVelocityHorizontal;
    /// <summary>
    /// Number of rocks created each time DoPowerJumpAffect runs.
    /// </summary>
    public int rockPerJumps = 5;
    public float rockFallHealth = 5000;

    [Header("Skill throw ink")]
    public GameObject inkProjectilePrefab;

    public Transform inkSpawnPosition;
    public float inkProjectileSpeed;

    public GameObject inkSpawnerPrefab;

    [HideInInspector]
    public List<Vector3> normalMovePath;

    [HideInInspector]
    public Vector3 closeRangeAttackPosition;

    [HideInInspector]
    public List<Vector3> powerJumpRockFallingPositionRange;

    #endregion

    #region Unity

    protected override void Awake()
    {
        base.Awake();
        bossAnimator = gameObject.GetComponent<Boss04KrakenAnimator>();
    }

    #endregion

    #region State

    public override void InitStates()
    {
        stateStun = new BaseState("stateStun");
        RegisterState(stateStun);
        stateStun.OnEnterState = OnEnterState_Stun;

        stateMoving = new BaseState("stateMoving");
        RegisterState(stateMoving);
        stateMoving.OnEnterState = OnEnterState_Moving;

        stateAttacking = new BaseState("stateAttack");
        RegisterState(stateAttacking);
        stateAttacking.OnEnterState = OnEnterState_Attacking;
        stateAttacking.OnExitState = OnExitState_Attacking;

        base.InitStates();
    }

    #endregion

    #region TakeDamage

    /// <summary>
    /// Overridden with an empty body, so the base behaviour does not run for this boss.
    /// </summary>
    protected override void ShowHealthBar()
    {
    }

    public override void DoKnockBack(Vector3 direction, float force = 0f)
    {
    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        base.TakeDamage(amount, damageInfomation);
        // The raw damage amount is also fed into the stun counter; CheckStun ignores it unless a
        // stunnable attack is running.
        CheckStun(amount);
    }

    #endregion

    #region Initialization

    protected override void CacheData()
    {
        base.CacheData();
        // Places the ink spawner at the boss's position, then registers the attack handlers before
        // PrepareSkillInfos is called.
        SpawnInkSpawner();
        InitBossPhase();
    }

    private void SpawnInkSpawner()
    {
        var inkSpawner = SpawnerManager.Instance.Instantiate(inkSpawnerPrefab);
        inkSpawner.transform.position = gameObject.transform.position;
    }

    private void InitBossPhase()
    {
        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throwing, DoAttackThrowing);
        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Close_Range, DoAttackCloseRange);

        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Power_Jump, DoAttackPowerJump);

        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throw_Ink, DoNormalThrowInk);

        // The two- and three-throw variants share one handler and differ only in the repeat count
        // passed to it.
        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throwing_x2_Times, () => { DoAttackMultiThrowing(2); });
        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throwing_x3_Times, () => { DoAttackMultiThrowing(3); });

        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throwing_then_Power_Jump, DoAttackThrowingThenPowerJump);

        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throw_Ink_then_Throwing, DoThrowInkThenThrowRock);
        bossPhase.AddAttackMethod((int)BossKrakenAttackType.Attack_Throw_Ink_then_Power_Jump, DoThrowInkThenPowerJump);

        bossPhase.PrepareSkillInfos();
    }

    protected override void SlowDown()
    {
        enemyMover.SlowDown(0.7f, 0.35f);
    }

    #endregion

    #region Moving logic

    protected override void OnEnterStateActiveNormal()
    {
       
        base.OnEnterStateActiveNormal();
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.move);
    }

    /// <summary>
    /// Entering the moving state starts the repeating wander-then-attack cycle.
    /// </summary>
    protected override void OnMoveToStartPositionComplete()
    {
        SwitchState(stateMoving);
    }

    private void OnEnterState_Moving()
    {
        StartCoroutine(IE_Moving());
    }

    private IEnumerator IE_Moving()
    {
        DoNormalMoving();
        // The attack starts after this fixed time, whether or not the current path is finished.
        yield return new WaitForSeconds(attackInterval);
        SwitchState(stateAttacking);
    }

    private void DoNormalMoving()
    {
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.move);
        // After a paused attack, movement resumes along the existing path instead of building a
        // new one.
        if (bossMover.IsPause)
        {
            bossMover.ResumeMoving();
            return;
        }
        bossMover.StopMoving(false);
        bossMover.waypoints = normalMovePath;
        HA_Extensions.Shuffle(bossMover.waypoints);
        // The completion callback calls this method again, so the boss keeps wandering newly
        // shuffled paths until a state change stops it.
        bossMover.Move(() =>
        {
            DoNormalMoving();
        });
    }

    #endregion

    #region Attack Logic

    private void OnEnterState_Attacking()
    {
        // Counters are reset on both enter and exit, so every attack starts with zero accumulated
        // damage and stunning disabled until the attack itself enables it.
        ResetAttackConfigs();
        ExecuteAttackMethod();
    }

    private void ExecuteAttackMethod()
    {
        var method = bossPhase.GetAttackMethod(health, maxHealth);
        // If the phase returns no method, nothing is invoked.
        if (method != null)
            method();
    }

    private void OnExitState_Attacking()
    {
        ResetAttackConfigs();
        bossMover.SetMovingPercent(1);
    }

    private void ResetAttackConfigs()
    {
        totalDamageGain = 0;
        IsCanStun = false;
    }

    #region Throwing
    private void DoAttackThrowing()
    {
        StartCoroutine(IE_DoAttackNormalThrowing());
    }

    private IEnumerator IE_DoAttackNormalThrowing()
    {
        bossMover.PauseMoving();
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_throw_normal);
        yield return new WaitForSeconds(1.5f);
        // Entering the moving state calls DoNormalMoving, which resumes the mover paused above.
        SwitchState(stateMoving);
    }

    public void ThrowingRock(int indexOrigin)
    {
        // With three origins, an index of 5 becomes 2 and -1 becomes 0.
        indexOrigin = Mathf.Clamp(indexOrigin, 0, rockOrigins.Length - 1);
        CreateThrowProjectile(rockPrefab, rockOrigins[indexOrigin], rockSpeed, rockDamage, rockHealth);
    }

    private void CreateThrowProjectile(GameObject prefab, Transform transformPos,
        float speed, float damage, float health)
    {
        var obj = SpawnerManager.Instance.Instantiate(prefab);
        obj.transform.position = transformPos.position;
        // The boss's own shieldPenetration is copied onto the projectile, and every value is set
        // before StartMoving is called.
        obj.GetComponent<DamageableEntity>().speed = speed;
        obj.GetComponent<DamageableEntity>().damage = damage;
        obj.GetComponent<DamageableEntity>().shieldPenetration = shieldPenetration;
        obj.GetComponent<DamageableEntity>().maxHealth = health;
        obj.GetComponent<DamageableEntity>().StartMoving();
    }

    #endregion

    #region CloseRange

    private void DoAttackCloseRange()
    {
        bossMover.StopMoving();
        MoveToClosePlayer();
    }

    private void MoveToClosePlayer()
    {
        bossMover.waypoints = GetPathToPosition(closeRangeAttackPosition);
        // The damage routine starts only after the boss reaches the attack position.
        bossMover.Move(() => { StartCoroutine(IE_HandleAttackShortRange()); });
        bossMover.SetMovingPercent(shortAttackSpeedIncrease);
    }

    private IEnumerator IE_HandleAttackShortRange()
    {
        // The boss becomes stunnable only after it arrives, not while it is travelling there.
        IsCanStun = true;
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_close_range_start);
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(IE_AttackingShortRange());
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_close_range_end);
        yield return new WaitForSeconds(1);
        SwitchState(stateMoving);
    }

    private IEnumerator IE_AttackingShortRange()
    {
        var endTime = Time.time + shortAttackDuration;
        // The first hit lands at once, then one every shortAttackRate seconds until the duration
        // ends. For example, a duration of 3 and a rate of 1 give hits near 0, 1 and 2 seconds.
        while (Time.time < endTime)
        {
            HurtPlayer();
            cameraShake.ShakeCamera(0.1f, shortAttackScreenShakeAmplitude,
                 new Vector3(1, 1, 0));
            yield return new WaitForSeconds(shortAttackRate);
        }
    }

    private void HurtPlayer()
    {
        // Damages the player directly rather than through a projectile.
        Finder.Instance.playerController.Hurt(shortAttackDamage, shieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
    }

    #endregion

    #region Power jump

    private void DoAttackPowerJump()
    {
        bossMover.StopMoving();
        StartCoroutine(IE_AttackingPowerJump());
    }

    private IEnumerator IE_AttackingPowerJump()
    {
        // The power jump is stunnable for its whole duration, including the one-second end
        // animation.
        IsCanStun = true;
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_with_drum_start);
        yield return new WaitForSeconds(powerJumpDuration);
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_with_drum_end);
        yield return new WaitForSeconds(1);
        SwitchState(stateMoving);
    }

    /// <summary>
    /// Public and not called in this class; it shakes the camera and then drops rockPerJumps rocks.
    /// </summary>
    public void DoPowerJumpAffect()
    {
        cameraShake.ShakeCamera(powerJumpScreenShakeDecay, powerJumpScreenShakeAmplitude,
            new Vector3(1, 1, 0));
        CreateFreeFallRocks();
    }

    private void CreateFreeFallRocks()
    {
        for (var i = 0; i < rockPerJumps; i++)
        {
            CreatePowerJumpRock(GetRockSpawnPosition());
        }
    }

    private Vector2 GetRockSpawnPosition()
    {
        var position = Vector2.zero;
        // For example, with range entries at x -4 and x 4 and a first-entry y of 6, every rock
        // spawns at a random x between -4 and 4 and a fixed height of 6.
        position.x = Random.Range(powerJumpRockFallingPositionRange[0].x,
            powerJumpRockFallingPositionRange[1].x);
        position.y = powerJumpRockFallingPositionRange[0].y;
        return position;
    }

    private void CreatePowerJumpRock(Vector2 position)
    {
        var obj = SpawnerManager.Instance.Instantiate(powerJumpRockPrefab);
        obj.transform.position = position;
        obj.GetComponent<DamageableEntity>().damage = powerJumpDamage;
        obj.GetComponent<DamageableEntity>().shieldPenetration = shieldPenetration;
        obj.GetComponent<DamageableEntity>().maxHealth = rockFallHealth;
        // The velocity is placed on the free-fall component before StartMoving.
        obj.GetComponent<ProjectileFreeFallToPlayer>().velocity = GetRandomVelocity();
        obj.GetComponent<DamageableEntity>().StartMoving();
    }

    private Vector3 GetRandomVelocity()
    {
        var velocity = Vector3.zero;
        velocity.x = Random.Range(powerJumpRockVelocityHorizontal.x,
            powerJumpRockVelocityHorizontal.y);
        // Only x is random; y is the fixed vertical speed and z stays 0.
        velocity.y = powerJumpRockVelocityVertical;
        return velocity;
    }

    #endregion

    #region Throw INK

    private void DoAttackThrowInk(System.Action callBackComplete = null)
    {
        StartCoroutine(IE_DoAttackThrowInk(callBackComplete));
    }

    private IEnumerator IE_DoAttackThrowInk(System.Action callBackComplete = null)
    {
        // The mover is only paused here. Whatever runs next, whether the moving state or a chained
        // attack, decides how movement continues.
        bossMover.PauseMoving();
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_throw_ink);
        yield return new WaitForSeconds(1.5f);
        // The callback selects what follows the ink throw: return to moving, a rock throw, or a
        // power jump. Each of these ends by switching back to moving.
        if (callBackComplete != null)
            callBackComplete();
    }

    private void CreateInkProjetile()
    {
        var inkObj = SpawnerManager.Instance.Instantiate(inkProjectilePrefab);
        inkObj.transform.position = inkSpawnPosition.position;
        var screenDestination = InstanceManager<BossKrakenInkSpawner>.Instance.GetRandomSpawnPosition();
        var destination = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screenDestination,
            screenDestination.transform.position,
            Camera.main, out destination);
        HA_RotateHelper.Instance.LookAtDestination(inkObj, destination, 0f);
        inkObj.transform.DOMove(destination, inkProjectileSpeed).SetEase(Ease.Linear)
            .SetSpeedBased().OnComplete(() =>
                {
                    CreateInkOnScreen(screenDestination, inkObj);
                });
    }

    private void CreateInkOnScreen(Transform screenDestination, GameObject inkObj)
    {
        InstanceManager<BossKrakenInkSpawner>.Instance.SpawnInk(screenDestination.transform.position);
        SpawnerManager.Instance.Destroy(inkObj);
    }

    private void DoNormalThrowInk()
    {
        DoAttackThrowInk(() => { SwitchState(stateMoving); });
    }

    private void DoThrowInkThenThrowRock()
    {
        DoAttackThrowInk(() => { DoAttackThrowing(); });
    }

    private void DoThrowInkThenPowerJump()
    {
        DoAttackThrowInk(() => { DoAttackPowerJump(); });
    }

    #endregion

    #region MultiThrowing

    private void DoAttackMultiThrowing(int howMany)
    {
        StartCoroutine(IE_DoAttackMultiThrowing(howMany));
    }

    private IEnumerator IE_DoAttackMultiThrowing(int howMany)
    {
        var count = 0;
        // Each round pauses to throw for 1.5 seconds, then resumes moving for
        // multiThrowingInterval. With three throws and an interval of 1.5, the boss returns to the
        // moving state after about 9 seconds.
        while (count < howMany)
        {
            bossMover.PauseMoving();
            bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_throw_normal);
            count++;
            yield return new WaitForSeconds(1.5f);
            DoNormalMoving();
            yield return new WaitForSeconds(multiThrowingInterval);
        }

        SwitchState(stateMoving);
    }

    private void DoAttackThrowingThenPowerJump()
    {
        StartCoroutine(IE_DoAttackThrowingThenPowerJump());
    }

    private IEnumerator IE_DoAttackThrowingThenPowerJump()
    {
        bossMover.PauseMoving();
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.attack_throw_normal);
        yield return new WaitForSeconds(1.5f);
        // Only the power-jump half of this combo enables stunning.
        DoAttackPowerJump();
    }

    #endregion

    #endregion

    #region Stun

    private void OnEnterState_Stun()
    {
        SetActiveStunEffect(true);
        // Halts any running attack or moving coroutine so none of them can switch state later. It
        // must run before the recovery coroutine below starts, or that coroutine would be stopped
        // too.
        StopAllCoroutines();
        bossAnimator.PlayAnimation(Boss04KrakenAnimatorStates.stun);
        bossMover.StopMoving();
        StartCoroutine(IE_DelayToNormalState(stunDuration));
    }

    private IEnumerator IE_DelayToNormalState(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetActiveStunEffect(false);
        // Recovery goes to the base normal active state, not directly to the moving state.
        SwitchState(stateActiveNormal);
    }

    private void SetActiveStunEffect(bool enable)
    {
        // The stun effect is optional; it is skipped when not assigned.
        if (stunEffect == null)
            return;
        stunEffect.SetActive(enable);
    }

    /// <summary>
    /// Shared by the attack routines, which enable it, and CheckStun. ResetAttackConfigs clears
    /// both fields.
    /// </summary>
    private bool IsCanStun = false;
    private float totalDamageGain = 0;

    private void CheckStun(float damage)
    {
        if (!IsCanStun)
            return;
        // Damage counts only while the attacking state is current, so a flag left set during stun
        // or moving has no effect.
        if (currentState != stateAttacking)
            return;
        totalDamageGain += damage;
        // With the default requirement of 10000 and hits of 4000, the third hit brings the total
        // to 12000 and causes the stun. Leaving the attacking state then resets the counter.
        if (totalDamageGain >= stunDamageRequire)
            SwitchState(stateStun);
    }

    #endregion

    #region Some callback

    protected override void OnEnterDeathState()
    {
        // Stops pending attack coroutines first so none of them switches the state after death.
        StopAllCoroutines();
        base.OnEnterDeathState();
    }

    protected override void OnUnFreeze()
    {
        SwitchState(stateMoving);
    }

    #endregion
}
