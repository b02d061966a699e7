/*
 * Computes blade gun stats per level and copies the child blade total onto a built
 * Weapon_SawBlade, if the object has one.
 */
using UnityEngine;

public class BladeGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
{
	[Header("Blade Gun Attributes")]
	public float baseChildBladeCreated;
	public float baseChildBladePercentIncreasing = 0.1f;
	
	public override BaseWeaponInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}
	public override BaseWeaponInfor GetInfor(int level)
	{
		BaseWeaponInfor t = new BladeGunInfor();
		t = GetUpgradeInfor(t, level);
		(t as BladeGunInfor).totalChildBladeCreated = baseChildBladeCreated;
		// The total compounds per level: base 4 with 0.1 gives 4 × 1.1^level, so 4.84 at level 2;
		// levels at or below zero keep the base.
		for (int i = 1; i <= level; i++)
		{
			(t as BladeGunInfor).totalChildBladeCreated *= 1 + baseChildBladePercentIncreasing;
		}
		return t;
	}
    public override GameObject BuildWeaponObject(int level = -1)
    {
        GameObject go = base.BuildWeaponObject(level);
        // The default level of -1 means the current level; any level of zero or more replaces it,
        // matching what base.BuildWeaponObject was given.
        var curInfor = this.GetCurrentInfor() as BladeGunInfor;
        if (level >= 0)
        {
            curInfor = this.GetInfor(level) as BladeGunInfor;
        }
        if(go == null)
        {
            return null;
        }
        // Objects without a Weapon_SawBlade are returned unchanged.
        if(go.GetComponent<Weapon_SawBlade>() != null)
        {
            go.GetComponent<Weapon_SawBlade>().totalBladeGunChildCreated = curInfor.totalChildBladeCreated;
        }
        return go; 
    }

    protected override void InitKeys()
	{
		levelKey = WeaponLevelSaveKey.BLAKE_KEY.ToString();
		unlocKey = "BLADE_UNLOCK";
	}
}
