/*
 * Upgrader of the AK47, read by its own level and unlock keys; any level's information is a new
 * BaseWeaponInfor passed through GetUpgradeInfor.
 */
using UnityEngine;

public class AK47Upgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}

	protected override void InitKeys()
	{
		levelKey = "AK47_LEVEL";
		unlocKey = "AK47_UNLOCK";
	}

	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new BaseWeaponInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}
}
