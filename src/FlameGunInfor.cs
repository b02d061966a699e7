/*
 * Weapon stats type for the flame gun, adding no fields.
 */
using UnityEngine;

public class FlameGunInfor : BaseWeaponInfor
{

}
