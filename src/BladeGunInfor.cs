/*
 * Weapon stats plus the child blade total computed by BladeGunUpgrader.
 */
using UnityEngine;

public class BladeGunInfor : BaseWeaponInfor
{
	public float totalChildBladeCreated;
}
