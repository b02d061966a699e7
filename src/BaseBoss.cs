/*
 * Shared base for bosses: it turns on the boss health bar at start, caches the waypoint mover, the
 * phase component and a camera shaker, and sets up a default normal state whose entry walks the
 * boss in a straight line to startPosition. Subclasses hook in through
 * OnMoveToStartPositionComplete and OnUnFreeze. Healing and damage both raise the boss health
 * event after the base class applies them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseBoss : AbstractBoss
{
    [HideInInspector]
    public Vector2 startPosition;

    protected CameraShake cameraShake;
    protected BaseState stateActiveNormal;
    protected WaypointsEnemyMover bossMover;
    protected BossPhase bossPhase;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        Menu<GamePlayMenu>.Instance.SetActiveBossHealthBar(true);
    }

    protected override void CacheData()
    {
        base.CacheData();
        bossMover = gameObject.GetComponent<WaypointsEnemyMover>();
        // Reuses the main camera's CameraShake if it has one; otherwise one is added so
        // cameraShake is never left null.
        cameraShake = Camera.main.GetComponent<CameraShake>();
        if (cameraShake == null)
        {
            cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
        }
        bossPhase = gameObject.GetComponent<BossPhase>();
    }

    public override void InitStates()
    {
        base.InitStates();

        // state normal, default state
        stateActiveNormal = new BaseState("stateActiveNormal");
        RegisterState(stateActiveNormal);
        stateActiveNormal.OnEnterState = OnEnterStateActiveNormal;

        // Runs after the normal state is registered, so the switch has a target; entering that
        // state starts the walk to startPosition.
        ActiveBoss();

    }

    protected virtual void ActiveBoss()
    {
        SwitchState(stateActiveNormal);
    }

    protected virtual void OnEnterStateActiveNormal()
    {
        MoveToStartPosition();
    }

    protected void MoveToStartPosition()
    {
        bossMover.waypoints = GetPathToPosition(startPosition);
        bossMover.Move(OnMoveToStartPositionComplete);
    }

    protected List<Vector3> GetPathToPosition(Vector3 detination)
    {
        // Two-point path from the current position straight to the destination.
        return new List<Vector3>() { gameObject.transform.position, detination };
    }

    protected virtual void OnMoveToStartPositionComplete()
    {
    }

    public override void TakeHeal(float amount)
    {
        base.TakeHeal(amount);
        TriggerEventBossHealthChange();
    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        base.TakeDamage(amount, damageInfomation);
        TriggerEventBossHealthChange();
    }

    protected override void OnEnterFreezeState()
    {
        // Stops every coroutine on this boss, including an earlier freeze, so a repeated freeze
        // restarts the full duration.
        StopAllCoroutines();
        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
        }
        coroutineFreeze = Freezing();
        StartCoroutine(coroutineFreeze);
    }

    protected override IEnumerator Freezing()
    {
        bossMover.PauseMoving();
        // Called once before and once after the wait, so the animation pause is undone when the
        // freeze ends.
        TogglePauseAnimation();
        SpawnFreezeIce();
        yield return new WaitForSeconds(freezeDuration);
        bossMover.ResumeMoving();
        TogglePauseAnimation();

        OnUnFreeze();
    }

    protected virtual void OnUnFreeze() { }
}
