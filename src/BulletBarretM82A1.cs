/*
 * A straight bullet that copies the hit-explosion chance, damage and radius from the Barret weapon
 * into its base fields, where BulletFeatureHitExplosion reads them.
 */
using UnityEngine;

public class BulletBarretM82A1 : BulletStraight
{
    public override void SetAttributes(BaseWeapon baseWeapon)
    {
        base.SetAttributes(baseWeapon);

        Weapon_Barret_M82A1 wBarretM = (Weapon_Barret_M82A1)baseWeapon;
        hitExplosionDamage = wBarretM.hitExplosionDamage;
        hitExplosionRadius = wBarretM.hitExplosionRadius;
        hitExplosionChance = wBarretM.hitExplosionChance;
    }


}
