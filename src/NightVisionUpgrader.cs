/*
 * Night vision stats are the shared vision upgrade values, unchanged.
 */
using UnityEngine;

public class NightVisionUpgrader : BaseItemVisionUpgrader
{
	public override BaseItemVisionInformation GetInfor(int level)
	{
		BaseItemVisionInformation t = new NightVisionInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}
}
