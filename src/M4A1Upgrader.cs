/*
 * M4A1 stats come from the shared weapon upgrade rules alone; this class only supplies the result
 * type and save keys.
 */
using UnityEngine;

public class M4A1Upgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}

	protected override void InitKeys()
	{
		levelKey = WeaponLevelSaveKey.M4A1_LEVEL.ToString();
		unlocKey = "M4A1_UNLOCK";
	}
	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new M4A1Infor();
		t = GetUpgradeInfor(t, level);
		return t;
	}
}
