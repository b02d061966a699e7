/*
 * Meteor item stats come from the shared item upgrade rules; only the save keys and result type
 * are set here.
 */
using UnityEngine;

public class MeteorItemUpgrader : BaseItemUpgrader<MeteorItemInfor>
{
	public override MeteorItemInfor GetCurrentInfor()
	{
		return GetInfor(currentLevel);
	}
	public override MeteorItemInfor GetInfor(int level)
	{
		MeteorItemInfor t = new MeteorItemInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}

	protected override void InitKeys()
	{
		levelKey = "METEO_LEVEL";
		unlocKey = "METEO_UNLOCK";
	}
}
