/*
 * Computes a weapon's stats for a given level and builds a configured weapon object from them. The
 * level math follows the item upgrader's pattern: linear cost, compounded damage, crit chance and
 * clip ammo, and fire rate compounding downward. A cached last result turns ascending requests
 * into a one-step update. BuildWeaponObject spawns the prefab under the player equipment container
 * and copies the chosen level's stats onto its BaseWeapon component.
 */
#region Using Declarations

using UnityEngine;

#endregion

public abstract class BaseWeaponUpgrader<T> : BaseUpgrader<T> where T : BaseWeaponInfor {
	[Header("Damage")]
	public float damPercentPlus = 0.01f;
	public float baseDamage = 100f;

	[Header("Fire Rate")]
	public float baseFirerate;

	public float fireRatePercentDecrease;

	public int baseMaxClip = 10;

	[Header("Max Ammor")]
	public float maxAmorPercentPlus;

	public int baseAmmoInClip;

	[Header("Crit Chance")]
	public float critChancePercentPlus;

	public float baseCritChance;

	[Header("Display Sprites")]
	public DisplaySprites[] displaySpritesList;

	[Header("Others")]
	public bool isCriticalHitAbility;

	public bool isMultiEnemiesAbility;

	public bool isRadiusAbility;

	public WEAPON_TYPE type;

	[Header("Prefab")]
	public GameObject weaponPrefab;

	private float currentDam;

	private float currentCritChance;

	private OpCoin currentCost;

	private float currentFirerate;

	private float currentMaxAmor;

    protected BaseWeaponInfor lastInfor;

    /// <summary>
    /// Runs the shared key setup and load first, then seeds the current-value fields from the base
    /// values.
    /// </summary>
    protected virtual void Start() {
		base.Start();
		this.currentCost = this.baseCost;
		this.currentDam = this.baseDamage;
		this.currentFirerate = this.baseFirerate;
		this.currentCritChance = this.baseCritChance;
	}

