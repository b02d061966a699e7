/*
 * Weapon stats type for the M4A1, adding no fields of its own.
 */
using UnityEngine;

public class M4A1Infor : BaseWeaponInfor
{

}
