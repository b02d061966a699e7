/*
 * A Spine-animated ally boss that cycles between a moving and an attacking state and picks one of
 * two missile attacks on each attack turn. While moving it wanders a shuffled waypoint list, and
 * on every mover update it compares positions to switch between the vertical clip and a horizontal
 * clip flipped by direction. The regular attack stops the mover, plays its clip at double speed
 * and fires a few missiles that home on the player and hurt them on arrival. The rain attack first
 * flies to centerAttackPosition and plays a start clip. It then launches missiles that fly to
 * prepare points unable to take damage, are moved to a random start point and re-aimed at the
 * player, and hurt the player when they arrive. Damage is ignored until the delayed activation
 * completes.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAllyIronMan : BaseBoss
{
    [Header("Boss Ally Iron Man")]
    public float attackInterval = 3f;

    [SpineAnimation] public string animationMoveVertical;
    [SpineAnimation] public string animationMoveHorizontal;

    [SpineAnimation] public string animationMissileAttack;
    public Transform missileOriginLeft;
    public Transform missileOriginRight;
    public GameObject missilePrefab;
    [Header("Missle Attack")]
    public float missileDamage = 5;
    public float missileSpeed = 5;
    public float missileHealth = 3000;
    public float missileScreenShakeAmplitude = 2;
    public Vector2 missleCountRange = new Vector2(2, 4);

    [Header("Missile Rain Attack")]
    [SpineAnimation] public string animationMissileRainStart;
    [SpineAnimation] public string animationMissileRainLoop;
    public GameObject missileRainPrefab;
    public Transform[] missileRainSpawnOrigins;
    public int missileRainAmounts = 15;
    public float missileRainChance = 30;
    public float missileRainIntervalSpawn = 0.25f;
    public float missileRainDamagePerMissile = 10f;
    public float missileRainHealthPerMissile = 5000;
    public float missileRainSpeedPerMissile = 5;

    [HideInInspector]
    public List<Vector3> normalMovePath;
    [HideInInspector]
    public Vector3 centerAttackPosition;
    [HideInInspector]
    public List<Vector3> missileRainStartAttackingPositions;
    [HideInInspector]
    public List<Vector3> missileRainPreparePositions;

    public System.Action OnDead;

    private BaseState stateAttack;
    private BaseState stateMoving;
    private SkeletonAnimation bossSpineAnimator;
    private MeshRenderer bossSpineMeshRenderer;
    /// <summary>
    /// Holds the speed saved by TogglePauseAnimation so that un-pausing restores it.
    /// </summary>
    private float lastSpineAnimatorTimeScale;
    /// <summary>
    /// Position at the previous mover update; UpdateMovingAnimation derives the direction from the
    /// change since then.
    /// </summary>
    private Vector2 lastPosition;
    /// <summary>
    /// Tracks which movement clip is playing so that it is not restarted every update; it also
    /// selects the missile origin and the flip.
    /// </summary>
    private MovingDirection movingDirection;
    /// <summary>
    /// Remembered so that consecutive rain missiles rarely reuse the same start point.
    /// </summary>
    private Vector3 missileRainLastStartAttackPosition;

    protected override void Awake()
    {
        base.Awake();
        bossSpineAnimator = gameObject.GetComponent<SkeletonAnimation>();
        bossSpineMeshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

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

    /// <summary>
    /// Draws 5 orders above the Spine renderer, or at 100 when no MeshRenderer was found.
    /// </summary>
    protected override int GetSortingOrder()
    {
        if (bossSpineMeshRenderer == null)
        {
            return 100;
        }

        return bossSpineMeshRenderer.sortingOrder + 5;
    }

    protected override void SetColorRenderer(Color color)
    {
        bossSpineAnimator.skeleton.SetColor(color);
    }

    /// <summary>
    /// Pausing stores the current speed and sets it to 0; the next call restores it, so a scale of
    /// 1.5 goes to 0 and back to 1.5.
    /// </summary>
    protected override void TogglePauseAnimation()
    {
        if (bossSpineAnimator.timeScale > 0)
        {
            lastSpineAnimatorTimeScale = bossSpineAnimator.timeScale;
            bossSpineAnimator.timeScale = 0;
        }
        else
        {
            bossSpineAnimator.timeScale = lastSpineAnimatorTimeScale;
        }
    }

    /// <summary>
    /// Hits are dropped until ChangeToStateActive sets IsActived.
    /// </summary>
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

    IEnumerator IE_Moving()
    {
        MakeBossMoveRandom(normalMovePath);

        yield return new WaitForSeconds(attackInterval);

        SwitchState(stateAttack);

        yield return null;
    }
    #endregion

    /// <summary>
    /// Resets to the vertical clip and records lastPosition so that the first update measures from
    /// here; a paused mover is simply resumed, and that branch returns before UpdateMovingAnimation
    /// is subscribed.
    /// </summary>
    private void MakeBossMove(List<Vector3> waypoints, System.Action onCompleteMove = null, bool IsPlayAnimation = true)
    {
        if (IsPlayAnimation)
        {
            bossSpineAnimator.PlayAnimation(animationMoveVertical, true, null);
            movingDirection = MovingDirection.Vertical;
        }

        lastPosition = gameObject.transform.position;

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
        // UpdateMovingAnimation then runs on each mover update for this path.
        bossMover.OnUpdate += UpdateMovingAnimation;
    }

    private void MakeBossMoveRandom(List<Vector3> waypoints)
    {
        waypoints.Shuffle();
        MakeBossMove(waypoints, () =>
        {
            MakeBossMoveRandom(waypoints);
        });
    }

    /// <summary>
    /// The normalized step picks the clip: x of at least 0.8 is right, below -0.8 is left
    /// (flipped), and anything else is vertical. A step of (3,1) gives x ≈ 0.95, so right; (1,1)
    /// gives x ≈ 0.71, so vertical; a zero step normalizes to zero, so vertical.
    /// </summary>
    private void UpdateMovingAnimation()
    {
        var movingDir = ((Vector2)gameObject.transform.position - lastPosition).normalized;
        lastPosition = gameObject.transform.position;
        
        // Each branch returns early when its clip is already active, so the animation is not
        // restarted.
        if (movingDir.x >= 0.8f) // Going Right
        {
            if (movingDirection == MovingDirection.Right) return;
            PlaySpineAnimation(animationMoveHorizontal, true, null, false);
            movingDirection = MovingDirection.Right;
            return;
        }

        if (movingDir.x < -0.8f) // Going Left
        {
            if (movingDirection == MovingDirection.Left) return;
            PlaySpineAnimation(animationMoveHorizontal, true, null, true);
            movingDirection = MovingDirection.Left;
            return;
        }

        // Going up or down
        if (movingDirection == MovingDirection.Vertical) return;
        bossSpineAnimator.PlayAnimation(animationMoveVertical, true, null);
        movingDirection = MovingDirection.Vertical;
    }


    #region State Attacking

    void OnEnterState_Attacking()
    {
        ExecuteAttackMethod();
    }

    void ExecuteAttackMethod()
    {
        // Range(0, 100) yields 0 to 99, and "<=" accepts 0 to 30, which is 31 of 100 values, so a
        // rain chance of 30 gives about 31 percent.
        int randomRange = Random.Range(0, 100);
        if (randomRange <= missileRainChance)
        {
            DoAttackWithMissileRain();
        }
        else
        {
            DoAttackWithMissile();
        }
    }

    void OnExitState_Attacking()
    {
        bossMover.SetMovingPercent(1);
    }

    #endregion

    protected override void OnEnterDeathState()
    {
        if (OnDead != null) OnDead();
        base.OnEnterDeathState();
    }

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

    protected override void OnUnFreeze()
    {
        SwitchState(stateMoving);
    }

    #region Missle Attack

    /// <summary>
    /// Hurts the player with this boss's shieldPenetration, spawns blood and shakes the camera for
    /// 0.1 seconds at the given amplitude; rain missiles pass 0.
    /// </summary>
    void HurtPlayer(float damage, float screenShakeAmplitude = 0f)
    {
        Finder.Instance.playerController.Hurt(damage, shieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
        cameraShake.ShakeCamera(0.1f, screenShakeAmplitude, new Vector3(1, 1, 0));
    }

    /// <summary>
    /// The flip is set before the clip starts on track 0; onComplete is attached to that entry's
    /// Complete event, which for a looping clip fires at the end of every loop.
    /// </summary>
    void PlaySpineAnimation(string animationName, bool loop = false, System.Action onComplete = null, bool flipX = false)
    {
        bossSpineAnimator.Skeleton.flipX = flipX;
        bossSpineAnimator.AnimationState.SetAnimation(0, animationName, loop).Complete += delegate (TrackEntry a)
        {
            if (onComplete != null) onComplete();
        };
    }

    bool IsMovingLeft()
    {
        if (movingDirection == MovingDirection.Left) return true;
        return false;
    }

    /// <summary>
    /// Uses the normal move routine, so the clip and direction tracking apply on the way to the
    /// target as well.
    /// </summary>
    void MoveToPosition(Vector2 position, System.Action onCompleteMove)
    {
        MakeBossMove(GetPathToPosition(position), onCompleteMove, true);
    }

    void DoAttackWithMissile(System.Action onAttackDone = null, int level = 0)
    {
        StartCoroutine(IE_ShoottingMissile(onAttackDone, level));
    }

    /// <summary>
    /// Time scale is doubled for the whole attack and set back to 1 only at the end; with 3
    /// missiles that end comes 1.2 + 3×0.2 + 1 = 2.8 seconds after the attack starts.
    /// </summary>
    IEnumerator IE_ShoottingMissile(System.Action onAttackDone = null, int level = 0)
    {
        // Pause Moving
        bossMover.StopMoving(false);

        // Start attack
        bossSpineAnimator.SetAnimationTimeScale(2);
        PlaySpineAnimation(animationMissileAttack, false, null, IsMovingLeft());

        yield return new WaitForSeconds(1.2f);

        // The range bounds are truncated to int, and the upper one is excluded, so the defaults
        // (2, 4) give 2 or 3 missiles.
        int totalMissle = Random.Range((int)missleCountRange.x, (int)missleCountRange.y);

        for (int i = 0; i < totalMissle; i++)
        {
            // Even indices take the positive angle band and odd ones the negative band, so
            // launches alternate sides.
            SpawnNormalMissile(i % 2 == 0);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1);

        // Done
        if (onAttackDone == null)
        {
            SwitchState(stateMoving);
        }
        else
        {
            onAttackDone();
        }
        bossSpineAnimator.SetAnimationTimeScale(1);
    }

    void SpawnNormalMissile(bool IsReverseRotate)
    {
        var createdObject = SpawnerManager.Instance.Instantiate(missilePrefab);
        // The angle is picked between -45 and -140 degrees, or between 45 and 140 when the
        // rotation is reversed.
        float randomAngle = Random.Range(-45f, -140f);
        if (IsReverseRotate) randomAngle = Random.Range(45f, 140f);
        createdObject.transform.rotation = Quaternion.Euler(0, 0, randomAngle);

        // Uses the left origin while the boss is moving left and the right one otherwise.
        Vector2 originPosition = missileOriginRight.position;
        if (IsMovingLeft())
        {
            originPosition = missileOriginLeft.position;
        }
        createdObject.transform.position = originPosition;

        ProjectileMissileFlyToTarget projectileScript = createdObject.GetComponent<ProjectileMissileFlyToTarget>();
        // The target is the player's blood point at the moment of spawning.
        projectileScript.targetPosition = Finder.Instance.playerController.positionCreateBlood.position;
        projectileScript.speed = missileSpeed;
        projectileScript.damage = missileDamage;
        projectileScript.maxHealth = missileHealth;
        // On arrival the missile is hidden and the player takes missileDamage with screen shake.
        projectileScript.OnFinishMoveToTarget = delegate (ProjectileMissileFlyToTarget parameter)
        {
            parameter.Hide();
            HurtPlayer(missileDamage, missileScreenShakeAmplitude);
        };
        projectileScript.StartMoving();
    }
    #endregion

    #region Missle Rain Attack

    /// <summary>
    /// The mover is stopped first and a new path to centerAttackPosition is started; the rain only
    /// begins once that path completes.
    /// </summary>
    void DoAttackWithMissileRain()
    {
        // Pause Moving
        bossMover.StopMoving(false);

        // Move to position
        MoveToPosition(centerAttackPosition, () =>
        {
            // Start attack
            StartAttackMissileRain();
        });
    }

    void StartAttackMissileRain()
    {
        PlaySpineAnimation(animationMissileRainStart, false, () =>
        {
            //After animation complete
            StartCoroutine(IE_AttackingMissileRain());
        });
    }

    /// <summary>
    /// Stops if the state has already left attacking, for example after a freeze, by the time the
    /// start clip ends.
    /// </summary>
    IEnumerator IE_AttackingMissileRain()
    {
        if (currentState != stateAttack) yield break;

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

    void SpawnMissileRain(bool IsLeft)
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

        // Left uses index 0 and right uses index 1, and the modulo keeps that in range, so with a
        // single origin both sides use it.
        int spawnOriginIndex = IsLeft ? 0 : 1;
        Vector2 originPosition = missileRainSpawnOrigins[spawnOriginIndex % missileRainSpawnOrigins.Length].position;
        Vector2 preparePos = missileRainPreparePositions[spawnOriginIndex % missileRainPreparePositions.Count];
        var createdObject = SpawnerManager.Instance.Instantiate(missileRainPrefab);
        createdObject.transform.position = originPosition;

        ProjectileStraightToTarget projectileScript = createdObject.GetComponent<ProjectileStraightToTarget>();
        projectileScript.targetPosition = preparePos;
        projectileScript.speed = missileRainSpeedPerMissile;
        projectileScript.damage = missileRainDamagePerMissile;
        projectileScript.maxHealth = missileRainHealthPerMissile;
        // The missile cannot be damaged on the way to its prepare point; this is switched back on
        // when it is re-aimed.
        projectileScript.IsCanTakeDamage = false;
        projectileScript.OnFinishMoveToTarget = OnMissileRainHasMovedToPreparePosition;
        
        projectileScript.StartMoving();
    }

    /// <summary>
    /// Reuses the same projectile for the second leg, moving it to a start point, aiming it at the
    /// player's current blood point and swapping its arrival callback.
    /// </summary>
    void OnMissileRainHasMovedToPreparePosition(ProjectileStraightToTarget missileProjectile)
    {
        if (missileRainStartAttackingPositions.Count <= 0)
        {
            Debug.LogError("missileRainStartAttackingPositions is null");
            return;
        }

        Vector2 originPosition = GetMissileRainStartAttackPosition();

        Vector2 targetPosition = Finder.Instance.playerController.positionCreateBlood.position;

        missileProjectile.transform.position = originPosition;
        missileProjectile.targetPosition = targetPosition;
        missileProjectile.OnFinishMoveToTarget = OnMissileTouchPlayer;
        missileProjectile.IsLookAtTarget = true;
        missileProjectile.IsCanTakeDamage = true;
        missileProjectile.StartMoving();
    }

    /// <summary>
    /// Rerolls up to 30 times to avoid repeating the previous start point; with three points each
    /// reroll still repeats one time in three, and with a single point it always repeats.
    /// </summary>
    Vector3 GetMissileRainStartAttackPosition()
    {
        int index = UnityEngine.Random.Range(0, missileRainStartAttackingPositions.Count);
        Vector3 position = missileRainStartAttackingPositions[index % missileRainStartAttackingPositions.Count];

        for (int i = 0; i < 30; i++)
        {
            if (position != missileRainLastStartAttackPosition)
            {
                break;
            }

            index = UnityEngine.Random.Range(0, missileRainStartAttackingPositions.Count);
            position = missileRainStartAttackingPositions[index % missileRainStartAttackingPositions.Count];
        }

        missileRainLastStartAttackPosition = position;

        return position;
    }

    /// <summary>
    /// Hurts the player without screen shake, then hides the missile.
    /// </summary>
    void OnMissileTouchPlayer(ProjectileStraightToTarget missileProjectile)
    {
        HurtPlayer(missileRainDamagePerMissile);
        missileProjectile.Hide();
    }

    #endregion
}