	/// <summary>
	/// Type and ability flags are copied before the level check, so they are set even when a
	/// negative level logs an error and returns default.
	/// </summary>
	protected override T GetUpgradeInfor(T t, int level) {
		t.type = type;
		t.isUnlock = isUnlock;
		t.maxLevel = maxLevel;
		t.isCriticalHitAbility = this.isCriticalHitAbility;
		t.isMultiEnemiesAbility = this.isMultiEnemiesAbility;
		t.isRadiusAbility = this.isRadiusAbility;
		if (level < 0) {
			Debug.LogError("level must be greater or equal zero!" + level);
			return default(T);
		} else if (level == 0) {
			t.title = this.title;
			t.level = level;
			t.Cost.gold = (int)(baseCost.gold * (level + 1) * multiplierCostForGold);
			t.Cost.ruby = (int)(baseCost.ruby * (level + 1) * multiplierCostForRuby);
			t.costToUnlock = costToUnlock;
			t.damage = baseDamage;
			t.fireRate = baseFirerate;
			t.critChance = baseCritChance;
			t.ammoInClip = baseAmmoInClip;
			t.maxClip = this.baseMaxClip;
			if (this.displaySpritesList.Length > 0) {
				t.displaySprites = this.displaySpritesList [0];
			}
			this.lastInfor = t;
			return t;
		} else {
			t.title = this.title;
			t.level = level;
			t.Cost.gold = (int)(baseCost.gold * (level + 1) * multiplierCostForGold);
			t.Cost.ruby = (int)(baseCost.ruby * (level + 1) * multiplierCostForRuby);
			t.costToUnlock = costToUnlock;
			// maxClip stays at its base value at every level; only ammoInClip grows.
			t.maxClip = this.baseMaxClip;
			// Fast path when the cached result is the level just below: each stat advances one
			// step from it.
			if (this.lastInfor != null && this.lastInfor.level == level - 1) {
				t.damage = this.lastInfor.damage * (1 + damPercentPlus);
				t.fireRate = this.lastInfor.fireRate * (1 - fireRatePercentDecrease);
				// Truncated to int at each step: from 10 at a rate of 0.05, 10.5 becomes 10 again,
				// so small rates leave the ammo count unchanged.
				t.ammoInClip = (int)(this.lastInfor.ammoInClip * (1 + this.maxAmorPercentPlus));
				t.critChance = this.lastInfor.critChance * (1 + this.critChancePercentPlus);
				if (this.displaySpritesList.Length > 0) {
					// Sprite choice: the last entry for levels at or past the list length, else
					// the entry whose level field matches, else the first entry.
					if (level >= this.displaySpritesList.Length) {
						t.displaySprites = this.displaySpritesList[this.displaySpritesList.Length - 1];
					} else {
						int index = -1;
						for (int i = 0; i < this.displaySpritesList.Length; i++) {
							if (this.displaySpritesList [i].level == level) {
								index = i;
								break;
							}
						}
						if (index == -1) {
							t.displaySprites = this.displaySpritesList [0];
						} else {
							t.displaySprites = this.displaySpritesList [index];
						}
					}
				}
				this.lastInfor = t;
				return t;
			} else {
				// Slow path: compound from the base values once per level, so damage 100 at 0.01
				// reaches about 102.01 at level 2, and a fire rate of 1 at 0.1 drops to 0.81.
				t.damage = this.baseDamage;
				t.fireRate = this.baseFirerate;
				t.ammoInClip = this.baseAmmoInClip;
				t.critChance = this.baseCritChance;
				for (int i = 1; i <= level; i++) {
					t.damage *= 1 + this.damPercentPlus;
					t.fireRate *= 1 - this.fireRatePercentDecrease;
					t.ammoInClip = (int)(t.ammoInClip * (1 + this.maxAmorPercentPlus));
					t.critChance *= 1 + this.critChancePercentPlus;
					this.lastInfor = t;
				}
				if (this.displaySpritesList.Length > 0) {
					if (level >= this.displaySpritesList.Length) {
						t.displaySprites = this.displaySpritesList[this.displaySpritesList.Length - 1];
					} else {
						int index = -1;
						for (int i = 0; i < this.displaySpritesList.Length; i++) {
							if (this.displaySpritesList [i].level == level) {
								index = i;
								break;
							}
						}
						if (index == -1) {
							t.displaySprites = this.displaySpritesList [0];
						} else {
							t.displaySprites = this.displaySpritesList [index];
						}
					}
				}
				this.lastInfor = t;
				return t;
			}
		}
	}

	/// <summary>
	/// Logs and returns null when the prefab or either singleton is missing; a negative level uses
	/// the saved current level, any other the given one.
	/// </summary>
	public virtual GameObject BuildWeaponObject(int level = -1) {
		if (this.weaponPrefab == null || SpawnerManager.Instance == null || PlayerEquipmentContainer.Instance == null) {
			Debug.LogError("Can't create object because the input is not qualified.");
			return null;
		} else {
			// Spawned at (-100, -100, 0) under the equipment container.
			GameObject o = SpawnerManager.Instance.Instantiate(this.weaponPrefab, PlayerEquipmentContainer.Instance.transform, new Vector3(-100f, -100f, 0));
			BaseWeapon weapon = o.GetComponent<BaseWeapon>();
			BaseWeaponInfor info = null;
			if (level < 0) {
				info = this.GetCurrentInfor();
			} else {
				info = GetInfor(level);
			}
			// The prefab must carry a BaseWeapon component, or these assignments throw; the
			// weapon's type comes from this upgrader rather than from the info.
			weapon.title = info.title;
			weapon.damage = info.damage;
			weapon.fireRate = info.fireRate;
			weapon.criticalChance = info.critChance;
			weapon.maxClip = info.maxClip;
			weapon.ammoInClip = info.ammoInClip;
			weapon.displaySprites = info.displaySprites;
			weapon.type = this.type;
			o.transform.parent = PlayerEquipmentContainer.Instance.transform;
			return o;
		}
	}

	protected virtual void Update() {
	}
}
