/*
 * An event parameter carrying the weapon whose ammo changed.
 */
using UnityEngine;

public class Event_WeaponChangedAmmo : IEventParameterBase
{
    public BaseWeapon weapon;
}
