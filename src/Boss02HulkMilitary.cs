/*
 * Drives a boss through a timed cycle of states. After reaching its start position it roams a
 * path, and every defaultAttackRate seconds it enters an attacking state where BossPhase picks one
 * skill from current health. Skills are coroutines that pause the mover and play an animation,
 * whose events spawn the projectiles, then return to roaming or chain into a rush. The rush walks
 * to a prepare point, winds up, charges to a destination and hurts the player, then restarts from
 * the normal state. Damage taken while charging is summed, and past stunRequireDamage it stuns the
 * boss, which also restarts from the normal state.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Boss02HulkMilitary : BaseBoss
{
    [Header("Projectiles - 1 hand throw")]
    public GameObject bowlingBallThrowPrefab;
    public Transform bowlingBallThrowOrigin;

    [Header("Projectiles - 2 hand throw")]
    public GameObject bulletThrowPrefab;
    public Transform[] bulletThrowOrigins;

    [Header("Stun")]
    public GameObject stunEffect;

    [Header("Skill Attack with Remote")]
    public GameObject remoteThrowPrefab;

    public GameObject remoteAttackZombie;

    [Header("Boss Configs")]
    public float defaultAttackRate = 6f;
    public float sheildPenetration = 0.5f;

    public float bowlingBallThrowHealth = 6000;
    public float bowlingBallSpeed = 6f;
    public float bowlingBallThrowDamage = 5;

    [Header("Skill Throw with 2 Hands")]
    public float throw2HandsAttackRate = 3f;

    public float bulletThrowHealth = 6000;
    public float bulletThrowSpeed = 6f;
    public float bulletThrowDamage = 5;


    [Header("Skill Rush")]
    public float rushPrepareDuration = 8f;

    public float rushSpeedIncrease = 2f;
    public float rushDamage = 10;
    public float rushShieldPenetration = 0.5f;
    /// <summary>
    /// Damage that must be taken during one rush, counted from the wind-up onward, to trigger the
    /// stun.
    /// </summary>
    public float stunRequireDamage = 10000f;
    public float stunDuration = 5f;

    public float intervalSpawnZombie = 1f;
    public int remoteAttackTotalZombies = 20;
    public float temp = 2.5f;

    [HideInInspector]
    public List<Vector3> normalMovePath;

    [HideInInspector]
    public Vector3 rushPreparePosition;

    [HideInInspector]
    public Vector3 rushDestinationPosition;

    [HideInInspector]
    public DOTweenPath[] remoteZombiePaths;

    private BaseState stateStun;
    private BaseState stateMoving;
    private BaseState stateAttacking;
    private float totalDamageState;
    /// <summary>
    /// True from the rush wind-up until the attacking state is left; only then does damage count
    /// toward the stun.
    /// </summary>
    private bool IsRushing;
    private System.Action attackMethod;
    private float delayAttack;

    public override void InitStates()
    {
        // state stun
        stateStun = new BaseState("stateStun");
        RegisterState(stateStun);
        stateStun.OnEnterState = OnEnterState_Stun;

        // state moving
        stateMoving = new BaseState("stateMoving");
        RegisterState(stateMoving);
        stateMoving.OnEnterState = OnEnterState_Moving;

        // state attack
        stateAttacking = new BaseState("stateAttack");
        RegisterState(stateAttacking);
        stateAttacking.OnEnterState = OnEnterState_Attacking;
        stateAttacking.OnExitState = OnExitState_Attacking;

        // Called last so every state above is registered before the base class registers the
        // normal state and switches into it.
        base.InitStates();
    }

    protected override void CacheData()
    {
        base.CacheData();
        InitBossPhase();
    }

    private void InitBossPhase()
    {
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_Normal, AttackThrowingNormal);
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_with_Remote, DoAttackWithRemote);
        bossPhase.AddAttackMethod((int)Boss02Skill.Skill_Rush, DoRushAttack);

        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_2Hands, AttackThrowTwiceBullet);
        // Lambdas bind the repeat count; this entry throws twice before returning to roaming.
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_Normal_x2_Times, () => DoAttackThrowMultiNormal(2));
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_Normal_x3_Times, () => DoAttackThrowMultiNormal(3));
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_Normal_then_Rush, DoAttackNormalThenRush);
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_Normal_then_2Hands, DoAttackNormalThenThrowBullet);
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_2Hands_then_rush, AttackThrowTwiceBulletThenRush);
        bossPhase.AddAttackMethod((int)Boss02Skill.Attack_2Hands_x2_Times, () => DoAtackThrowBulletMultiTime(2));
        bossPhase.PrepareSkillInfos();
    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        base.TakeDamage(amount, damageInfomation);
        // Adds the damage to the rush stun tally after the base class has applied it; the tally
        // ignores it unless a rush is under way.
        CheckRushStun(amount);
    }

    protected override void ShowHealthBar()
    {
        // no nothing
    }

    public override void DoKnockBack(Vector3 direction, float force = 0f)
    {
        // No nothing;
    }

    protected override void OnEnterStateActiveNormal()
    {
        base.OnEnterStateActiveNormal();
        PlayAnimation(Boss02AnimationState.move);
    }

    protected override void OnMoveToStartPositionComplete()
    {
        // Replaces the base no-op: once the start position is reached, roaming begins.
        SwitchState(stateMoving);
    }

    #region Moving

    private void OnEnterState_Moving()
    {
        StartCoroutine(IE_Moving());
    }

    private IEnumerator IE_Moving()
    {
        DoNormalMoving();
        // After defaultAttackRate seconds of roaming (6 by default), an attack is chosen.
        yield return new WaitForSeconds(defaultAttackRate);
        SwitchState(stateAttacking);
    }

    private void DoNormalMoving()
    {
        PlayAnimation(Boss02AnimationState.move);
        // A paused mover, such as one left paused after a throw, just resumes its current path.
        // Otherwise a fresh pass over the roaming path starts, and finishing it calls this method
        // again, so roaming loops until another path is assigned.
        if (bossMover.IsPause)
        {
            bossMover.ResumeMoving();
        } else
        {
            bossMover.StopMoving();
            bossMover.waypoints = normalMovePath;
            bossMover.waypoints.Shuffle();
            bossMover.Move(() => DoNormalMoving());
        }
    }

    #endregion Moving

    #region General Attack

    private void OnEnterState_Attacking()
    {
        ExecuteAttackMethod();
    }

    private void ExecuteAttackMethod()
    {
        // BossPhase chooses the skill from current and max health; a null result leaves the boss
        // in the attacking state with nothing running.
        System.Action selectedAttack = bossPhase.GetAttackMethod(health, maxHealth);
        if (selectedAttack != null)
        {
            selectedAttack();
        }
    }

    private void OnExitState_Attacking()
    {
        // Leaving the attack state, whether by finishing, by stun or any other way, clears the
        // rush flag and restores the normal mover speed after a rush changed it.
        IsRushing = false;
        bossMover.SetMovingPercent(1);
    }

    #endregion General Attack

    #region Throw Normal

    private void DoAttackNormalThrowing(System.Action onFinish = null)
    {
        StartCoroutine(IE_DoAttackNormalThrowing(onFinish));
    }

    private IEnumerator IE_DoAttackNormalThrowing(System.Action onFinish)
    {
        bossMover.PauseMoving();
        PlayAnimation(Boss02AnimationState.attack_throw_normal);
        // Fixed wait for the throw animation; the ball itself is spawned by ThrowBowlingBall from
        // an animation event.
        yield return new WaitForSeconds(1.5f);
        onFinish?.Invoke();
    }

    private void DoAttackNormalThenRush()
    {
        DoAttackNormalThrowing(() => DoRushAttack());
    }

    private void AttackThrowingNormal()
    {
        DoAttackNormalThrowing(() => SwitchState(stateMoving));
    }

    private void DoAttackNormalThenThrowBullet()
    {
        DoAttackNormalThrowing(() => AttackThrowTwiceBullet());
    }

    /// <summary>
    /// called by animation event
    /// </summary>
    public void ThrowBowlingBall()
    {
        CreateThrowProjectile(bowlingBallThrowPrefab, bowlingBallThrowOrigin, bowlingBallSpeed, bowlingBallThrowDamage, bowlingBallThrowHealth);
    }

    private void CreateThrowProjectile(GameObject prefab, Transform transformPos, float speed, float damage, float health)
    {
        // Speed, damage, penetration and max health are all set on the DamageableEntity before
        // StartMoving is called.
        GameObject projectile = SpawnerManager.Instance.Instantiate(prefab);
        projectile.transform.position = transformPos.position;
        projectile.GetComponent<DamageableEntity>().speed = speed;
        projectile.GetComponent<DamageableEntity>().damage = damage;
        projectile.GetComponent<DamageableEntity>().shieldPenetration = shieldPenetration;
        projectile.GetComponent<DamageableEntity>().maxHealth = health;
        projectile.GetComponent<DamageableEntity>().StartMoving();
    }

    private void DoAttackThrowMultiNormal(int howMany)
    {
        StartCoroutine(IE_DoAttackThrowMultiNormal(howMany));
    }

    private IEnumerator IE_DoAttackThrowMultiNormal(int howMany)
    {
        int count = 0;
        // Each round pauses to throw for 1.5 s and then roams for 1.5 s, so howMany 3 takes 9 s
        // before returning to stateMoving.
        while (count < howMany)
        {
            count++;
            bossMover.PauseMoving();
            PlayAnimation(Boss02AnimationState.attack_throw_normal);
            yield return new WaitForSeconds(1.5f);
            DoNormalMoving();

            yield return new WaitForSeconds(1.5f);
        }

        SwitchState(stateMoving);
    }

    #endregion Throw Normal

    #region Throw 2 Hands

    private void DoAttackThrowTwiceBullet(System.Action onFinish = null)
    {
        StartCoroutine(IE_ThrowTwiceBullet(onFinish));
    }

    private IEnumerator IE_ThrowTwiceBullet(System.Action onFinish)
    {
        bossMover.PauseMoving();
        PlayAnimation(Boss02AnimationState.attack_throw_2hands);
        yield return new WaitForSeconds(2.5f);
        onFinish?.Invoke();
    }

    private void AttackThrowTwiceBullet()
    {
        DoAttackThrowTwiceBullet(() => SwitchState(stateMoving));
    }

    private void AttackThrowTwiceBulletThenRush()
    {
        DoAttackThrowTwiceBullet(() => DoRushAttack());
    }

    /// <summary>
    /// called by animation event
    /// </summary>
    /// <param name="originPositionIndex"></param>
    public void ThrowingBullet(int originPositionIndex)
    {
        // Keeps the animation event's index inside the origins array; with two origins, 5 becomes
        // 1 and -1 becomes 0.
        originPositionIndex = Mathf.Clamp(originPositionIndex, 0, bulletThrowOrigins.Length - 1);
        CreateThrowProjectile(bulletThrowPrefab, bulletThrowOrigins[originPositionIndex], bulletThrowSpeed, bulletThrowDamage, bulletThrowHealth);
    }

    private void DoAtackThrowBulletMultiTime(int howMany)
    {
        StartCoroutine(IE_DoAtackThrowBulletMultiTime(howMany));
    }

    private IEnumerator IE_DoAtackThrowBulletMultiTime(int howMany)
    {
        int count = 0;
        // Each round takes 2.5 s of throwing plus 1.5 s of roaming, so howMany 2 spends 8 s before
        // returning to stateMoving.
        while (count < howMany)
        {
            count++;
            bossMover.PauseMoving();
            PlayAnimation(Boss02AnimationState.attack_throw_2hands);
            yield return new WaitForSeconds(2.5f);
            DoNormalMoving();

            yield return new WaitForSeconds(1.5f);
        }

        SwitchState(stateMoving);
    }

    #endregion Throw 2 Hands

    #region Rush

    private void DoRushAttack()
    {
        // Restarts the stun tally for this rush; it only grows once IsRushing is set during the
        // wind-up.
        totalDamageState = 0;
        bossMover.StopMoving();
        MoveToPrepareRushPosition();
    }

    private void MoveToPrepareRushPosition()
    {
        PlayAnimation(Boss02AnimationState.move);
        bossMover.waypoints = GetPathToPosition(rushPreparePosition);
        bossMover.Move(() => StartCoroutine(IEPrepareToRushRun()));
    }

    private IEnumerator IEPrepareToRushRun()
    {
        // Each wait can end with the boss already out of the attacking state, for example stunned;
        // these checks drop the rest of the rush when that happens.
        if (currentState != stateAttacking)
        {
            yield break;
        }

        PlayAnimation(Boss02AnimationState.idle);
        yield return new WaitForSeconds(rushPrepareDuration);

        if (currentState != stateAttacking)
        {
            yield break;
        }
        PlayAnimation(Boss02AnimationState.rush_attack_start);

        // From here on, damage counts toward the stun. The player has the 1 s wind-up plus the
        // charge to deal stunRequireDamage.
        IsRushing = true;
        yield return new WaitForSeconds(1f);

        if (currentState != stateAttacking)
        {
            yield break;
        }

        RushToDestination();
    }

    private void RushToDestination()
    {
        if (currentState != stateAttacking)
            return;
        bossMover.waypoints = GetPathToPosition(rushDestinationPosition);
        bossMover.Move(() => HandleWhenRushReachDestination());
        // Speeds the mover up by rushSpeedIncrease for the charge; the speed is reset to 1 on
        // arrival and when the attacking state is left.
        bossMover.SetMovingPercent(rushSpeedIncrease);
    }

    private void HandleWhenRushReachDestination()
    {
        if (currentState != stateAttacking)
            return;
        HurtPlayer();
        ShakeScreen(0.2f);
        // Back to normal speed, then after a short idle the boss restarts from the normal state,
        // which walks it to startPosition before roaming again.
        bossMover.SetMovingPercent(1);
        StartCoroutine(IE_IdleToNormalState());
    }

    private void HurtPlayer()
    {
        ShakeScreen(3f);
        Finder.Instance.playerController.Hurt(rushDamage, rushShieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
    }

    private void ShakeScreen(float amplitude)
    {
        cameraShake.ShakeCamera(0.01f, amplitude, new Vector3(1, 1, 0));
    }

    private IEnumerator IE_IdleToNormalState()
    {
        yield return new WaitForSeconds(0.8f);
        PlayAnimation(Boss02AnimationState.idle);
        yield return new WaitForSeconds(1f);
        SwitchState(stateActiveNormal);
    }

    #endregion Rush

    #region Remote Attack

    private void CheckRushStun(float damage)
    {
        if (!IsRushing) return;

        totalDamageState += damage;
        // With 10000 required, hits of 4000, 4000 and 3000 stun the boss on the third.
        if (totalDamageState >= stunRequireDamage)
        {
            SwitchState(stateStun);
        }
    }

    private void DoAttackWithRemote()
    {
        StartCoroutine(IE_DoAttackWithRemote());
    }

    private IEnumerator IE_DoAttackWithRemote()
    {
        bossMover.PauseMoving();
        PlayAnimation(Boss02AnimationState.attack_remote_start);
        // Runs apart from this coroutine, so zombies keep spawning after the boss returns to
        // roaming. 20 zombies at 1 s each take about 20 s, unless something stops all coroutines.
        StartCoroutine(IE_SpawnZombieBomber());

        yield return new WaitForSeconds(3f);
        PlayAnimation(Boss02AnimationState.attack_remote_end);

        yield return new WaitForSeconds(1f);
        SwitchState(stateMoving);

        yield return null;
    }

    private IEnumerator IE_SpawnZombieBomber()
    {
        int pathIndex = 0;
        for (int i = 0; i < remoteAttackTotalZombies; i++)
        {
            GameObject zombieGameObject = SpawnerManager.Instance.Instantiate(remoteAttackZombie);
            List<Vector3> waypoints = GetPath(pathIndex);

            zombieGameObject.transform.position = remoteZombiePaths[pathIndex].transform.position;
            BaseEnemy zombie = zombieGameObject.GetComponent<BaseEnemy>();
            WaypointsEnemyMover zombieMover = zombie.GetComponent<WaypointsEnemyMover>();

            // Copies the path so the zombie's mover gets its own list, then puts the spawn point
            // first so the route begins where the zombie stands.
            zombieMover.waypoints = new List<Vector3>(waypoints);
            zombieMover.waypoints.Insert(0, zombieGameObject.transform.position);
            zombie.ActiveEnemy();
           
            pathIndex++;
            // Cycles through the paths; with three paths, zombies use 0, 1, 2, 0, 1 and so on.
            if (pathIndex >= remoteZombiePaths.Length)
            {
                pathIndex = 0;
            }

            yield return new WaitForSeconds(intervalSpawnZombie);
        }
    }

    private List<Vector3> GetPath(int index)
    {
        DOTweenPath path = remoteZombiePaths[index];
        PathDestinations destinations = path.GetComponent<PathDestinations>();
        // The path object's PathDestinations component derives the route from the tween waypoints.
        return destinations.GetExWaypoints(path.wps.ToArray()).ToList();
    }

    /// <summary>
    /// Called by animation
    /// </summary>
    public void ThrowingRemote()
    {
        CreateThrowProjectile(remoteThrowPrefab, bowlingBallThrowOrigin, bowlingBallSpeed, bowlingBallThrowDamage, bowlingBallThrowHealth);
    }

    #endregion Remote Attack

    #region Stun

    private void OnEnterState_Stun()
    {
        SetActiveStunEffect(true);

        // Ends any running attack, rush or roaming coroutine so none of them can switch state
        // during the stun.
        StopAllCoroutines();
        PlayAnimation(Boss02AnimationState.stun);
        bossMover.StopMoving();
        StartCoroutine(IE_DelayToNormalState(stunDuration));
    }

    private IEnumerator IE_DelayToNormalState(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetActiveStunEffect(false);
        SwitchState(stateActiveNormal);
    }

    private void SetActiveStunEffect(bool enable)
    {
        if (stunEffect == null)
            return;
        stunEffect.SetActive(enable);
    }

    #endregion Stun

    public void PlayAnimation(Boss02AnimationState state)
    {
        // The animator state name must match the enum member name exactly.
        animator.Play(state.ToString());
    }

    protected override void OnUnFreeze()
    {
        // After a freeze, the boss walks back to startPosition and resumes roaming, because the
        // freeze stopped whatever attack was running.
        MoveToPosition(startPosition, () => SwitchState(stateMoving));
    }

    private void MoveToPosition(Vector3 position, System.Action callBackWhenDoneMove = null)
    {
        PlayAnimation(Boss02AnimationState.move);
        bossMover.StopMoving();
        bossMover.waypoints = GetPathToPosition(position);
        bossMover.Move(() =>
        {
            callBackWhenDoneMove?.Invoke();
        });
    }
}
