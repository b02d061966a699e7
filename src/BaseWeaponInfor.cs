/*
 * Holds one weapon's stats, ability flags and display sprites at one level, as filled in by the
 * weapon upgrader.
 */
using UnityEngine;

#region Using Declarations
#endregion

[SerializeField]
public  class BaseWeaponInfor : BaseInfor {
	public WEAPON_TYPE type;

	public float damage;

	public float fireRate;

	public int maxClip;

	public int ammoInClip;

	public float critChance;

	public bool isCriticalHitAbility;

	public bool isMultiEnemiesAbility;

	public bool isRadiusAbility;

	public DisplaySprites displaySprites;
}
