/*
 * Flame gun stats come entirely from the shared weapon upgrade rules; only the result type and
 * save keys are specific to it.
 */
using UnityEngine;

public class FlameGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}

	protected override void InitKeys()
	{
		levelKey = WeaponLevelSaveKey.FLAME_LEVEL.ToString();
		unlocKey = "FLAME_UNLOCK";
	}
	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new FlameGunInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}
}
