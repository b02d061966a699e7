using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bonus player's uly more clips. This item is include bonus clip and ammo in clip in float percent value!
/// </summary>
public class AmmoDroppingItem : DroppingItem
{
	public float bonusClipPercent = 0f;
    public float bonusAmmoInClipPercent = 0;

	void Awake ()
	{
		droppingItem = DROPPING_ITEM.AMMO;
	}

    protected override void OnEnable ()
    {
        base.OnEnable ();

        GameObject[] activeGuns = PlayerEquipmentContainer.Instance.activeGuns;

        List<BaseWeapon> weaponList = new List<BaseWeapon> ();

        foreach (var item in activeGuns) {
            BaseWeapon weapon = item.GetComponent<BaseWeapon> ();

            if (weapon == null) {
                continue;
            }

            if (weapon is Weapon_M4A1) {
                continue; // Không bonus cho M4!
            }

            if (weapon is Weapon_Rocket || weapon is Weapon_SawBlade) { // Tăng số đạn trong magazin cho vũ khí đặc biệt.
                
                int bonusAmmoInClip = Mathf.Max ((int)(weapon.ammoInClip * bonusAmmoInClipPercent),1);
                weapon.AddBonusAmmoInClip (bonusAmmoInClip);

            } else { // Tăng thêm số clip
                int bonusClip = Mathf.Max ((int)(weapon.maxClip * bonusClipPercent),1);
                weapon.AddBonusAmmoClip (bonusClip);
            }
        }
    }

    public override void Use ()
	{
        base.Use ();	
	}
}
