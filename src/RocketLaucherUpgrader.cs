/*
 * Builds RocketLaucherInfor from the shared weapon upgrade values plus a radius.
 */
using UnityEngine;

public class RocketLaucherUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	[Header("Radius")]
	public float baseRadius;

	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new RocketLaucherInfor();
		t = GetUpgradeInfor(t, level);
		(t as RocketLaucherInfor).radius = baseRadius;
		return t;
	}
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}
	protected override void InitKeys()
	{
		levelKey = WeaponLevelSaveKey.ROCKET_LEVEL.ToString();
		unlocKey = "ROCKET_UNLOCK";
	}
}
