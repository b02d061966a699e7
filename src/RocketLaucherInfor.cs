/*
 * Weapon stats plus a radius set by RocketLaucherUpgrader.
 */
using UnityEngine;

public class RocketLaucherInfor : BaseWeaponInfor
{
	public float radius;
}
