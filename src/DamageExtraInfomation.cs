/*
 * Pairs the weapon that dealt damage with the type of its source, as extra damage details.
 */
using UnityEngine;

public class DamageExtraInfomation{
    public DamageableWeapon damageByWeapon;
    public DamagedByType damageByType;
}
