/*
 * Runs an allied boss that loops between a moving state and a close-range attack state.
 * ActiveBoss(delay) waits, unpauses the animation and enters the moving state. That state wanders
 * normalMovePath in shuffled order and switches to attacking after attackInterval seconds. The
 * attack state paths to closeRangeAttackPosition at a raised speed, lands three normal hits on the
 * player and returns to moving; leaving it restores normal speed. Damage is ignored until
 * IsActived is set, and OnDead fires before the base death handling.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BossAllyBloodDevil : BaseBoss
{
	[HideInInspector]
	public List<Vector3> normalMovePath;
	[HideInInspector]
	public Vector3 closeRangeAttackPosition;
    /// <summary>
    /// Raised on entering the death state, before the base death handling runs.
    /// </summary>
    public Action OnDead;
	
	private BaseState stateAttack;
	private BaseState stateMoving;
	
	private BossBloodDevilAnimator bossAnimator;
	
	[Header("BossAllyBloodDevil")]
	public float attackInterval = 2.5f;
	public float shakeCameraAmplitude = 0.5f;
	public float shakeCameraDecay = 0.01f;
	public float damageNormal = 5f;
	public float damageLaser = 10f;
	
	[Header("Short Range Attack")]
	public float shortRangeAttackSpeedIncrease = 3.0f;
	public float shortRangeAttackDuration = 5.0f;

    protected override void Awake()
    {
        base.Awake();
        
		bossAnimator = gameObject.GetComponent<BossBloodDevilAnimator>();
	}

	#region State methods
	/// <summary>
	/// Only the attack state gets an exit callback, because leaving it must undo the speed change
	/// made on the way to the player.
	/// </summary>
	public override void InitStates()
	{	
		// Attacking
		stateAttack = new BaseState("stateAttack");
		RegisterState(stateAttack);
		stateAttack.OnEnterState = OnEnterState_Attacking;
		stateAttack.OnExitState = OnExitState_Attacking;
		
		stateMoving = new BaseState("stateMoving");
		RegisterState(stateMoving);
		stateMoving.OnEnterState = OnEnterState_Moving;
		
		base.InitStates();
	}
    #endregion

    #region Handler core
    public override void DoKnockBack(Vector3 direction, float force = 0f)
    {
    }
    /// <summary>
    /// Cache some data
    /// </summary>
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
		// Invoke finds the method by name, so renaming ChangeToStateActive breaks activation
		// without a compile error.
		Invoke("ChangeToStateActive", delay);
	}

	private void ChangeToStateActive()
	{
        TogglePauseAnimation();
        SwitchState(stateMoving);
		// This is set last, and TakeDamage discards every hit until it is set.
		IsActived = true;
	}

    protected override void TriggerEventBossHealthChange()
    {
    }

    public override void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
	{
        if (!IsActived)
            return;
        base.TakeDamage(amount, damageInfomation);
	}
    #endregion

    #region State handlers
    protected override void OnEnterStateActiveNormal()
	{

    }

    protected override void OnMoveToStartPositionComplete()
	{

    }

	//===
	//Moving
	//===
	private void OnEnterState_Moving()
	{
		StartCoroutine(IE_Moving());
	}
	
	private IEnumerator IE_Moving()
	{
		MakeBossMoveRandom(normalMovePath);
        yield return new WaitForSeconds(attackInterval);
        SwitchState(stateAttack);
		yield return null;
	}
	
	/// <summary>
	/// A paused mover is just resumed on its old path, so the given waypoints and callback are
	/// ignored in that case; otherwise the current move is stopped and the new path is started.
	/// </summary>
	private void MakeBossMove(List<Vector3> waypoints, System.Action onCompleteMove = null, bool IsPlayAnimation = true)
	{
		if(IsPlayAnimation)
			bossAnimator.PlayAnimation(BossBloodDevilAnimatorStates.Move);
		if(bossMover.IsPause)
		{
			bossMover.ResumeMoving();
		}
		else
		{
			bossMover.StopMoving(false);
			bossMover.waypoints = waypoints;
			bossMover.Move(()=>{
				if(onCompleteMove != null)
					onCompleteMove();
			});
			bossMover.ReleaseUpdateEvents();
		}
	}
	
	private void MakeBossMoveRandom(List<Vector3> waypoints)
	{
		// Reorders the list it is given, which is normalMovePath itself. Each finished pass calls
		// this method again, so wandering goes on until another move replaces it.
		waypoints.Shuffle();
		MakeBossMove(waypoints, ()=>{
			MakeBossMoveRandom(waypoints);
		});
	}
	//===
	//Attack
	//===
	private void OnEnterState_Attacking()
	{
      	DoAttackCloseRange(); 
    }

	private void ExecuteAttackMethod()
	{
		switch (UnityEngine.Random.Range(0, 2))
		{
		case 0:

			break;
		case 1:

			break;
		}
	}

	/// <summary>
	/// Restores the normal speed that MoveToClosePlayer raised.
	/// </summary>
	private void OnExitState_Attacking()
	{
		bossMover.SetMovingPercent(1.0f);
	}

	private void DoAttackCloseRange()
	{
		//handle move to player
		bossMover.StopMoving(false);
		// The wandering path is stopped first so that the path to closeRangeAttackPosition
		// replaces it.
		MoveToClosePlayer();
	}

	private void MoveToClosePlayer()
	{
		bossMover.waypoints = GetPathToPosition(closeRangeAttackPosition);
		
		bossMover.Move(()=>{

			// The hits start only once the boss reaches closeRangeAttackPosition.
			StartCoroutine(IE_HandleAttackShortRange());
		});
		bossMover.SetMovingPercent(shortRangeAttackSpeedIncrease);
	}

	//Player is in close range of Boss Ball
	private IEnumerator IE_HandleAttackShortRange()
	{
		// Each hit takes about 0.4 s to land plus a 0.5 s pause, so the three hits take roughly
		// 2.7 s before the boss goes back to wandering.
		yield return StartCoroutine(IENormalAttackPlayer());
		yield return new WaitForSeconds(0.5f);
		
		yield return StartCoroutine(IENormalAttackPlayer());
		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(IENormalAttackPlayer());
		yield return new WaitForSeconds(0.5f);

		//exit attack to move random state
		SwitchState(stateMoving);
    }

	private IEnumerator IENormalAttackPlayer()
	{
		bossAnimator.PlayAnimation(BossBloodDevilAnimatorStates.Attack_Normal);
		yield return new WaitForSeconds(0.4f); //delay hurt when call animate
		HurtPlayer(damageNormal);
		cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1f, 1f, 0f));
	}
	
	private void HurtPlayer(float damage)
	{
		// shieldPenetration comes from the base class and is passed with every hit.
		Finder.Instance.playerController.Hurt(damage, shieldPenetration);
		Finder.Instance.playerController.CreateBloodExp();
	}
    #endregion

    #region DEAD
    protected override void OnEnterDeathState()
    {
        if (OnDead != null)
            OnDead();
        base.OnEnterDeathState();
    }
    protected override void CreateDeadEffect()
    {
        // With no dead-effect prefabs set, no effect is spawned.
        if (zombieExpPrefabs == null || zombieExpPrefabs.Length <= 0)
            return;
        //chose zombie corpse display based on damaged type when boss died.

        GameObject expPrefab = GetDeadExpPrefab(deadByDamageType);

        if (expPrefab == null)
        {
            Debug.LogError("Dead exp prefab is null!");
            return;
        }
        //spawn exp prefab
        GameObject deadExp = SpawnerManager.Instance.Instantiate(expPrefab);
        // The effect is placed where the boss stands and is destroyed 5 seconds later.
        deadExp.transform.position = gameObject.transform.position;
        //auto remove exp prefab when fade finished
        Destroy(deadExp, 5.0f);
    }
    #endregion

    protected override void OnUnFreeze()
    {
        // Leaving freeze always resumes wandering, whichever state was active before.
        SwitchState(stateMoving);
    }
}
