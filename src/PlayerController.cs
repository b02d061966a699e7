/*
 * Drives the player's aiming, firing, grenade throwing and damage as a state machine with gun,
 * grenade, dying and immortal states. Start hooks the loaded-game callback and event listeners. It
 * then waits in InitGears for the equipment container's item and gun lists before applying
 * barrier, health, shield and reload attributes. The gun state turns EasyTouch gestures into pivot
 * rotation and gun activation, while the grenade state shows an aim indicator and throws on
 * release. Health and Shield setters clamp and broadcast each change, and zero health enters the
 * dying state.
 */
using System;
using System.Collections;
using DG.Tweening;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using Gesture = HedgehogTeam.EasyTouch.Gesture;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Firebase.Analytics;

public class PlayerController : AbstractFSMBehaviour, ITutLearner {
	public ATTACK_MODE attackMode;

	public float maxHealth = GameConfig.Instance.defaultHealth;

	[Header("Camera shake")]
	public float shakeCameraAmplitude = 0.1f;
	public float shakeCameraDecay = 0.01f;

	public BaseWeapon activeGun;
	public GameObject activeItem;

	public Action OnPlayerDied;

	[Header("Player barries effect state")]
	public PlayerBarrier playerBarrier;
	public GameObject playerDefaultBarrie;

	[Header("Bloods")]
	public GameObject[] bloodExpPrefabs;
	public Transform positionCreateBlood;

	[Header("Smokes")]
	public Transform[] smokeEmiters;

	[Header("Item visions")] 
	public Transform positionSpawnFlashLight;
	
	private BaseState useGunState;
	private BaseState useGrenadeState;
	private BaseState dyingState;
	private BaseState immortalState;

	private Transform pivot;
	private Animator animator;
	private InGameWeaponList weaponController;
	private InGameItemList itemController;
	private GamePlayManager gamePlay;
	
	private int activeItemPos;
	private int activeGunPos;

	private CameraShake cameraShake;

	private float angleOffset = 0f;

	private GameObject currentItemUIObject;

	private float currentShield;
	private float maxShield;
	public Vector2 fingerOffset;
	public CONTROL_MODE controlMode;

	private bool _isHurt;
	private bool isGodMode;
	
	private float currentHealth = GameConfig.Instance.defaultHealth;

	public float Health {
		get { return currentHealth; }
		set {
			// Only the upper bound is clamped here; Hurt clamps at zero itself. With maxHealth 100
			// and health 80, setting 130 stores 100 and reports +20, while setting 50 reports -30
			// and marks the player hurt.
			var newHealth = Mathf.Min(value, maxHealth);
			var deltaHealth = newHealth - currentHealth;
			currentHealth = newHealth;
			GlobalEventsTrigger.TriggerEventOnPlayerHealthChange(maxHealth, currentHealth, deltaHealth);

			if (deltaHealth < 0)
			{
				IsHurt = true;
			}
		}
	}

	public Action<ITutLearner, TUT_TYPE> OnLearningCompleted { get; set; }

	public float Shield {
		get { return currentShield; }
		set {
			// MaxShield must be set first, as SetPlayerShield does, because the clamp uses it.
			// With MaxShield 40 and shield 10, setting 55 stores 40 and reports +30.
			var newShield = Mathf.Clamp(value, 0f, MaxShield);
			var deltaShield = newShield - currentShield;
			currentShield = newShield;
			GlobalEventsTrigger.TriggerEventOnPlayerShieldChange(MaxShield, currentShield, deltaShield);
		}
	}

	public float MaxShield {
		get { return maxShield; }
		set { maxShield = value; }
	}

	public bool IsHurt {
		get { return _isHurt; }
		set { _isHurt = value; }
	}

