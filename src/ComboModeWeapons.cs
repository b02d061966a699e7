/*
 * Serializable loadout for one combo mode entry, grouping arrays of weapon, grenade, attribute,
 * bonus attribute and energy testing forms.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboModeWeapons
{
    [Header ("Weapons")]
    public WeaponTestingForm[] weaponTestingForms;
    public GrenadeTestingForm[] itemTestingForms;
    public AttributeTestingForm[] attributeTestingForms;
    public BonusAttributeTestingForm[] bonusAttributeTestingForms;
    public EnergyTestingForm[] itemVisionTestingForms;
}
