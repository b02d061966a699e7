/*
 * Pairs a weapon prefab with its upgrader and reads weapon info from the upgrader. A negative
 * level gives the current info, and any other level gives that level's info.
 */
using UnityEngine;

internal class WeaponCreator {
	public GameObject weaponPrefab;

	public BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader;

	public WeaponCreator(GameObject weaponPrefab, BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader) {
        this.weaponPrefab = weaponPrefab;
        this.weaponUpgrader = weaponUpgrader;
    }

	public BaseWeaponInfor GetWeaponInfor(int level = -1)
	{
	    BaseWeaponInfor info = null;
	    if (level < 0)
	    {
	        info = weaponUpgrader.GetCurrentInfor();
	    }
	    else
	    {
	        info = weaponUpgrader.GetInfor(level);
	    }
	    return info;
	}
}
