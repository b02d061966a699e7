/*
 * Drives the lead boss as a loop between moving and attacking states. While moving it wanders a
 * shuffled normalMovePath, picking left, right or plain move animations from its heading each
 * update; after attackInterval seconds it attacks. An attack first tries to summon the next ally
 * in a fixed order, giving it shared paths and positions and hooking its OnDead. While an ally is
 * alive or on cooldown, the boss fires missiles instead. Each ally death costs a fixed share of
 * maxHealth and, until totalAllys have come, re-enables summoning after waitingTimeAfterAllyDead.
 * On death it walks to deadPosition, dies, then kills the current ally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine.Unity;
using DG.Tweening;
using HA;

public class BossDrAlien : BaseBoss
{
	[Header ("Boss DrAlien")]
	public float attackInterval;

	#region Animations
	[Header ("Animations")]
	[SpineAnimation]
	public string animMoving;
	[SpineAnimation]
	public string animShootingMissileLeft;
	[SpineAnimation]
	public string animShootingMissileRight;
	[SpineAnimation]
	public string animSummonAllyStart;
	[SpineAnimation]
	public string animSummonAllyLoop;
	[SpineAnimation]
	public string animSummonAllyEnd;
	[SpineAnimation]
	public string animMoveLeft;
	[SpineAnimation]
	public string animMoveRight;
	#endregion

	#region Missle attack
	public Transform missileOriginLeft;
	public Transform missileOriginRight;
	public GameObject missilePrefab;

	[Header ("Missle Attack")]
	public float missileDamage = 5;
	public float missileSpeed = 5;
	public float missileHealth = 3000;
	public float missileScreenShakeAmplitude = 2;

	/// <summary>
	/// Indexed by attack level modulo the array length: with three entries, level 0 gives 2
	/// missiles and level 4 (4 % 3 = 1) gives 3.
	/// </summary>
	public int[] missileCountLevels = new int[] { 2, 3, 5 };
	#endregion

	#region Allys boss info
	[Header ("Allys boss")]
	public GameObject bossBloodDevil;
	public GameObject bossHulkMilitary;
	public GameObject bossTrump;
	public GameObject bossIronMan;
	#endregion

	#region Summon all info

	[Header ("Summon Boss Ally")]
	public Transform allySpawnPosition;
	public float summonDuration = 5;
	/// <summary>
	/// Set in ActiveBoss as maxHealth / 100; for example, 20000 gives 200. It stays zero until
	/// then.
	/// </summary>
	float healthPerOnePercent;
	public float waitingTimeAfterAllyDead = 7;
	/// <summary>
	/// Cleared by SpawnAlly and set again only by ResetSummonAllyPermission, so at most one summon
	/// happens per ally death.
	/// </summary>
	bool IsCanSummonAlly = true;
	int allySummonCounts;
	/// <summary>
	/// The most recently spawned ally; MakeBossDeath kills it when this boss dies.
	/// </summary>
	BaseBoss currenBossAlly;
	#endregion

	#region Sounds
	[Header ("Sounds")]
	public AudioClipExtend soundSummon;
	public AudioClipExtend soundShootMissile;
	#endregion

	[HideInInspector]
	public Vector3 centerAttackPosition;
	[HideInInspector]
	public List<Vector3> normalMovePath;

	/// <summary>
	/// These hidden fields are handed to the allies by reference, so each ally shares the same list
	/// objects.
	/// </summary>
	[HideInInspector]
	public Vector3 allyBossCloseRangeAttackPosition01;
	[HideInInspector]
	public List<Vector3> allyBossNormalMovePath01;

	[HideInInspector]
	public List<Vector3> allyBossAttackPath01;
	[HideInInspector]
	public Vector3 allyBossCenterAttack01;

	[HideInInspector]
	public List<Vector3> missileRainStartAttackingPositions;
	[HideInInspector]
	public List<Vector3> missileRainPreparePositions;
	[HideInInspector]
	public Vector3 deadPosition;

	SkeletonAnimation bossSpineAnimator;
	MeshRenderer bossSpineMeshRenderer;
	/// <summary>
	/// Holds the timeScale in effect before the animation is paused, so the second toggle can
	/// restore it.
	/// </summary>
	float lastSpineAnimatorTimeScale;

	BaseState stateMoving;
	BaseState stateAttacking;
	public Color takeDamageColor = Color.red;

	protected override void Awake ()
	{
		base.Awake ();

		bossSpineAnimator = gameObject.GetComponent<SkeletonAnimation> ();
		bossSpineMeshRenderer = gameObject.GetComponent<MeshRenderer> ();
	}

	public override void InitStates ()
	{
		stateAttacking = new BaseState ("stateAttack");
		RegisterState (stateAttacking);
		stateAttacking.OnEnterState = OnEnterState_Attacking;
		stateAttacking.OnExitState = OnExitState_Attacking;

		stateMoving = new BaseState ("stateMoving");
		RegisterState (stateMoving);
		stateMoving.OnEnterState = OnEnterState_Moving;

		base.InitStates ();
	}

	protected override void ShowHealthBar ()
	{
	}

	public override void DoKnockBack (Vector3 direction, float force = 0)
	{
	}

	public override void TakeDamage (float amount, DamageExtraInfomation damageInfomation)
	{
		base.TakeDamage (amount, damageInfomation);
	}

	/// <summary>
	/// With healthPerOnePercent at 200, each ally death deals 15 × 200 = 3000 damage to this boss.
	/// </summary>
	public float healthDecreasePercentWhenAllyDead = 15;
	/// <summary>
	/// Once this many allies have been summoned, OnAllyDead stops re-enabling summoning, so every
	/// later attack fires missiles.
	/// </summary>
	public int totalAllys = 4;

	protected override void CacheData ()
	{
		base.CacheData ();
		InitBossPhase ();
	}

	[EditorButton]
	void InitBossPhase ()
	{ 
	}

	protected override void SlowDown ()
	{
		enemyMover.SlowDown (0.7f, 0.35f);
	}

	/// <summary>
	/// Draws 5 above the Spine mesh; falls back to 100 when there is no MeshRenderer.
	/// </summary>
	protected override int GetSortingOrder ()
	{
		if (bossSpineMeshRenderer == null)
			return 100;
		return bossSpineMeshRenderer.sortingOrder + 5;
	}

	/// <summary>
	/// Tints the whole skeleton for half a second, then resets it to white.
	/// </summary>
	protected override IEnumerator IE_DoTakeDamageColor ()
	{
		SetColorRenderer (takeDamageColor);
		yield return new WaitForSeconds (0.5f);
		SetColorRenderer (Color.white);
	}

	protected override void SetColorRenderer (Color color)
	{
		bossSpineAnimator.skeleton.SetColor (color);
	}

	/// <summary>
	/// The first call saves the current timeScale and freezes the animation; the next call restores
	/// the saved value.
	/// </summary>
	protected override void TogglePauseAnimation ()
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
	/// healthPerOnePercent is derived only after base activation, so ally deaths before this point
	/// deal no damage.
	/// </summary>
	protected override void ActiveBoss ()
	{
		base.ActiveBoss ();
		healthPerOnePercent = maxHealth / 100;
	}

	protected override void OnEnterStateActiveNormal ()
	{
		base.OnEnterStateActiveNormal ();
		bossSpineAnimator.PlayAnimation (animMoving, true);
	}

	protected override void OnMoveToStartPositionComplete ()
	{
		SwitchState (stateMoving);
	}

	void OnEnterState_Moving ()
	{
		StartCoroutine (IE_Moving ());
	}

	IEnumerator IE_Moving ()
	{
		MakeBossMoveRandom (normalMovePath);
		yield return new WaitForSeconds (attackInterval);
		SwitchState (stateAttacking);
		yield return null;
	}

	Vector2 lastPosition;
	/// <summary>
	/// Cached so that UpdateMovingAnimation restarts a move animation only when the heading class
	/// changes, not on every update.
	/// </summary>
	MovingDirection movingDirection;

	/// <summary>
	/// Records the start position so the first heading check measures from here.
	/// UpdateMovingAnimation is subscribed after ReleaseUpdateEvents, and only on a new route; the
	/// paused branch adds no handler.
	/// </summary>
	void MakeBossMove (List<Vector3> waypoints, System.Action onCompleteMove = null)
	{
		bossSpineAnimator.PlayAnimation (animMoving, true);
		movingDirection = MovingDirection.Vertical;
		lastPosition = gameObject.transform.position;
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
			bossMover.OnUpdate += UpdateMovingAnimation;
		}
	}

	void MakeBossMoveRandom (List<Vector3> waypoints)
	{
		waypoints.Shuffle ();
		MakeBossMove (waypoints, () => {
			MakeBossMoveRandom (waypoints);
		});
	}

	/// <summary>
	/// Classifies the normalized heading by its x value: (0.6, 0.8) has x 0.6, so it plays the
	/// plain move animation, while (0.9, 0.44) plays move-right. A frame with no movement
	/// normalizes to zero and also counts as vertical.
	/// </summary>
	void UpdateMovingAnimation ()
	{
		var direction = ((Vector2)this.gameObject.transform.position - lastPosition).normalized;
		lastPosition = this.gameObject.transform.position;
		if (direction.x >= 0.8f)
		{
			if (movingDirection == MovingDirection.Right)
				return;

			bossSpineAnimator.PlayAnimation (animMoveRight, true);
			movingDirection = MovingDirection.Right;
		}
		else if (direction.x < -0.8f)
		{
			if (movingDirection == MovingDirection.Left)
				return;

			bossSpineAnimator.PlayAnimation (animMoveLeft, true);
			movingDirection = MovingDirection.Left;
		}
		else
		{
			if (movingDirection == MovingDirection.Vertical)
				return;

			bossSpineAnimator.PlayAnimation (animMoving, true);
			movingDirection = MovingDirection.Vertical;
		}
	}

	void OnEnterState_Attacking ()
	{
		// Every attack state starts with a summon attempt; DoSummonAlly falls back to missiles.
		ResetAttackConfigs ();
		DoSummonAlly ();
	}

	void ExecuteAttackMethod ()
	{
		// Asks bossPhase for an action that matches the current health and runs it if one is
		// returned.
		System.Action attackMethod = bossPhase.GetAttackMethod (health, maxHealth);
		if (attackMethod != null)
			attackMethod ();
	}

	void OnExitState_Attacking ()
	{
		ResetAttackConfigs ();
		bossMover.SetMovingPercent (1);
		// The summon loop sound and the missile channel sound are both keyed to this instance ID,
		// so this call silences whichever is playing.
		SingletonBehaviour<SoundManager>.Instance.StopLoopSound (this.GetInstanceID ());
	}

	void ResetAttackConfigs ()
	{
	}

	#region DR Alien attack
	void DoAttackWithMissile (System.Action onAttackDone = null, int level = 0)
	{
		StartCoroutine (IE_ShoottingMissile (onAttackDone, level));
	}

	/// <summary>
	/// Level 0 fires 2 missiles, left then right: even i shoots left and odd i shoots right, each
	/// half a second after its animation starts.
	/// </summary>
	IEnumerator IE_ShoottingMissile (System.Action onAttackDone = null, int level = 0)
	{
		bossMover.StopMoving ();
		for (int i = 0; i < missileCountLevels [level % missileCountLevels.Length]; i++)
		{
			bool IsShootLeft = i % 2 == 0;
			string animation = IsShootLeft ? animShootingMissileLeft : animShootingMissileRight;
			bossSpineAnimator.PlayAnimation (animation);
			yield return new WaitForSeconds (.5f);
			SpawnNormalMissile (IsShootLeft);
		}
		bossSpineAnimator.PlayAnimation (animMoving);
		yield return new WaitForSeconds (1);

		// With no callback, the attack ends by going back to the moving state.
		if (onAttackDone == null)
			SwitchState (stateMoving);
		else
			onAttackDone ();
	}

	void SpawnNormalMissile (bool IsShootingMissileOnLeft = true)
	{
		var missileObject = SpawnerManager.Instance.Instantiate (missilePrefab);

		// The spawn position: the right origin unless the left one is requested.
		Vector2 originPosition = missileOriginRight.position;
		if (IsShootingMissileOnLeft)
		{
			originPosition = missileOriginLeft.position;
		}
		missileObject.transform.position = originPosition;

		var missile = missileObject.GetComponent<BossDrAlienMissile> ();
		// The target is the player's position at spawn time; it is not updated while the missile
		// flies.
		missile.targetPosition = Finder.Instance.playerController.positionCreateBlood.position;
		missile.speed = missileSpeed;
		missile.damage = missileDamage;
		missile.maxHealth = missileHealth;
		// On reaching the target, the missile hides and the player takes missileDamage plus a
		// camera shake.
		missile.OnFinishMoveToTarget = (parameter) => {
			parameter.Hide ();
			HurtPlayer (missileDamage, missileScreenShakeAmplitude);
		};
		// Left missiles get an angle between 45 and 140; right missiles get an angle between -140
		// and -45.
		float angleRotate = UnityEngine.Random.Range (-45f, -140f);
		if (IsShootingMissileOnLeft)
		{
			angleRotate = UnityEngine.Random.Range (45f, 140f);
		}
		missile.angleRotate = angleRotate;
		missile.StartMoving ();
		SingletonBehaviour<SoundManager>.Instance.PlayChannelSound (GetInstanceID (), soundShootMissile.clip, soundShootMissile.volumeScale);
	}
	#endregion


	#region Summon ally

	void DoSummonAlly ()
	{
		// Without summon permission this runs the default missile attack at level 0, which fires 2
		// missiles.
		if (!IsCanSummonAlly)
		{
			DoAttackWithMissile ();
			return;
		}
		StartCoroutine (IE_SummonAlly ());
	}

	IEnumerator IE_SummonAlly ()
	{
		bossMover.StopMoving (false);
		// The loop sound, loop animation and SpawnAlly all run inside the callback given to
		// PlayAnimation.
		bossSpineAnimator.PlayAnimation (animSummonAllyStart, true, () => {
			SingletonBehaviour<SoundManager>.Instance.PlayLoopSound (soundSummon.clip, this.GetInstanceID (), soundSummon.volumeScale);
			bossSpineAnimator.PlayAnimation (animSummonAllyLoop, true);

			SpawnAlly ();
		});
		// A summonDuration of 5 gives a 6 second wait. The ally was passed the same 5 seconds as
		// its activation delay.
		yield return new WaitForSeconds (summonDuration * 1.2f);
		SingletonBehaviour<SoundManager>.Instance.StopLoopSound (this.GetInstanceID ());
		bossSpineAnimator.PlayAnimation (animSummonAllyEnd, true);
		SwitchState (stateMoving);
	}

	void SpawnAlly ()
	{
		// The count picks the ally order: blood devil, hulk, iron man, then Trump. The default
		// case is reached only if totalAllys is set above 4.
		allySummonCounts += 1;
		IsCanSummonAlly = false;
		switch (allySummonCounts)
		{
		case 1:
			CreateBossAllyBloodDevil ();
			break;

		case 2:
			CreateBossAllyHulkMilitary ();
			break;

		case 3:
			CreateBossAllyIronMan ();
			break;

		case 4:
			CreateBossAllyTrump ();
			break;
		default:
			CreateBossAllyBloodDevil ();
			break;
		}
	}

	void CreateBossAllyBloodDevil ()
	{
		var allyBoss = SpawnerManager.Instance.Instantiate (bossBloodDevil);
		allyBoss.transform.position = allySpawnPosition.position;

		// The ally grows from zero to full scale over 4 seconds through a DOTween tween.
		allyBoss.transform.localScale = Vector3.zero;
		allyBoss.transform.DOScale (1, 4);

		var bloodDevil = allyBoss.GetComponent<BossAllyBloodDevil> ();
		bloodDevil.closeRangeAttackPosition = allyBossCloseRangeAttackPosition01;
		bloodDevil.normalMovePath = allyBossNormalMovePath01;
		bloodDevil.ActiveBoss (summonDuration);

		bloodDevil.OnDead = () => {
			OnAllyDead ();
		};

		currenBossAlly = bloodDevil;
	}

	void CreateBossAllyHulkMilitary ()
	{
		var allyBoss = SpawnerManager.Instance.Instantiate (bossHulkMilitary);
		allyBoss.transform.position = allySpawnPosition.position;

		allyBoss.transform.localScale = Vector3.zero;
		allyBoss.transform.DOScale (1, 4);

		var hulkMilitary = allyBoss.GetComponent<BossAllyHulkMilitary> ();
		hulkMilitary.normalMovePath = allyBossNormalMovePath01;
		hulkMilitary.ActiveBoss (summonDuration);

		hulkMilitary.OnDead = () => {
			OnAllyDead ();
		};

		currenBossAlly = hulkMilitary;
	}

	void CreateBossAllyTrump ()
	{
		var allyBoss = SpawnerManager.Instance.Instantiate (bossTrump);
		allyBoss.transform.position = allySpawnPosition.position;

		allyBoss.transform.localScale = Vector3.zero;
		allyBoss.transform.DOScale (1, 4);

		var trump = allyBoss.GetComponent<BossAllyTrump> ();
		trump.normalMovePath = allyBossNormalMovePath01;
		trump.shootingPath = allyBossAttackPath01;
		trump.centerAttackPosition = allyBossCenterAttack01;
		trump.ActiveBoss (summonDuration);

		trump.OnDead = () => {
			OnAllyDead ();
		};

		currenBossAlly = trump;
	}

	void CreateBossAllyIronMan ()
	{
		var allyBoss = SpawnerManager.Instance.Instantiate (bossIronMan);
		allyBoss.transform.position = allySpawnPosition.position;

		allyBoss.transform.localScale = Vector3.zero;
		allyBoss.transform.DOScale (1, 4);

		var ironMan = allyBoss.GetComponent<BossAllyIronMan> ();
		ironMan.normalMovePath = allyBossNormalMovePath01;
		ironMan.missileRainStartAttackingPositions = missileRainStartAttackingPositions;
		ironMan.missileRainPreparePositions = missileRainPreparePositions;
		ironMan.centerAttackPosition = allyBossCenterAttack01;
		ironMan.ActiveBoss (summonDuration);

		ironMan.OnDead = () => {
			OnAllyDead ();
		};

		currenBossAlly = ironMan;
	}

	void OnAllyDead ()
	{
		// The ally death is applied through this boss's own TakeDamage with an empty damage info.
		TakeDamage (healthPerOnePercent * healthDecreasePercentWhenAllyDead, new DamageExtraInfomation ());
		if (allySummonCounts >= totalAllys)
		{
			return;
		}
		// Invoke finds the method by its string name, so renaming ResetSummonAllyPermission means
		// changing this string too.
		Invoke ("ResetSummonAllyPermission", waitingTimeAfterAllyDead);
	}

	void ResetSummonAllyPermission ()
	{
		IsCanSummonAlly = true;
	}
	#endregion

	protected override void OnUnFreeze ()
	{
		SwitchState (stateMoving);
	}

	protected override void SpawnFreezeIce ()
	{
		base.SpawnFreezeIce ();
		// Puts the ice sprite on the same sorting layer as the Spine mesh.
		freezeIce.GetComponentInChildren<SpriteRenderer> ().sortingLayerID = bossSpineMeshRenderer.sortingLayerID;
	}

	/// <summary>
	/// The damage ignores the missile's own fields and uses the values passed here, plus this
	/// boss's shieldPenetration.
	/// </summary>
	void HurtPlayer (float damage, float screenShakeAmplitude = 0)
	{
		Finder.Instance.playerController.Hurt (damage, shieldPenetration);

		Finder.Instance.playerController.CreateBloodExp ();
		cameraShake.ShakeCamera (0.1f, screenShakeAmplitude);
	}

	protected override void OnEnterDeathState ()
	{
		// The attack, the wait before it and a freeze end here, so nothing takes the walk back.
		StopAllCoroutines ();
		if (bossMover.IsPause)
		{
			bossMover.ResumeMoving ();
			TogglePauseAnimation ();
		}
		// Base death handling is put off until the walk to deadPosition completes.
		MakeBossMove (GetPathToPosition (deadPosition), () => {
			MakeBossDeath ();
		});
	}

	void MakeBossDeath ()
	{
		base.OnEnterDeathState ();

		// Unity's bool conversion is false for destroyed objects. IsActived is set first so that
		// an ally's damage guard, such as BossAllyTrump's, does not drop the killing blow.
		if (currenBossAlly)
		{
			currenBossAlly.IsActived = true;
			currenBossAlly.TakeDamage (currenBossAlly.maxHealth, new DamageExtraInfomation ());
		}
	}
}
