/*
 * Weapon stats plus a cone radius and an attack distance.
 */
using UnityEngine;

public class ChainSawInfor : BaseWeaponInfor
{
	public float radiusCone;
	public float distanceAttack;
}
