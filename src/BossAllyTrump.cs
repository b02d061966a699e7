/*
 * Runs a summoned ally boss as a loop between two states: while moving it wanders a shuffled
 * waypoint list, and after attackInterval seconds it enters the attack state. The attack state
 * picks either a money-throwing attack or a shooting attack, and each one ends by switching back
 * to moving. Both attacks first walk to centerAttackPosition, then play start, loop and end
 * animations while the boss wanders along a path. Projectiles come from the origin transforms
 * through the public ThrowingMoney and ShootingBullet methods. The boss ignores damage until
 * ActiveBoss(delay) has switched it on, and it raises OnDead when it dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine.Unity;

public class BossAllyTrump : BaseBoss
{
	[Header ("Skill throwing money")]
	public GameObject moneyThrowingPrefab;
	/// <summary>
	/// attackDuration is how many seconds the loop phase of the throw lasts; attackRate is passed
	/// to the loop animation.
	/// </summary>
	public BossTrumpAttackLevel throwingLevel = new BossTrumpAttackLevel { attackDuration = 5, attackRate = 2};
	public Transform[] throwingOrigins;
	public float moneyThrowHealth = 5000;
	public float moneyThrowSpeed = 5;
	public float moneyThrowDamage = 5;

	[Header ("Skill shooting")]
	public GameObject shootingProjectilePrefab;
	public BossTrumpAttackLevel shootingLevel = new BossTrumpAttackLevel { attackDuration = 5, attackRate = 1};
	public Transform[] shootingOrigins;
	public float shootingProjectileHealth = 5000;
	public float shootingProjectileSpeed = 5;
	public float shootingProjectileDamage = 5;

	/// <summary>
	/// These hidden path fields are filled in by the summoner: BossDrAlien assigns normalMovePath,
	/// shootingPath and centerAttackPosition before it calls ActiveBoss(delay).
	/// </summary>
	[HideInInspector]
	public List<Vector3> normalMovePath;
	[HideInInspector]
	public List<Vector3> shootingPath;
	[HideInInspector]
	public Vector3 centerAttackPosition;
	/// <summary>
	/// Compared against an int from 0 to 99, so 30 matches 0 through 30, which is 31 of 100 rolls.
	/// </summary>
	public float shootingChance = 30;

	/// <summary>
	/// Raised at the start of the death state, before the base death handling; BossDrAlien hooks it
	/// to charge its own health.
	/// </summary>
	public System.Action OnDead;

	BaseState stateAttack;
	BaseState stateMoving;
	BossTrumpAnimator bossAnimator;

	protected override void Awake ()
	{
		base.Awake ();

		bossAnimator = gameObject.GetComponent<BossTrumpAnimator> ();
	}

	[Header ("BossAllyTrump")]
	public float attackInterval = 3;

	public override void InitStates ()
	{
		stateAttack = new BaseState ("stateAttack");
		RegisterState (stateAttack);
		stateAttack.OnEnterState = OnEnterState_Attacking;
		stateAttack.OnExitState = OnExitState_Attacking;

		stateMoving = new BaseState ("stateMoving");
		RegisterState (stateMoving);
		stateMoving.OnEnterState = OnEnterState_Moving;

		base.InitStates ();
	}

	public override void DoKnockBack (Vector3 direction, float force = 0)
	{
	}

	protected override void CacheData ()
	{
		base.CacheData ();
	}

	protected override void SlowDown ()
	{
		enemyMover.SlowDown (0.7f, 0.35f);
	}

	/// <summary>
	/// This parameterless override only toggles the animation pause; the real switch-on happens in
	/// the overload that takes a delay.
	/// </summary>
	protected override void ActiveBoss ()
	{
		TogglePauseAnimation ();
	}

	/// <summary>
	/// With BossDrAlien's summonDuration of 5, the boss stays idle for 5 seconds, then unpauses its
	/// animation, starts moving and becomes damageable.
	/// </summary>
	public void ActiveBoss (float delay)
	{
		Invoke ("ChangeToStateActive", delay);
	}

	void ChangeToStateActive ()
	{
		TogglePauseAnimation ();
		SwitchState (stateMoving);
		IsActived = true;
	}

	protected override void TriggerEventBossHealthChange ()
	{

	}

	/// <summary>
	/// Damage is dropped while inactive, so anything that must kill the boss early sets IsActived
	/// first, as BossDrAlien's MakeBossDeath does.
	/// </summary>
	public override void TakeDamage (float amount, DamageExtraInfomation damageInfomation)
	{
		if (!IsActived)
		{
			return;
		}
		base.TakeDamage (amount, damageInfomation);
	}

	protected override void OnEnterStateActiveNormal ()
	{
		
	}

	protected override void OnMoveToStartPositionComplete ()
	{
		
	}

	void OnEnterState_Moving ()
	{
		StartCoroutine (IE_Moving ());
	}

	/// <summary>
	/// The wander loop keeps running during the wait; only the attack code stops it.
	/// </summary>
	IEnumerator IE_Moving ()
	{
		MakeBossMoveRandom (normalMovePath);
		yield return new WaitForSeconds (attackInterval);
		SwitchState (stateAttack);
		yield return null;
	}

	/// <summary>
	/// If the mover is paused it just resumes its old route, and the given waypoints and
	/// onCompleteMove are ignored. Otherwise it restarts on the new list and calls onCompleteMove
	/// when the route ends.
	/// </summary>
	void MakeBossMove (List<Vector3> waypoints, System.Action onCompleteMove = null, bool IsPlayAnimation = true)
	{
		if (IsPlayAnimation)
		{
			bossAnimator.PlayAnimation (BossTrumpAnimatorStates.Move);
		}
		if (bossMover.IsPause)
		{
			bossMover.ResumeMoving ();
		}
		else
		{
			bossMover.StopMoving ();
			bossMover.waypoints = waypoints;
			bossMover.Move (() => {
				if (onCompleteMove != null)
					onCompleteMove ();
			});
			bossMover.ReleaseUpdateEvents ();
		}
	}

	/// <summary>
	/// Calls Shuffle on the caller's own list, so every holder of that list sees the new order.
	/// Each lap starts the next from its completion callback, so the loop runs until the route is
	/// stopped or replaced.
	/// </summary>
	void MakeBossMoveRandom (List<Vector3> waypoints)
	{
		waypoints.Shuffle ();
		MakeBossMove (waypoints, () => {
			MakeBossMoveRandom (waypoints);
		});
	}

	void OnEnterState_Attacking ()
	{
		ExecuteAttackMethod ();
	}

	void ExecuteAttackMethod ()
	{
		// The int overload excludes the upper bound, giving 0 to 99.
		int randomAttack = UnityEngine.Random.Range (
			0,
			100
		);

		if (randomAttack <= shootingChance)
		{
			DoAttackShooting ();
		}
		else
		{
			DoAttackThrowing ();
		}
	}

	void OnExitState_Attacking ()
	{
		bossMover.SetMovingPercent (1);
	}

	protected override void OnEnterDeathState ()
	{
		if (OnDead != null)
			OnDead ();

		base.OnEnterDeathState ();
	}

	protected override void CreateDeadEffect ()
	{
		// With no prefabs configured, no effect is spawned; a spawned effect is destroyed after 7
		// seconds.
		if (zombieExpPrefabs == null || zombieExpPrefabs.Length <= 0)
			return;
		GameObject zombieDeadExpPrefab = GetDeadExpPrefab (deadByDamageType);
		if (zombieDeadExpPrefab == null)
		{
			Debug.LogError ("Dead exp prefab is null!");
			return;
		}
		GameObject zombieExpObject = SpawnerManager.Instance.Instantiate (zombieDeadExpPrefab);
		zombieExpObject.transform.position = this.gameObject.transform.position;
		Destroy (zombieExpObject, 7f);
	}

	protected override void OnUnFreeze ()
	{
		SwitchState (stateMoving);
	}

	#region Attack throwing money 
	/// <summary>
	/// The attack coroutine starts only after the walk to centerAttackPosition completes.
	/// </summary>
	void DoAttackThrowing ()
	{
		bossMover.StopMoving (false);
		MakeBossMove (GetPathToPosition (centerAttackPosition), () => {
			StartCoroutine (IE_DoAttackNormalThrowing ());
		});
	}

	/// <summary>
	/// With default timings this takes 1.2 + 5 + 0.5 = 6.7 seconds after reaching the center.
	/// During the loop the boss wanders normalMovePath without switching to the Move animation.
	/// </summary>
	IEnumerator IE_DoAttackNormalThrowing ()
	{
		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_throw_start);
		yield return new WaitForSeconds (1.2f);

		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_throw_loop, throwingLevel.attackRate);
		MakeBossShootingMoveRandom (normalMovePath);
		yield return new WaitForSeconds (throwingLevel.attackDuration);

		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_throw_end);
		yield return new WaitForSeconds (.5f);

		bossMover.StopMoving (false);
		SwitchState (stateMoving);
	}

	public void ThrowingMoney (int indexOrigin)
	{
		// Out-of-range indexes snap to the nearest origin: with 3 origins, 7 becomes 2 and -1
		// becomes 0.
		indexOrigin = Mathf.Clamp (indexOrigin, 0, throwingOrigins.Length - 1);
		CreateProjectile (moneyThrowingPrefab, throwingOrigins [indexOrigin], moneyThrowSpeed, moneyThrowDamage, moneyThrowHealth);
	}

	/// <summary>
	/// Every stat, including this boss's shieldPenetration, is written to the DamageableEntity
	/// before StartMoving is called.
	/// </summary>
	void CreateProjectile (GameObject prefab, Transform transformPos, float speed, float damage, float health)
	{
		GameObject projectile = SpawnerManager.Instance.Instantiate (prefab);
		projectile.transform.position = transformPos.position;

		projectile.GetComponent<DamageableEntity> ().speed = speed;
		projectile.GetComponent<DamageableEntity> ().damage = damage;
		projectile.GetComponent<DamageableEntity> ().shieldPenetration = shieldPenetration;
		projectile.GetComponent<DamageableEntity> ().maxHealth = health;

		projectile.GetComponent<DamageableEntity> ().StartMoving ();
	}
	#endregion

	#region Attack shooting bullet
	void DoAttackShooting ()
	{
		bossMover.StopMoving (false);
		MakeBossMove (GetPathToPosition (centerAttackPosition), () => {
			StartCoroutine (IE_DoAttackShooting ());
		});
	}

	/// <summary>
	/// Unlike the throw, movement stops before the final 0.5 second wait rather than after it.
	/// </summary>
	IEnumerator IE_DoAttackShooting ()
	{
		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_shooting_start);
		yield return new WaitForSeconds (.7f);

		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_shooting_loop, shootingLevel.attackRate);
		MakeBossShootingMoveRandom (shootingPath);
		yield return new WaitForSeconds (shootingLevel.attackDuration);

		bossAnimator.PlayAnimation (BossTrumpAnimatorStates.attack_shooting_end);
		bossMover.StopMoving (false);
		yield return new WaitForSeconds (.5f);

		SwitchState (stateMoving);
	}

	/// <summary>
	/// The first lap keeps the current attack animation; later laps go through MakeBossMoveRandom,
	/// which plays the Move animation.
	/// </summary>
	void MakeBossShootingMoveRandom (List<Vector3> waypoints)
	{
		waypoints.Shuffle ();
		MakeBossMove (waypoints, () => {
			MakeBossMoveRandom (waypoints);
		}, false);
	}

	/// <summary>
	/// The index is used as given, with no clamping.
	/// </summary>
	public void ShootingBullet (int indexOrigin)
	{
		CreateProjectile (shootingProjectilePrefab, shootingOrigins [indexOrigin], shootingProjectileSpeed, shootingProjectileDamage, shootingProjectileHealth);
	}
	#endregion

}
