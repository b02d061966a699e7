/*
 * A boss enemy that runs three states registered on top of BaseBoss's state machine: moving,
 * attacking and stunned. After it reaches its start position, it wanders a shuffled path for
 * attackInterval seconds and then enters the attack state. There, bossPhase picks an attack from
 * current and max health. Each attack moves the boss to a set position, runs a timed coroutine and
 * switches back to moving. Damage taken during the short-range attack adds up in totalDamageGain,
 * and reaching stunDamageRequire stuns the boss for stunDuration before it returns to the normal
 * active state. Projectiles are spawned by animation events that call ThrowingMoney and
 * ShootingBullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossTrump : BaseBoss
{
    [Header("State Stun")]
    public GameObject stunEffect;

    [Header("Skill throwing money")]
    public GameObject moneyThrowingPrefab;
    /// <summary>
    /// Spawn points for thrown money, picked by the animation event's index in ThrowingMoney, which
    /// clamps it into range.
    /// </summary>
    public Transform[] throwingOrigins;

    [Header("Skill shooting")]
    public GameObject shootingProjectilePrefab;
    /// <summary>
    /// Spawn points for shot projectiles, picked by ShootingBullet's index without clamping, so
    /// event indices must stay below the array length.
    /// </summary>
    public Transform[] shootingOrigins;



    [Header("BossTrump")]
    public float attackInterval = 2.5f;
    public float stunDuration = 5f;
    /// <summary>
    /// Damage that must add up within one attack state, after the short-range attack has opened the
    /// stun window, to trigger the stun.
    /// </summary>
    public float stunDamageRequire = 20000;

    [Header("Skill short range attack")]
    public float shortRangeAttackDamage = 0.5f;
    public float shortRangeAttackRate = 0.25f;
    public float shortRangeAttackDuration = 5f;
    public float shortRangeAttackScreenShakeAmplitude = 2f;
    /// <summary>
    /// Multiplier passed to SetMovingPercent while approaching closeRangeAttackPosition; leaving
    /// the attack state sets it back to 1.
    /// </summary>
    public float shortRangeAttackSpeedIncrease = 1.5f;


    public float moneyThrowHealth = 5000f;
    public float moneyThrowSpeed = 5f;
    public float moneyThrowDamage = 5f;
    public float multiThrowingInterval = 1.5f;
    /// <summary>
    /// Throwing level N uses index (N-1) modulo the array length; attackRate is the loop animation
    /// speed and attackDuration is how many seconds the loop lasts.
    /// </summary>
    public BossTrumpAttackLevel[] throwingLevels = new BossTrumpAttackLevel[]
   {
               new BossTrumpAttackLevel
               {
                   attackDuration = 5,
                   attackRate = 2
               },
                new BossTrumpAttackLevel
               {
                   attackDuration = 7,
                   attackRate = 1.5f
               },
                   new BossTrumpAttackLevel
               {
                   attackDuration = 8,
                   attackRate = 1.1f
               }
   };

    public float shootingProjectileHealth = 5000f;
    public float shootingProjectileSpeed = 5f;
    public float shootingProjectileDamage = 5f;
    /// <summary>
    /// Same level mapping as throwingLevels, but here the animation rate rises with the level.
    /// </summary>
    public BossTrumpAttackLevel[] shootingLevels = new BossTrumpAttackLevel[]
 {


                new BossTrumpAttackLevel
               {
                   attackDuration = 5,
                   attackRate = 1
               },
                new BossTrumpAttackLevel
               {
                   attackDuration = 7,
                   attackRate = 1.3f
               },
                   new BossTrumpAttackLevel
               {
                   attackDuration = 8,
                   attackRate = 1.6f
               }
   };

    [HideInInspector]
    public List<Vector3> normalMovePath;
    [HideInInspector]
    public Vector3 closeRangeAttackPosition;
    [HideInInspector]
    public Vector3 centerAttackPosition;

    [HideInInspector]
    public List<Vector3> shootingPath;
    [HideInInspector]
    public List<Vector3> throwingPath;


    /// <summary>
    /// The three states this boss adds; stateActiveNormal comes from the base class and is where
    /// the stun ends up.
    /// </summary>
    private BaseState stateMoving;
    private BaseState stateAttacking;
    private BaseState stateStun;

    private BossTrumpAnimator bossAnimator;


    /// <summary>
    /// True only from the start of the short-range attack until the attack state is left, so the
    /// throwing and shooting attacks can never stun.
    /// </summary>
    private bool IsCanStun;
    /// <summary>
    /// Damage counted since the attack state began; compared against stunDamageRequire.
    /// </summary>
    private float totalDamageGain = 0f;
    protected override void Awake()
    {
        base.Awake();
        bossAnimator = gameObject.GetComponent<BossTrumpAnimator>();
    }

    public override void InitStates()
    {
        // Only stateMoving has no exit handler; its coroutine ends by itself by switching to the
        // attack state. base.InitStates runs after all three states are registered.
        stateStun = new BaseState("stateStun");
        RegisterState(stateStun);
        stateStun.OnEnterState += OnEnterState_Stun;
        stateStun.OnExitState += OnExitState_Stun;

        stateAttacking = new BaseState("stateAttack");
        RegisterState(stateAttacking);
        stateAttacking.OnEnterState += OnEnterState_Attacking;
        stateAttacking.OnExitState += OnExitState_Attacking;

        stateMoving = new BaseState("stateMoving");
        RegisterState(stateMoving);
        stateMoving.OnEnterState += OnEnterState_Moving;

        base.InitStates();
    }

    /// <summary>
    /// The health bar is never shown and knockback is ignored for this boss.
    /// </summary>
    protected override void ShowHealthBar() { }

    public override void DoKnockBack(Vector3 direction, float force = 0)
    {

    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        // Base damage handling runs first, then the same amount counts toward the stun.
        base.TakeDamage(amount, damageInfomation);

        CheckStun(amount);
    }
    protected override void CacheData()
    {
        base.CacheData();

        // Attack methods are registered here, after the base data is cached, so bossPhase holds
        // them before the first attack state.
        InitBossPhase();

    }



    /// <summary>
    /// Maps each skill id to a lambda with its level. PrepareSkillInfos runs only after all seven
    /// attacks are added.
    /// </summary>
    [EditorButton]
    void InitBossPhase()
    {
        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Throwing_Level_1, () => DoAttackThrowing(1));
        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Throwing_Level_2, () => DoAttackThrowing(2));
        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Throwing_Level_3, () => DoAttackThrowing(3));


        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Shooting_Level_1, () => DoAttackShooting(1));
        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Shooting_Level_2, () => DoAttackShooting(2));
        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Shooting_Level_3, () => DoAttackShooting(3));

        bossPhase.AddAttackMethod((int)BossTrumpSkill.Attack_Short_Range, () => DoAttackCloseRange());

        bossPhase.PrepareSkillInfos();
    }

    protected override void SlowDown()
    {
        enemyMover.SlowDown(0.7f, 0.35f);
    }

    #region MOVING
    protected override void OnEnterStateActiveNormal()
    {
        base.OnEnterStateActiveNormal();
        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.Move);
    }
    protected override void OnMoveToStartPositionComplete()
    {
        // Reaching the start position begins the move-then-attack cycle.
        SwitchState(stateMoving);
    }
    private void OnEnterState_Moving()
    {
        StartCoroutine(IE_Moving());
    }



    IEnumerator IE_Moving()
    {
        // The wander loop keeps running through the wait; the attack methods stop the mover before
        // they take over.
        MakeBossMoveRandom(normalMovePath);

        yield return new WaitForSeconds(attackInterval);
        SwitchState(stateAttacking);

        yield return null;
    }

    void MakeBossMove(List<Vector3> waypoints, System.Action onCompleteMove = null, bool IsPlayAnimation = true)
    {
        // If the mover is paused, it just resumes its current path and returns, so the given
        // waypoints and callback are ignored in that case.
        if (IsPlayAnimation)
        {
            bossAnimator.PlayAnimation(BossTrumpAnimatorStates.Move);
        }
        if (bossMover.IsPause)
        {
            bossMover.ResumeMoving();
            return;
        }

        // Stops any current path before the waypoints are replaced.
        bossMover.StopMoving(false);
        bossMover.waypoints = waypoints;
        bossMover.Move(() =>
        {
            if (onCompleteMove != null)
            {
                onCompleteMove();
            }
        });
        bossMover.ReleaseUpdateEvents();
    }
    void MakeBossMoveRandom(List<Vector3> waypoints)
    {
        // Reshuffles and restarts on every completion, so the boss loops over the path until
        // another call stops the mover or starts a new move.
        waypoints.Shuffle();
        MakeBossMove(waypoints, () =>
        {
            MakeBossMoveRandom(waypoints);
        });
    }
    #endregion

    #region ATTACKING
    private void OnEnterState_Attacking()
    {
        // Clears the damage count so that damage from before this attack never counts toward a
        // stun.
        ResetAttackConfigs();
        ExecuteAttackMethod();
    }
    /// <summary>
    ///  Cast action based on boss percent health
    /// </summary>
    void ExecuteAttackMethod()
    {
        // If bossPhase returns no method for this health, no attack runs.
        var attackMethod = bossPhase.GetAttackMethod(health, maxHealth);
        attackMethod?.Invoke();
    }
    private void OnExitState_Attacking()
    {
        ResetAttackConfigs();
        // Undoes the speed boost that the short-range approach may have set.
        bossMover.SetMovingPercent(1);
    }
    private void ResetAttackConfigs()
    {
        totalDamageGain = 0;
        IsCanStun = false;
    }
    #endregion

    #region STUN
    private void OnEnterState_Stun()
    {
        SetActiveStunEffect(true);
        // Cancels whatever attack or moving coroutine is running, including its pending
        // SwitchState, so nothing pulls the boss out of the stun early; only the delay coroutine
        // is started afterwards.
        StopAllCoroutines();
        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.Stun);
        bossMover.StopMoving(false);
        StartCoroutine(IE_DelayToNormalState(stunDuration));
    }

    IEnumerator IE_DelayToNormalState(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetActiveStunEffect(false);
        // The stun ends in the base normal state, not in stateMoving.
        SwitchState(stateActiveNormal);
    }
    void SetActiveStunEffect(bool enable)
    {
        if (stunEffect == null)
            return;

        stunEffect.SetActive(enable);
    }
    private void OnExitState_Stun()
    {
        SetActiveStunEffect(false);
    }


    private void CheckStun(float damage)
    {
        // Counts only while the stun window is open and the boss is still attacking. For example,
        // with 20000 required, four hits of 5000 stun on the fourth.
        if (IsCanStun == false)
            return;

        if (currentState != stateAttacking)
            return;

        totalDamageGain += damage;

        if (totalDamageGain >= stunDamageRequire)
        {
            SwitchState(stateStun);
        }
    }
    #endregion
    protected override void OnUnFreeze()
    {
        // Unfreezing always restarts the moving state.
        SwitchState(stateMoving);
    }

    #region SKILLS



    /// <summary>
    /// Skill 3 - short range attack
    /// </summary>
    void DoAttackCloseRange()
    {
        // Stops the current path before heading to closeRangeAttackPosition.
        bossMover.StopMoving(false);
        MoveToClosePlayer();
    }
    void MoveToClosePlayer()
    {
        // Uses the mover directly instead of MakeBossMove, so no move animation plays and a paused
        // mover is not resumed. The speed multiplier is set after Move starts.
        bossMover.waypoints = GetPathToPosition(closeRangeAttackPosition);
        bossMover.Move(() =>
        {
            StartCoroutine(IE_HandleAttackShortRange());
        });
        bossMover.SetMovingPercent(shortRangeAttackSpeedIncrease);
    }
    IEnumerator IE_HandleAttackShortRange()
    {
        // Timeline: the stun window opens, the start animation plays for 2 s, the loop runs for
        // shortRangeAttackDuration, the start clip plays again for 1 s, then the boss goes back to
        // moving.
        IsCanStun = true;
        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_short_range_start);
        yield return new WaitForSeconds(2f);
        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_short_range_loop);
        yield return StartCoroutine(IE_AttackingShortRange());

        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_short_range_start);
        yield return new WaitForSeconds(1f);
        SwitchState(stateMoving);
    }
    IEnumerator IE_AttackingShortRange()
    {
        // The first hit lands at once, then one hit every shortRangeAttackRate seconds until the
        // end time passes.
        float endTime = Time.time + shortRangeAttackDuration;
        while (Time.time < endTime)
        {
            HurtPlayer();
            cameraShake.ShakeCamera(0.1f, shortRangeAttackScreenShakeAmplitude, new Vector3(1f, 1f));
            yield return new WaitForSeconds(shortRangeAttackRate);
        }
    }
    void HurtPlayer()
    {
        // Hurts the player through Finder's player controller; no distance check is made here.
        Finder.Instance.playerController.Hurt(shortRangeAttackDamage, shieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
    }
    /// <summary>
    ///  Skill 1 - Normal attack
    /// </summary>
    void DoAttackThrowing(int level = 1)
    {
        // Goes to centerAttackPosition with the move animation, then starts the throwing sequence
        // on arrival.
        bossMover.StopMoving(false);
        MakeBossMove(GetPathToPosition(centerAttackPosition), () =>
        {
            StartCoroutine(IE_DoAttackNormalThrowing(level));
        }, true);

    }


    IEnumerator IE_DoAttackNormalThrowing(int level)
    {
        // Timeline: start animation for 1.2 s, then the loop at the level's rate while the boss
        // wanders throwingPath, end animation after attackDuration, and a 0.5 s wait before
        // stopping the mover and returning to moving.
        BossTrumpAttackLevel throwingLevel = GetThrowingLevel(level);

        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_throw_start);

        yield return new WaitForSeconds(1.2f);

        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_throw_loop, throwingLevel.attackRate);

        MakeBossShootingMoveRandom(throwingPath);

        yield return new WaitForSeconds(throwingLevel.attackDuration);


        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_throw_end);

        yield return new WaitForSeconds(0.5f);
        bossMover.StopMoving(false);
        SwitchState(stateMoving);
    }

    BossTrumpAttackLevel GetThrowingLevel(int level)
    {
        // Level 1 gives index 0; level 4 wraps to 3 % 3 = 0.
        level -= 1;
        return throwingLevels[level % throwingLevels.Length];
    }
    /// <summary>
    /// DO NOT REMOVE - EVENT ANIMATION
    /// </summary>
    public void ThrowingMoney(int indexOrigin)
    {
        // Out-of-range event indices are pulled to the nearest origin, so 5 with three origins
        // gives index 2.
        indexOrigin = Mathf.Clamp(indexOrigin, 0, throwingOrigins.Length - 1);
        
        CreateProjectile(moneyThrowingPrefab, throwingOrigins[indexOrigin], moneyThrowSpeed, moneyThrowDamage, moneyThrowHealth);
    }



    void CreateProjectile(GameObject prefab, Transform transformPos, float speed, float damage, float health)
    {
        // The spawned prefab must have a DamageableEntity. Speed, damage, shield penetration and
        // maxHealth are all set before StartMoving, so the projectile moves with these values.
        GameObject go = SpawnerManager.Instance.Instantiate(prefab);
        go.transform.position = transformPos.position;


        go.GetComponent<DamageableEntity>().speed = speed;
        go.GetComponent<DamageableEntity>().damage = damage;
        go.GetComponent<DamageableEntity>().shieldPenetration = shieldPenetration;
        go.GetComponent<DamageableEntity>().maxHealth = health;

        go.GetComponent<DamageableEntity>().StartMoving();
    }

    /// <summary>
    ///  SKILL 2 - SHOOTING BULLET
    /// </summary>
    void DoAttackShooting(int level)
    {
        // Mirrors DoAttackThrowing but starts the shooting sequence on arrival.
        bossMover.StopMoving(false);
        MakeBossMove(GetPathToPosition(centerAttackPosition), () =>
        {
            StartCoroutine(IE_DoAttackShooting(level));
        }, true);
    }

    IEnumerator IE_DoAttackShooting(int level)
    {
        // Timeline: start animation for 0.7 s, the loop at the level's rate while wandering
        // shootingPath, then after attackDuration the end animation. Here the mover stops before
        // the 0.5 s wait, not after it.
        BossTrumpAttackLevel shootingLevel = GetShootingLevel(level);

        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_shooting_start);

        yield return new WaitForSeconds(0.7f);

        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_shooting_loop, shootingLevel.attackRate);

        MakeBossShootingMoveRandom(shootingPath);

        yield return new WaitForSeconds(shootingLevel.attackDuration);



        bossAnimator.PlayAnimation(BossTrumpAnimatorStates.attack_shooting_end);

        bossMover.StopMoving(false);

        yield return new WaitForSeconds(0.5f);

        SwitchState(stateMoving);
    }

    BossTrumpAttackLevel GetShootingLevel(int level)
    {
        // Same wrap as GetThrowingLevel: level 2 gives index 1.
        level -= 1;
        return shootingLevels[level % shootingLevels.Length];
    }



    void MakeBossShootingMoveRandom(List<Vector3> waypoints)
    {
        // Like MakeBossMoveRandom, but passes false so the move animation never replaces the
        // attack loop animation.
        waypoints.Shuffle();
        MakeBossMove(waypoints, () =>
        {
            MakeBossShootingMoveRandom(waypoints);
        }, false);
    }
    /// <summary>
    /// DO NOT REMOVE - EVENT ANIMATION
    /// </summary>
    public void ShootingBullet(int indexOrigin)
    {
        // Called from the shooting animation; indexOrigin is used as given.
        CreateProjectile(shootingProjectilePrefab, shootingOrigins[indexOrigin],
            shootingProjectileSpeed, shootingProjectileDamage, shootingProjectileHealth);
    }

    protected override void SpawnFreezeIce()
    {
        base.SpawnFreezeIce();

        // Copies the sorting layer of the boss's first child SpriteRenderer so the ice draws on
        // the same layer as the boss.
        freezeIce.GetComponentInChildren<SpriteRenderer>().sortingLayerID = gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerID;
    }


    #endregion
}
