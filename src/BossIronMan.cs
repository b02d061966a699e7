/*
 * Drives a boss through three registered states: moving, attacking and stunned. The moving state
 * wanders a shuffled waypoint loop and, after attackInterval seconds, switches to attacking, which
 * asks bossPhase for an attack based on current and max health. Attacks are a close-range laser
 * that damages the player at intervals, aimed missiles, and a missile rain; combo attacks chain
 * one into the next through onAttackDone callbacks, and each ends by switching back to moving.
 * During the laser and the missile rain, damage passed to TakeDamage builds up in CheckStun, and
 * reaching stunDamageRequire enters the stun state, which stops all coroutines, waits stunDuration
 * and returns to stateActiveNormal.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class BossIronMan : BaseBoss
{
    [Header("BossIronMan")]
    public float attackInterval = 2.5f;

    /// <summary>
    /// Passed to bossMover.SetMovingPercent in MoveToPosition, so trips to attack positions run at
    /// this multiple; OnExitState_Attacking puts it back to 1.
    /// </summary>
    public float attackSpeedUp       = 3f;
    
    [Header("Laser Attack")]
    public float laserAttackDamage              = 1f;
    public float laserAttackScreenShakeAmplitude = 3.5f;
    /// <summary>
    /// Seconds between laser damage ticks while the laser animation plays; 0.5 gives two hits per
    /// second.
    /// </summary>
    public float laserAttackRate                = 0.5f;
    
    [Header("Missle Attack")]
    public float missileDamage                  = 5f;
    public float missileSpeed                   = 5f;
    public float missileHealth                  = 3000f;
    public float missileScreenShakeAmplitude    = 2f;

    /// <summary>
    /// Indexed by level modulo its length: level 0 fires 2 missiles, level 1 fires 3, level 2 fires
    /// 5, and a level of 3 would wrap back to 2.
    /// </summary>
    public int[]    missileCountLevels = new[] {2, 3, 5};
    public float stunDuration       = 5f;
    /// <summary>
    /// Damage that must build up within one stunnable attack before the boss is stunned.
    /// </summary>
    public float stunDamageRequire               = 20000f;

    /// <summary>
    /// Missiles spawned per rain, alternating between the left and right origins.
    /// </summary>
    public int    missileRainAmounts          = 15;
    public float missileRainIntervalSpawn     = 0.25f;
    public float missileRainDamagePerMissile  = 10f;
    public float missileRainHealthPerMissile  = 5000f;
    public float missileRainSpeedPerMissile   = 5f;
    
    [SpineAnimation]
    public                  string     animationMoveVertical;
    [SpineAnimation]
    public                  string     animationMoveHorizontal;
    [SpineAnimation]
    public                  string     animationLaserAttack;
    [SpineAnimation]
    public                  string     animationMissileAttack;
    [SpineAnimation]
    public                  string     animationStun;
    [SpineAnimation]
    public                  string     animationMissileRainStart;
    [SpineAnimation]
    public                  string     animationMissileRainLoop;
    public                  GameObject laserEffectPrefab;
    public                  Transform  missileOriginLeft;
    public                  Transform  missileOriginRight;
    public                  GameObject missilePrefab;
    [Header("State Stun")]
    public GameObject stunEffect;

    [Header("Missile Rain Attack")]
    public GameObject missileRainPrefab;
    public Transform[] missileRainSpawnOrigins;

    [HideInInspector]
    public List<Vector3> normalMovePath;
    [HideInInspector]
    public Vector3 closeRangeAttackPosition;
    [HideInInspector]
    public List<Vector3> missileRainStartAttackingPositions;
    [HideInInspector]
    public List<Vector3> missileRainPreparePositions;
    [HideInInspector]
    public Vector3 centerAttackPosition;
    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer      spineMeshRenderer;
    
    /// <summary>
    /// Time scale saved when the animation is paused, so the next toggle can restore it.
    /// </summary>
    private float lastTimeScale;

    private BaseState    stateMoving;
    private BaseState    stateAttacking;
    private BaseState stateStun;
    /// <summary>
    /// Position on the previous mover update, used by UpdateMovingAnimation to work out the
    /// direction of travel.
    /// </summary>
    private Vector2      lastPosition;
    /// <summary>
    /// Besides the move animation, this decides which side missiles fire from and whether the
    /// missile animation is flipped.
    /// </summary>
    private MovingDirection movingDirection;

    /// <summary>
    /// Set only while a laser attack or a missile rain is under way; ResetAttackConfigs clears it
    /// on entering and leaving the attacking state.
    /// </summary>
    private bool  IsCanStun;
    private float totalDamageGain;

    /// <summary>
    /// Last start point handed to a rain missile, so the next missile can pick a different one.
    /// </summary>
    private Vector3 missileRainLastStartAttackPosition;
    
    /// <summary>
    /// Made once, on the first laser attack, and reused afterwards; only its active flag is
    /// toggled.
    /// </summary>
    private GameObject laserEffect;
    /// <summary>
    /// Cleared by the laser animation's completion callback, which ends the damage loop.
    /// </summary>
    private bool IsLaserAttacking;
    
    protected override void Awake()
    {
        base.Awake();
        skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
        spineMeshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    #region State Machine
    public override void InitStates()
    {
        // state stun
        stateStun = new BaseState("stateStun");
        RegisterState(stateStun);
        stateStun.OnEnterState = OnEnterState_Stun;
        
        // state attack
        stateAttacking = new BaseState("stateAttack");
        RegisterState(stateAttacking);
        stateAttacking.OnEnterState = OnEnterState_Attacking;
        stateAttacking.OnExitState = OnExitState_Attacking;
        
        // state moving
        stateMoving = new BaseState("stateMoving");
        RegisterState(stateMoving);
        stateMoving.OnEnterState = OnEnterState_Moving;

        base.InitStates();
    }
    
    #endregion

    protected override void ShowHealthBar()
    {
        // Never show health bar
    }

    public override void DoKnockBack(Vector3 direction, float force = 0f)
    {
        // Never DoKnockBack
    }

    /// <summary>
    /// Damage is applied first, then counted toward a stun.
    /// </summary>
    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        base.TakeDamage(amount, damageInfomation);
        CheckStun(amount);
    }

    protected override void CacheData()
    {
        base.CacheData();
        InitBossPhase();
    }

    [EditorButton]
    private void InitBossPhase()
    {
        // Each skill id maps to a closure. The Level_2 and Level_3 variants pass levels 1 and 2,
        // which index missileCountLevels (3 and 5 missiles with the defaults). PrepareSkillInfos
        // runs only after every method is registered.
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Laser, () => DoAttackWithLaser());
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile, () => DoAttackWithMissile());
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile_Rain, DoAttackWithMissileRain);
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile_then_Laser, DoAttackWithMissileThenLaser);
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile_then_Missile_Rain, DoAttackWithMissileThenMissileRain);
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Laser_then_Missile_Rain, DoAttackLaserThenMissileRain);
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile_Level_2, () => DoAttackWithMissile(null, 1));
        bossPhase.AddAttackMethod((int)BossIronManSkill.Attack_Missile_Level_3, () => DoAttackWithMissile(null, 2));
        
        bossPhase.PrepareSkillInfos();
    }

    #region SlowDown
    protected override void SlowDown()
    {
        enemyMover.SlowDown(0.7f, 0.35f);
    }
    #endregion

    #region SpriteRenderer

    protected override int GetSortingOrder()
    {
        // Falls back to 100 when there is no mesh renderer; otherwise the boss draws 5 above its
        // own renderer.
        if (spineMeshRenderer == null) return 100;
        return spineMeshRenderer.sortingOrder + 5;
    }

    protected override void SetColorRenderer(Color color)
    {
        skeletonAnimation.skeleton.SetColor(color);
    }
    #endregion

    protected override void TogglePauseAnimation()
    {
        // A running animation saves its scale and freezes at 0. A frozen one gets the saved scale
        // back.
        if (skeletonAnimation.timeScale > 0)
        {
            lastTimeScale = skeletonAnimation.timeScale;
            skeletonAnimation.timeScale = 0;
        }
        else
        { 
            skeletonAnimation.timeScale = lastTimeScale;
        }
    }

    #region State Moving

    protected override void OnEnterStateActiveNormal()
    {
        base.OnEnterStateActiveNormal();
        PlaySpineAnimation(animationMoveVertical, true);
    }
    
    /// <summary>
    /// Reaching the start position starts the wander-and-attack cycle.
    /// </summary>
    protected override void OnMoveToStartPositionComplete()
    {
        SwitchState(stateMoving);
    }

    private void OnEnterState_Moving()
    {
        StartCoroutine(IE_Moving());
    }

    /// <summary>
    /// The movement runs on its own completion callbacks. This coroutine only times attackInterval
    /// and then switches state, and the boss keeps moving until an attack stops the mover.
    /// </summary>
    private IEnumerator IE_Moving()
    {
        MakeBossMoveRandom(normalMovePath);
        yield return new WaitForSeconds(attackInterval);
        SwitchState(stateAttacking);
        yield return null;
    }

    private void MakeBossMove(List<Vector3> waypoints, System.Action onCompleteMove = null)
    {
        PlaySpineAnimation(animationMoveVertical, true);
        movingDirection = MovingDirection.Vertical;
        lastPosition = gameObject.transform.position;
        
        // A paused mover is resumed on its current path, and the call returns without taking the
        // new waypoints or callback.
        if (bossMover.IsPause)
        {
            bossMover.ResumeMoving();
            return;
        }
        
        bossMover.StopMoving();
        bossMover.waypoints = waypoints;
        bossMover.Move(() =>
        {
            onCompleteMove?.Invoke();
        });
        // Earlier OnUpdate handlers are cleared before subscribing, so UpdateMovingAnimation is
        // attached once no matter how often paths restart.
        bossMover.ReleaseUpdateEvents();
        bossMover.OnUpdate += UpdateMovingAnimation;
    }

    /// <summary>
    /// The list is shuffled in place, and the same method is called again on completion, so the
    /// boss wanders until something calls StopMoving.
    /// </summary>
    private void MakeBossMoveRandom(List<Vector3> waypoints)
    {
        waypoints.Shuffle();
        MakeBossMove(waypoints, () => MakeBossMoveRandom(waypoints));
    }

    private void UpdateMovingAnimation()
    {
        // Direction between two updates: x >= 0.8 counts as right, x < -0.8 as left, anything else
        // as vertical. A diagonal step of (1,1) normalizes to x ≈ 0.707 and counts as vertical.
        // The early returns keep the looping animation from restarting on every update.
        Vector2 direction = ((Vector2) gameObject.transform.position - lastPosition).normalized;
        lastPosition = gameObject.transform.position;
        if (direction.x >= 0.8f)
        {
            if (movingDirection == MovingDirection.Right) return;
            PlaySpineAnimation(animationMoveHorizontal, loop: true);
            movingDirection = MovingDirection.Right;
        }
        else if (direction.x < -0.8f)
        {
            if (movingDirection == MovingDirection.Left) return;
            PlaySpineAnimation(animationMoveHorizontal, loop: true, flipX: true);
            movingDirection = MovingDirection.Left;
        }
        else
        {
            if (movingDirection == MovingDirection.Vertical) return;
            PlaySpineAnimation(animationMoveVertical, true);
            movingDirection = MovingDirection.Vertical;
        }
    }

    #endregion

    #region StateAttacking
    private void OnEnterState_Attacking()
    {
        ResetAttackConfigs();
        ExecuteAttackMethod();
    }

    private void ExecuteAttackMethod()
    {
        // bossPhase chooses from current and max health. If it returns null, no attack starts
        // here.
        var attackMethod = bossPhase.GetAttackMethod(health, maxHealth);
        attackMethod?.Invoke();
    }

    /// <summary>
    /// Leaving the attack zeroes the stun counter, hides the laser and puts movement speed back to
    /// normal.
    /// </summary>
    private void OnExitState_Attacking()
    {
        ResetAttackConfigs();
        SetActiveLaserEffect(false);
        
        bossMover.SetMovingPercent(1f);
    }

    private void ResetAttackConfigs()
    {
        totalDamageGain  = 0;
        IsCanStun        = false;
        IsLaserAttacking = false;
    }
    
    private void DoAttackWithLaser(System.Action onAttackDone = null)
    {
        // The effect exists, hidden, before the boss travels to closeRangeAttackPosition at
        // attackSpeedUp speed.
        CreateLaserEffect();
        bossMover.StopMoving();
        MoveToPosition(closeRangeAttackPosition, () =>
        {
            StartCoroutine(IE_DoAttackWithLaser(onAttackDone));
        });
    }

    private IEnumerator IE_DoAttackWithLaser(System.Action onAttackDone = null)
    {
        IsCanStun        = true;
        IsLaserAttacking = true;
        // Damage starts after a 1 s wind-up and repeats every laserAttackRate until the animation
        // completes. If the animation ran 3 s, hits land at about 1, 1.5, 2, 2.5 and 3 s.
        PlaySpineAnimation(animationLaserAttack, onComplete: () => { IsLaserAttacking = false; });
        yield return new WaitForSeconds(1f);
        SetActiveLaserEffect(true);
        while (IsLaserAttacking)
        {
            HurtPlayer(laserAttackDamage, laserAttackScreenShakeAmplitude);
            yield return new WaitForSeconds(laserAttackRate);
        }
        SetActiveLaserEffect(false);
        // If the state changed during the laser, the boss neither returns to moving nor chains the
        // next attack.
        if (currentState != stateAttacking) yield break;
        // A null callback marks a standalone attack that goes back to moving. Combos pass the next
        // attack here instead.
        if (onAttackDone == null)
            SwitchState(stateMoving);
        else
        {
            onAttackDone.Invoke();
        }
        yield return null;
    }

    private void CreateLaserEffect()
    {
        // laser Effect
        if (laserEffect != null) return;
        laserEffect                   = SpawnerManager.Instance.Instantiate(laserEffectPrefab);
        // The position is set only when the effect is first made, at the player's position at that
        // moment.
        laserEffect.transform.position = Finder.Instance.playerController.transform.position;
        laserEffect.SetActive(false);
    }

    private void SetActiveLaserEffect(bool enable)
    {
        if (laserEffect == null) return;
        laserEffect.SetActive(enable);
    }
    
    private void DoAttackWithMissile(System.Action onAttackDone = null, int level = 0)
    {
        StartCoroutine(IE_ShoottingMissile(onAttackDone, level));
    }

    private IEnumerator IE_ShoottingMissile(System.Action onAttackDone = null, int level = 0)
    {
        bossMover.StopMoving();
        // The animation plays at double speed while firing and goes back to 1 after the callback
        // or state switch.
        skeletonAnimation.SetAnimationTimeScale(2f);
        PlaySpineAnimation(animationMissileAttack, flipX: IsMovingLeft());
        yield return new WaitForSeconds(1.2f);
        // Missiles are 0.2 s apart. Even indices take an angle from 45 to 140 degrees, odd ones
        // from -45 to -140.
        for (int i = 0; i < missileCountLevels[level % missileCountLevels.Length]; i++)
        {
            SpawnNormalMissile(i % 2 == 0);
            yield return new WaitForSeconds(0.2f);
        }
        
        yield return new WaitForSeconds(1f);
        
        if (onAttackDone == null)
            SwitchState(stateMoving);
        else
        {
            onAttackDone.Invoke();
        }
        skeletonAnimation.SetAnimationTimeScale(1f);
    }
    
    private void SpawnNormalMissile(bool IsReverseRotate)
    {
        GameObject missile = SpawnerManager.Instance.Instantiate(missilePrefab);
        float      angle   = Random.Range(-45f, -140f);
        if (IsReverseRotate) angle = Random.Range(45f, 140f);
        missile.transform.rotation = Quaternion.Euler(0, 0, angle);
        // Fired from the right origin unless the boss is moving left.
        Vector2 missileOriginPosition = missileOriginRight.position;
        if (IsMovingLeft()) missileOriginPosition = missileOriginLeft.position;
        missile.transform.position = missileOriginPosition;
        ProjectileMissileFlyToTarget missileComponent = missile.GetComponent<ProjectileMissileFlyToTarget>();
        // Aimed at where the player's blood point is at spawn time.
        missileComponent.targetPosition = Finder.Instance.playerController.positionCreateBlood.position;
        missileComponent.speed = missileSpeed;
        missileComponent.damage    = missileDamage;
        missileComponent.maxHealth = missileHealth;
        // On arrival the missile is hidden and the player is damaged directly.
        missileComponent.OnFinishMoveToTarget = (parameter) =>
        {
            parameter.Hide();
            HurtPlayer(missileDamage, missileScreenShakeAmplitude);
        };
        missileComponent.StartMoving();
    }

    /// <summary>
    /// Passing onAttackDone makes the missile coroutine run the laser instead of switching to
    /// moving.
    /// </summary>
    private void DoAttackWithMissileThenLaser()
    {
        DoAttackWithMissile(onAttackDone: () =>
        {
            DoAttackWithLaser();
        });
    }

    private void DoAttackWithMissileThenMissileRain()
    {
        DoAttackWithMissile(onAttackDone: () =>
        {
            DoAttackWithMissileRain();
        });
    }
    
    private void DoAttackLaserThenMissileRain()
    {
        DoAttackWithLaser(onAttackDone: () =>
        {
            DoAttackWithMissileRain();
        });
    }
    
    private void DoAttackWithMissileRain()
    {
        bossMover.StopMoving();
        // The boss travels to the center position first, and the rain starts only when it arrives.
        MoveToPosition(centerAttackPosition, StartAttackMissileRain);
    }

    private void StartAttackMissileRain()
    {
        // Missiles start spawning only after the start animation completes.
        PlaySpineAnimation(animationMissileRainStart, onComplete: () =>
        {
            StartCoroutine(IE_AttackingMissileRain());
        });
    }
    
    private IEnumerator IE_AttackingMissileRain()
    {
        // Bails out if the state changed while the start animation played.
        if (currentState != stateAttacking) yield break;
        // With the defaults, 15 missiles 0.25 s apart give the player about 3.75 s to deal enough
        // damage for a stun before the boss returns to moving.
        IsCanStun = true;
        PlaySpineAnimation(animationMissileRainLoop, true);
        bool IsSpawnLeft = true;
        for (int i = 0; i < missileRainAmounts; i++)
        {
            SpawnMissileRain(IsSpawnLeft);
            IsSpawnLeft = !IsSpawnLeft;
            yield return new WaitForSeconds(missileRainIntervalSpawn);
        }
        SwitchState(stateMoving);
    }
    
    private void SpawnMissileRain(bool IsLeft)
    {
        if (missileRainPrefab == null)
        {
            Debug.LogError("missileRainPrefab is null");
            return;
        }
        if (missileRainSpawnOrigins.Length <= 0)
        {
            Debug.LogError("missileRainSpawnOrigins is null");
            return;
        }
        
        // Left uses index 0 and right uses index 1, taken modulo each list's size, so a single
        // origin or prepare point serves both sides.
        int index = IsLeft ? 0 : 1;
        Vector2 originPosition = missileRainSpawnOrigins[index % missileRainSpawnOrigins.Length].position;
        Vector2 preparePosition =  missileRainPreparePositions[index % missileRainPreparePositions.Count];

        GameObject missile = SpawnerManager.Instance.Instantiate(missileRainPrefab);
        missile.transform.position = originPosition;
        ProjectileStraightToTarget missileComponent = missile.GetComponent<ProjectileStraightToTarget>();
        missileComponent.targetPosition = preparePosition;
        missileComponent.speed          = missileRainSpeedPerMissile;
        missileComponent.damage         = missileRainDamagePerMissile;
        missileComponent.maxHealth      = missileRainHealthPerMissile;
        // Missiles can't be damaged while flying to their prepare point; they become damageable
        // once re-aimed at the player.
        missileComponent.IsCanTakeDamage = false;
        missileComponent.OnFinishMoveToTarget = OnMissileRainHasMovedToPreparePosition;
        missileComponent.StartMoving();
    }

    /// <summary>
    /// When a missile reaches its prepare point, it jumps to a random start point and is re-aimed
    /// at the player's current blood position, turning to face its target.
    /// </summary>
    private void OnMissileRainHasMovedToPreparePosition(ProjectileStraightToTarget missileProjectile)
    {
        if (missileRainStartAttackingPositions.Count <= 0)
        {
            Debug.LogError("missileRainStartAttackingPositions is null");
            return;
        }
        Vector2 fromPosition = GetMissileRainStartAttackPosition();
        Vector2 toPosition   = Finder.Instance.playerController.positionCreateBlood.position;
        missileProjectile.transform.position = fromPosition;
        missileProjectile.targetPosition = toPosition;
        missileProjectile.OnFinishMoveToTarget = OnMissileTouchPlayer;
        missileProjectile.IsLookAtTarget = true;
        missileProjectile.IsCanTakeDamage = true;
        missileProjectile.StartMoving();
    }

    /// <summary>
    /// Draws up to 30 times to avoid repeating the last start point. With a single entry it returns
    /// that entry anyway.
    /// </summary>
    private Vector3 GetMissileRainStartAttackPosition()
    {
        int randomIndex = Random.Range(0, missileRainStartAttackingPositions.Count);
        Vector3 position = missileRainStartAttackingPositions[randomIndex % missileRainStartAttackingPositions.Count];
        for (int i = 0; i < 30; i++)
        {
            if (position != missileRainLastStartAttackPosition) break;
            randomIndex = Random.Range(0, missileRainStartAttackingPositions.Count);
            position = missileRainStartAttackingPositions[randomIndex % missileRainStartAttackingPositions.Count];    
        }
        missileRainLastStartAttackPosition = position;
        return position;
    }
    
    private void OnMissileTouchPlayer(ProjectileStraightToTarget missileProjectile)
    {
        // No shake amplitude is passed, so these hits shake with amplitude 0.
        HurtPlayer(missileRainDamagePerMissile);
        missileProjectile.Hide();
    }
    #endregion

    #region StateStuning
    private void OnEnterState_Stun()
    {
        SetActiveStunEffect(true);
        // Halts whichever attack coroutine is running, including the laser tick loop and rain
        // spawning, before the stun timer starts.
        StopAllCoroutines();
        PlaySpineAnimation(animationStun, loop: true);
        bossMover.StopMoving();
        StartCoroutine(IE_DelayToNormalState(stunDuration));
    }

    private IEnumerator IE_DelayToNormalState(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetActiveStunEffect(false);
        // The stun ends in stateActiveNormal, whose enter handler plays the vertical move
        // animation.
        SwitchState(stateActiveNormal);
    }

    private void SetActiveStunEffect(bool enable)
    {
        if (stunEffect == null) return;
        stunEffect.SetActive(enable);
    }
    #endregion
    
    private void CheckStun(float damage)
    {
        // Damage counts only while a stunnable attack is in progress. With stunDamageRequire
        // 20000, four 5000 hits cause a stun.
        if (!IsCanStun)  return;
        if (currentState != stateAttacking) return;
        totalDamageGain += damage;
        if (totalDamageGain >= stunDamageRequire)
        {
            SwitchState(stateStun);
        }
    }

    #region HelperFunction

    private void PlaySpineAnimation(string animationName, bool loop = false, System.Action onComplete = null, bool flipX = false)
    {
        // Flip is set on every call, so leaving flipX out plays the animation unflipped.
        skeletonAnimation.Skeleton.flipX = flipX;
        // The completion callback is attached to this track entry only, so a later SetAnimation
        // call doesn't carry over older callbacks.
        skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop).Complete += parameter => onComplete?.Invoke();
    }

    private void MoveToPosition(Vector2 position, System.Action onCompleteMove)
    {
        MakeBossMove(GetPathToPosition(position), onCompleteMove);
        // The speed multiplier is applied after MakeBossMove has started the path.
        bossMover.SetMovingPercent(attackSpeedUp);
    }
    
    private bool IsMovingLeft()
    {
        if (movingDirection == MovingDirection.Left) return true;
        return false;
    }
    
    private void HurtPlayer(float damage, float screenShakeAmplitude = 0f)
    {
        Finder.Instance.playerController.Hurt(damage, shieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
        // A 0.1 s shake on the x and y axes at the given amplitude.
        cameraShake.ShakeCamera(0.1f, screenShakeAmplitude, new Vector3(1f, 1f, 0f));
    }
    
    #endregion

    protected override void OnUnFreeze()
    {
        // After unfreezing, the boss goes back to the moving loop.
        SwitchState(stateMoving);
    }
}
