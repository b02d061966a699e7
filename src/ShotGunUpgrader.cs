using UnityEngine;

public class ShotGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	[Header("Special")]
	public float baseDistanceAttack;
	public int baseOneShotBulletsNo;

	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new BaseWeaponInfor();
		t = GetUpgradeInfor(t, level);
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
