/*
 * Builds ShotgunInfor from the shared weapon upgrade values plus two fixed shotgun values.
 */
using UnityEngine;

public class ShotGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	[Header("Special")]
	public float baseDistanceAttack;
	public int baseOneShotBulletsNo;

	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new ShotgunInfor();
		t = GetUpgradeInfor(t, level);
		(t as ShotgunInfor).distanceAttack = baseDistanceAttack;
		(t as ShotgunInfor).oneShotBulletsNo = baseOneShotBulletsNo;
		return t;
	}
	
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}

	protected override void InitKeys()
	{
		levelKey =WeaponLevelSaveKey.SHOTGUN_LEVEL.ToString();
		unlocKey = "SHOTGUN_UNLOCK";
	}
}
