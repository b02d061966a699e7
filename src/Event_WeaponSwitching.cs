/*
 * An event parameter carrying the weapon being switched to.
 */
using UnityEngine;

public class Event_WeaponSwitching : IEventParameterBase
{
    public BaseWeapon weapon;
}
