/*
 * Reload time uses the plain attribute stats and pricing, stored under its own save keys.
 */
using UnityEngine;

public class ReloadingTimeUpgrader : BaseAttributeUpgrader<BaseAttributeInfor>
{
	public override BaseAttributeInfor GetInfor(int level)
	{
		BaseAttributeInfor t = new BaseAttributeInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}

	protected override void InitKeys()
	{
		levelKey = "RELOAD_TIME_LEVEL";
		unlocKey = "RELOAD_TIME_UNLOCK";
	}
}
