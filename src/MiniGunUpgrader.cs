/*
 * Builds MiniGunInfor from the shared weapon upgrade values and a fixed bonus zombie count.
 */
using UnityEngine;

public class MiniGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header("Special")]
	public int baseBonusZombies;

	public override BaseWeaponInfor GetInfor (int level)
	{
		BaseWeaponInfor t = new MiniGunInfor ();
		t = GetUpgradeInfor (t, level);
		(t as MiniGunInfor).bonusZombies = baseBonusZombies;
		return t; 
	}
	public override BaseWeaponInfor GetCurrentInfor() {
		return GetInfor (currentLevel);
	}
	protected override void InitKeys() {
		levelKey = WeaponLevelSaveKey.MINIGUN_LEVEL.ToString ();
		unlocKey = "MINI_UNLOCK";
	}
}
