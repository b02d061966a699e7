/*
 * Weapon stats plus a bonusZombies count set by MiniGunUpgrader.
 */
using UnityEngine;

public class MiniGunInfor : BaseWeaponInfor {
	public int bonusZombies;
}
