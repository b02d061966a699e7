/*
 * Builds ChainSawInfor from the shared weapon upgrade values, and both current-level and per-level
 * queries go through GetChainsawUpgradeInfor.
 */
using UnityEngine;

public class ChainsawUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	[Header("Special")]
	public float baseRadiusCone;
	public float baseDistanceAttack;

	public BaseWeaponInfor GetChainsawUpgradeInfor(int level)
	{
		BaseWeaponInfor t = new ChainSawInfor();
		t = GetUpgradeInfor(t, level);
		(t as ChainSawInfor).radiusCone = baseRadiusCone;
		(t as ChainSawInfor).distanceAttack = baseDistanceAttack;
		return t; 
	}
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetChainsawUpgradeInfor(currentLevel);
	}
	public override BaseWeaponInfor GetInfor(int level)
	{
		return GetChainsawUpgradeInfor(level);
	}

	protected override void InitKeys()
	{
		levelKey = WeaponLevelSaveKey.CHAINSAW_LEVEL.ToString();
		unlocKey = "CHAINSAW_UNLOCK";
	}
}
