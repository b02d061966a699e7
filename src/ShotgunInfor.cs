/*
 * Weapon stats plus an attack distance and the number of bullets fired per shot.
 */
using UnityEngine;

public class ShotgunInfor : BaseWeaponInfor
{
	public float distanceAttack;
	public int oneShotBulletsNo;
}