	public IEnumerator Start() {
		gamePlay = Finder.Instance.gamePlayerManager;
		// Assignment replaces any earlier handler. Once the game is loaded the player enters the
		// gun state, which starts touch handling.
		gamePlay.OnLoadedGame = HandleOnLoadedGame;

		// Aiming and throwing rotate and measure from this child, so a child named Pivot must
		// exist.
		pivot = transform.Find("Pivot");
		animator = GetComponent<Animator>();

		RegisterEvents();
		base.Start();

		// Barrier and attributes are applied only after the gear lists exist, because
		// ApplyAttributes changes reload intervals on the active guns.
		yield return StartCoroutine(InitGears());

		InitBarrier();
		ApplyAttributes();
		CacheData();
	}

	private void InitBarrier() {
		var attributeInfors = SingletonBehaviour<PlayerEquipmentContainer>.Instance.bonusAttributeInfors;
		foreach (var inf in attributeInfors) {
			if (inf is BarrierInfor) {
				playerBarrier.InitBarrier(((BarrierInfor)inf).barrierPrefab);
			}	
		}
	}

	private IEnumerator InitGears() {
		weaponController = FindObjectOfType<InGameWeaponList>();
		itemController = FindObjectOfType<InGameItemList>();

		// Waits one frame at a time until both lists are filled; if either stays null, the rest of
		// startup never runs.
		while (SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems == null ||
		       SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns == null) {
			yield return null;
		}
		string power_up_items = string.Empty;
		string weapon_equiped = string.Empty;
		if (itemController != null) {
			var gameObjects = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems;
			var items = new BaseGrenade[gameObjects.Length];
			for (var i = 0; i < gameObjects.Length; i++) {
				items[i] = gameObjects[i].GetComponent<BaseGrenade>();
				// The source item objects stay hidden; AttackByGrenade throws instantiated copies
				// of them.
				gameObjects[i].gameObject.SetActive(false);
				power_up_items += items[i].title + ",";
			}

			itemController.SetItemList(items);
		}

		if (weaponController != null) {
			var gameObjects = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns;
			var guns = new BaseWeapon[gameObjects.Length];
			for (var i = 0; i < gameObjects.Length; i++) {
				guns[i] = gameObjects[i].GetComponent<BaseWeapon>();
				guns[i].SetAmmoFirstTime();
				guns[i].gameObject.SetActive(false);
				weapon_equiped += guns[i].title + ",";
			}

			weaponController.SetWeaponList(guns);
			weaponController.Active(0);
		}

		var isPlayingInIntro = FindObjectOfType<IntroController>();
		// When an IntroController is in the scene, no level analytics are sent.
		if (isPlayingInIntro) yield break;

		OneTracker.Instance.SetUserProperty("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}");
		
		var parameters_startgame = new Parameter[] {
			new Parameter("weapon_equiped", weapon_equiped),
			new Parameter("power_up_items", power_up_items),
			new Parameter("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}"),
		};
		OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_START_GAME, PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel()), parameters_startgame);
	}

	private void ApplyAttributes() {
		var attributeInfors = SingletonBehaviour<PlayerEquipmentContainer>.Instance.attributeInfors;

		if (attributeInfors != null) {
			foreach (var inf in attributeInfors) {
				if (inf is HealthInfor) {
					// Base attributes replace both the maximum and the current value; bonuses
					// below are then added on top.
					SetPlayerHealth(((HealthInfor) inf).health);
				} else if (inf is ShieldInfor) {
					SetPlayerShield(((ShieldInfor) inf).shield);
				}
			}
		}

		//bonus attributes
		var bonusAttributeInfors = SingletonBehaviour<PlayerEquipmentContainer>.Instance.bonusAttributeInfors;

		if (bonusAttributeInfors == null || bonusAttributeInfors.Length == 0) {
			return;
		}

		var bonusHealth = 0f;
		var bonusShield = 0f;
		var decReloadTime = 0f;

		foreach (var inf in bonusAttributeInfors) {
			if (inf == null) {
				continue;
			}

			bonusHealth += inf.bonusHealth;
			bonusShield += inf.bonusShield;
			decReloadTime += inf.decreasingReloadingPercent;
		}

		SetPlayerHealth(Health + bonusHealth);
		SetPlayerShield(Shield + bonusShield);

		foreach (var weapon in SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns) {
			var w = weapon.GetComponent<BaseWeapon>();
			// Reload reductions add up across bonuses and scale each gun's interval: 0.2 and 0.1
			// give a factor of 0.7, and a total of 1 or more gives 0. This multiplies the existing
			// value, so each call shortens it again.
			w.intervalReloading *= Mathf.Max(1f - decReloadTime, 0);
		}
	}

	public void InitBarrier(BarrierInfor barrierInfor) {
		playerBarrier.InitBarrier(barrierInfor.barrierPrefab);
		// The new maximum is the current value plus the bonus. For example, health 80 of 100 plus
		// 20 gives 100 of 100, and 100 of 100 plus 20 gives 120 of 120.
		SetPlayerHealth(Health + barrierInfor.bonusHealth);
		SetPlayerShield(Shield + barrierInfor.bonusShield);
		ResetBarrier();
	}

	public void InitBarrier(GameObject barrieAppearPrefab) {
		playerBarrier.InitBarrier(barrieAppearPrefab);
		ResetBarrier();
	}

	private void CacheData() {
		if (cameraShake == null) {
			cameraShake = Camera.main.GetComponent<CameraShake>();
		}

		if (cameraShake == null) {
			// Adds a CameraShake to the main camera when none is found, so ShakeCamera has a
			// component to call.
			cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
		}
	}

	//register event
	private void RegisterEvents() {
		EventManager.Instance.AddListener<OnWeaponAttack>(OnWeaponAttack);
		EventManager.Instance.AddListener<OnSupportMissileCall>(OnSupportMissileCall);
	}

	private void RemoveEvents() {
		EventManager.Instance.RemoveListener<OnWeaponAttack>(OnWeaponAttack);
		EventManager.Instance.RemoveListener<OnSupportMissileCall>(OnSupportMissileCall);
	}

	private void OnWeaponAttack(OnWeaponAttack parameters) {
		if (attackMode == ATTACK_MODE.GUN) {
			// Gun attacks fire an animator trigger; any other mode sets the throwing flag instead.
			animator.SetTrigger("isFiring");
		} else {
			animator.SetBool("isThrowing", true);
		}
	}

	private float GetToAheadGunAngle(Gesture gesture) {
		var cPos = Camera.main.ScreenToWorldPoint(gesture.position);
		var dir = cPos - pivot.position;
		// Vector2.Angle is unsigned, from 0 to 180, so the sign is added below.
		var angle = Vector2.Angle(dir, pivot.up);
		
		//if the angle direction left to right, ref vector will has z = -1, else z = 1; 
		var refV = Vector3.Cross(dir, Vector3.up);
		// Cross(dir, up).z equals dir.x, so touches left of the pivot give negative angles. For
		// example, a touch up and to the left at 45 degrees returns -45.
		if (refV.z < 0) {
			angle = -angle;
		}

		return angle;
	}

	private void HandleOnLoadedGame() {
		SwitchState(useGunState);
	}

	public void SwitchGrenade(int index, GameObject uiButton) {
		if (index < 0 || index >= SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems.Length) {
			return;
		}
		
		activeItemPos = index;
		activeItem = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems[index];
		currentItemUIObject = uiButton;
		
		// State entry is skipped when already in the grenade state, so picking another slot
		// mid-aim only swaps the item and button.
		if (currentState != useGrenadeState) {
			SwitchState(useGrenadeState);
		}
	}

	public override void OnDestroy() {
		base.OnDestroy();
		OnPlayerDied = null;
		RemoveEvents();
		CancelInvoke();
	}

	public override void InitStates() {
		base.InitStates();
		dyingState = new BaseState("dying_state");
		useGrenadeState = new BaseState("use_grenade_state");
		useGunState = new BaseState("use_gun_state");
		immortalState = new BaseState("immortal_state");

		RegisterState(dyingState);
		RegisterState(useGrenadeState);
		RegisterState(useGunState);
		RegisterState(immortalState);

		// Dying and immortal states have no during handler, so no touch input is read while in
		// them.
		dyingState.OnEnterState = HandleOnEnterDyingState;
		
		useGunState.OnEnterState = HandleOnEnterUseGun;
		useGunState.OnExitState = HandleOnExitUseGun;
		useGunState.OnDuringState = HandleOnDuringUseGun;

		useGrenadeState.OnEnterState = HandleOnEnterUseGrenade;
		useGrenadeState.OnExitState = HandleOnExitUseGrenade;
		useGrenadeState.OnDuringState = HandleOnDuringGrenade;
	}

	private void HandleOnDuringGrenade() {
		Gesture gesture = EasyTouch.current;
		float radius = 2f;

		// While dragging over UI, the grenade's own button acts as a cancel area. Over it the
		// indicator is hidden; anywhere else the indicator follows the finger with radius 2.
		if (gesture.type == EasyTouch.EvtType.On_OverUIElement) {
			List<RaycastResult> results = UIUtilities.GetUIContainsScreenPos(gesture.position);
			
			if (results.Count > 0) {
				foreach (var r in results) {
					if (r.gameObject == currentItemUIObject) {
						InGameItemSlot slot = currentItemUIObject.GetComponent<InGameItemSlot>();
						
						if (slot != null) {
							slot.DeActive();
						}
						
						ToogleGrenadeIndicator(gesture, false, radius);

						return;
					}
				}
			}
			
			ToogleGrenadeIndicator(gesture, true, radius);
		}
		else if (gesture.type == EasyTouch.EvtType.On_UIElementTouchUp) {
			
			// Releasing over the grenade's own button cancels without throwing. Releasing anywhere
			// else throws at the finger. Both paths return to the gun state.
			List<RaycastResult> results = UIUtilities.GetUIContainsScreenPos(gesture.position);
			
			if (results.Count > 0) {
				foreach (var r in results) {
					if (r.gameObject == currentItemUIObject) {
						InGameItemSlot slot = currentItemUIObject.GetComponent<InGameItemSlot>();
						
						if (slot != null) {
							slot.DeActive();
						}
						
						SwitchState(useGunState);
						
						return;
					}
				}
			}
			
			ToogleGrenadeIndicator(gesture, false, radius);
			AttackByGrenade(gesture);
			SwitchState(useGunState);
		}		
	}

	private void HandleOnExitUseGrenade() {
	}

	private void HandleOnEnterUseGrenade() {
		attackMode = ATTACK_MODE.GRENADE;
	}

	private void HandleOnDuringUseGun() {
		Gesture gesture = EasyTouch.current;
		
		// The angle to the first touch point is stored so that MODE2 aiming in AttackByGun keeps
		// that offset while the finger moves.
		if (gesture.type == EasyTouch.EvtType.On_TouchStart) {
			angleOffset = GetToAheadGunAngle(gesture);
		}

		// Fires when finger 0 touches the ScreenTouch object or UI that is not a button; a touch
		// release deactivates the gun.
		if (IsSimpleTouchDown(gesture)) {
			AttackByGun(gesture);
		}
		else if(IsTouchDownUIExceptButton(gesture)) {
			AttackByGun(gesture);
		}
		else if (gesture.type == EasyTouch.EvtType.On_TouchUp || gesture.type == EasyTouch.EvtType.On_UIElementTouchUp) {
			if (activeGun != null && activeGun.IsActive) {
				activeGun.DeActive();
			}
		}
	}

	private void HandleOnExitUseGun() {
		
	}

	private void HandleOnEnterUseGun() {
		attackMode = ATTACK_MODE.GUN;
	}

	private void HandleOnEnterDyingState() {
		// The global dead event is raised even when nothing subscribes to OnPlayerDied.
		GlobalEventsTrigger.TriggerEventOnPlayerDead();
		
		if (OnPlayerDied == null) {
			return;
		}
		
		OnPlayerDied.Invoke();
	}

	private void AttackByGrenade(Gesture gesture) {
		var cPos = Camera.main.ScreenToWorldPoint(gesture.position);
		var dir = cPos - pivot.position;

		// LookRotation with forward as the z axis turns the pivot's up vector toward the target in
		// the 2D plane.
		pivot.rotation = Quaternion.LookRotation(Vector3.forward, dir);

		if (activeItemPos >= 0 && activeItem != null) {
			var item = Instantiate(activeItem);
			item.SetActive(true);
			item.transform.position = transform.position;

			var grenade = item.GetComponent<BaseGrenade>();
			var projectMover = item.GetComponent<NormalGrenadeMover>();
			// The copy starts at the player and flies to the touch's world point; the prefab must
			// carry both BaseGrenade and NormalGrenadeMover.
			projectMover.ToPosition = cPos;

			grenade.Active();

			itemController.PlayRecuperateEffect(activeItemPos, grenade.delay);

			// Clearing the slot index blocks further throws until SwitchGrenade selects an item
			// again.
			activeItemPos = -1;

			if (OnLearningCompleted != null) {
				FireOnLearningCompleted(TUT_TYPE.USE_GRENADE);
			}
		}
	}
	
	public void FireOnLearningCompleted(TUT_TYPE type)
	{
		StartCoroutine(FireOnLearningCompleted(0.2f, type));
	}

	private IEnumerator FireOnLearningCompleted(float delayTime, TUT_TYPE tutType)
	{
		// The subscriber is checked again after the 0.2 second wait.
		yield return new WaitForSeconds(delayTime);
		
		if (OnLearningCompleted != null)
		{
			OnLearningCompleted.Invoke(this, tutType);
		}
	}

	private void AttackByGun(Gesture gesture) {
		var cPos = Camera.main.ScreenToWorldPoint(gesture.position);
		// MODE1 aims at a point shifted by fingerOffset in screen pixels. MODE2 rotates the
		// direction by the angle stored at touch start, so dragging steers the gun relative to
		// where the touch began.
		if (controlMode == CONTROL_MODE.MODE1)
		{
			cPos = Camera.main.ScreenToWorldPoint(gesture.position + fingerOffset);
		}
		var dir = cPos - pivot.position;
		if (controlMode == CONTROL_MODE.MODE2)
		{
			dir = Quaternion.Euler(0, 0, angleOffset) * dir;
		}

		var r = Quaternion.LookRotation(Vector3.forward, dir);
		var eAngle = r.eulerAngles;
		eAngle.z = MathfLib.ClampAngleFromZero(eAngle.z, 90);
		pivot.rotation = Quaternion.Euler(eAngle);

		switch (GetFaceDirection()) {
			case FACE_DIRECTION.MIDDLE:
				animator.SetBool("isLeft", false);
				animator.SetBool("isRight", false);
				break;

			case FACE_DIRECTION.LEFT:
				animator.SetBool("isLeft", true);
				animator.SetBool("isRight", false);
				break;

			case FACE_DIRECTION.RIGHT:
				animator.SetBool("isLeft", false);
				animator.SetBool("isRight", true);
				break;
		}

		if (activeGun != null && !activeGun.IsActive) {
			activeGun.Active();
		}

		// Every firing frame with a tutorial listener set starts a delayed completion report.
		if (OnLearningCompleted != null) {
			FireOnLearningCompleted(TUT_TYPE.USE_WEAPON);
		}
	}

	public void ToogleGrenadeIndicator(Gesture gesture, bool isShow, float radius) {
		if (isShow) {
			var cPos = Camera.main.ScreenToWorldPoint(gesture.position);

			int itemIndex = 0;

			if (activeItemPos == 1) {
				itemIndex = activeItemPos;
			}
			
			// Needs activeItem to hold a BaseGrenade; SwitchGrenade sets it before the grenade
			// state is entered.
			GrenadeIndicator.Instance.Show(cPos, radius, activeItem.GetComponent<BaseGrenade>().grenadeType);
			
			return;
		}
		
		GrenadeIndicator.Instance.Hide();
	}

	public override void OnDrawGizmos() {
	}

	//<TUT-help touch start in any empty place for first time in load game
	private bool IsTouchDownUIExceptButton(Gesture gesture) {
		// Finger 0 over any UI element except a button counts as a firing touch, so empty UI areas
		// still shoot.
		if (gesture.type == EasyTouch.EvtType.On_OverUIElement && gesture.fingerIndex == 0 && !UIUtilities.IsButton(gesture.pickedUIElement)) {
			return true;
		}

		return false;
	}

	private bool IsSimpleTouchDown(Gesture gesture) {
		if (gesture.type == EasyTouch.EvtType.On_TouchDown && gesture.fingerIndex == 0 && gesture.pickedObject != null 
		                                                   && gesture.pickedObject.name.Equals("ScreenTouch")) {
			return true;
		}

		return false;
	}

	private bool IsSimpleTouchUp(Gesture gesture) {
		if (gesture.type == EasyTouch.EvtType.On_TouchUp && gesture.fingerIndex == 0 && gesture.pickedObject != null
		                                                 && gesture.pickedObject.name.Equals("ScreenTouch")) {
			return true;
		}

		return false;
	}

	private FACE_DIRECTION GetFaceDirection() {
		var gesture = EasyTouch.current;

		// Touches within 30 degrees of the pivot's up direction face middle. Beyond that, the sign
		// of the cross product's z picks right or left, and any other gesture gives middle.
		if (IsSimpleTouchDown(gesture) || IsTouchDownUIExceptButton(gesture)) {
			var cPos = Camera.main.ScreenToViewportPoint(gesture.position);
			var dir = cPos - pivot.position;
			var playerDir = pivot.TransformDirection(Vector3.up);

			float angle = Vector2.Angle(playerDir, dir);
			Vector3 refV = Vector3.Cross(playerDir, dir);

			if (Mathf.Abs(angle) > 30) {
				if (refV.z > 0) {
					return FACE_DIRECTION.RIGHT;
				}

				return FACE_DIRECTION.LEFT;
			}
		}

		return FACE_DIRECTION.MIDDLE;
	}

	//<EnemyBullets, BossTouch>
	public void Hurt(float damage) {
		// No damage is taken while dying, immortal or in god mode. This overload bypasses the
		// shield, and C# picks it for single-argument Hurt calls because it needs no default
		// argument.
		if (currentState == dyingState || currentState == immortalState || isGodMode) {
			return;
		}

		Health = Mathf.Max(Health - damage, 0);
		DoPlayerHurtEffect();

		if (Health <= 0 && currentState != dyingState) {
			SwitchState(dyingState);
		}
	}

	public void Hurt(float damage, float shieldPenetration = 0.5f) {
		if (currentState == dyingState || currentState == immortalState || isGodMode) {
			return;
		}

		// While any shield remains, only damage times penetration (limited to 0 through damage)
		// hits the shield, and health is untouched. Leftover damage does not carry over: damage 10
		// at 0.5 against shield 3 sets the shield to 0 and leaves health unchanged.
		if (Shield > 0) {
			float penetrationDamage = Mathf.Clamp(damage * shieldPenetration, 0, damage);
			Shield = Shield - penetrationDamage;
		} else {
			Health = Mathf.Max(Health - damage, 0);
		}

		DoPlayerHurtEffect();

		if (Health <= 0 && currentState != dyingState) {
			SwitchState(dyingState);
		}
	}

	private void DoPlayerHurtEffect() {
		ShakeCamera();
		PlaySoundHurt();
	}

	public void CreateBloodExp() {
		if (bloodExpPrefabs == null || bloodExpPrefabs.Length <= 0) {
			return;
		}

		// Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
		// picked.
		var bloodExp = SpawnerManager.Instance.Instantiate(bloodExpPrefabs[UnityEngine.Random.Range(0, bloodExpPrefabs.Length)]);
		bloodExp.transform.position = positionCreateBlood.position;
	}

	private void ShakeCamera() {
		// CacheData runs again so a shake component exists even if the cached one is gone or Start
		// has not reached CacheData yet.
		CacheData();
		cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1, 1, 0));
		
	}

	private void PlaySoundHurt() {
		SingletonBehaviour<SoundManager>.Instance.PlaySoundPlayerHurt();
	}

	public void CreateSmoke(Vector2 attackerPosition) {
		// The emitter nearest the attacker must carry a SmokeEmiter component.
		Transform nearestTransform = HA_SpaceHelper.Instance.GetNearestTransform(attackerPosition, smokeEmiters);
		nearestTransform.GetComponent<SmokeEmiter>().Emit();
	}

	public void SwitchGun(int index) {
		// Grenade mode is dropped even when the index is rejected below; the FSM state is not
		// changed.
		if (attackMode == ATTACK_MODE.GRENADE) {
			attackMode = ATTACK_MODE.GUN;
		}

		if (index < 0 || index >= SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns.Length) {
			return;
		}

		var playerGun = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns[index];

		if (playerGun == null) {
			return;
		}

		activeGunPos = index;

		if (activeGun == null) {
			if (!playerGun.activeInHierarchy) {
				playerGun.SetActive(true);
			}

			activeGun = playerGun.GetComponent<BaseWeapon>();
			GlobalEventsTrigger.OnSwitchGunTrigger(activeGun);
			activeGun.CheckAmmo();
		} else {
			// The previous gun is hidden and deactivated only when it is active in the hierarchy.
			// The new gun is then shown, its ammo checked and the switch broadcast.
			if (activeGun.gameObject.activeInHierarchy) {
				activeGun.gameObject.SetActive(false);
				activeGun.DeActive();
			}

			if (!playerGun.activeInHierarchy) {
				playerGun.SetActive(true);
			}

			activeGun = playerGun.GetComponent<BaseWeapon>();
			activeGun.CheckAmmo();
			GlobalEventsTrigger.OnSwitchGunTrigger(activeGun);
		}
	}

	public void Revive(float bonusHealth, float reviveAmmoPercent) {
		SwitchState(useGunState);

		// maxHealth becomes the bonus itself, then health is raised by the bonus and clamped. From
		// 0 with bonus 50 the player has 50 of 50, and from 30 with bonus 50 also 50 of 50.
		maxHealth = bonusHealth;
		Health = Mathf.Min(maxHealth, Health + bonusHealth);
		ResetBarrier();

		var guns = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns;

		foreach (var g in guns) {
			g.GetComponent<BaseWeapon>().AddReviveAmmoByPercent(reviveAmmoPercent);
		}
	}

	public void StopPlayerAndGun() {
		animator.Rebind();

		if (activeGun == null) {
			return;
		}

		activeGun.ResetAnimator();
		activeGun.DeActive();
	}

	private void ResetBarrier() {
		playerBarrier.ResetBarie();
	}

	public override void Update() {
		base.Update();
	}

	public void SetPlayerHealth(float amount) {
		// The maximum is set before the current value so the clamp in Health uses the new limit.
		// Lowering the value, for example from 100 to 60, reports a negative delta and marks the
		// player hurt.
		maxHealth = amount;
		Health = amount;
	}

	public void AddHealth(float amount) {
		if (currentState == dyingState) {
			return;
		}

		// Adding goes through Health, so the result is capped at maxHealth.
		Health += amount;
	}

	public void SetActiveGodMod(bool active) {
		isGodMode = active;
	}

	public void SetPlayerShield(float amount) {
		MaxShield = amount;
		Shield = amount;
	}

	public void PlayAnimationVictory() {
		animator.Play("player_victory",-1, 0);
	}

	public void ReloadWeapon() {
		if (!Finder.Instance.gamePlayerManager.IsPlaying()) {
			return;
		}

		// Requires a selected gun; nothing reloads while the game manager is not playing.
		activeGun.ForceReload();
	}

	
	void OnSupportMissileCall(OnSupportMissileCall eventparam)
	{
		if (eventparam != null)
		{
			if (!eventparam.isCompleted)
			{
				// The immortal state makes Hurt ignore damage while the support missile runs. On
				// completion the player returns to the gun state from whatever state it is in.
				SwitchState(immortalState);
			}
			else
			{
				SwitchState(useGunState);
			}
		}
	}
}
