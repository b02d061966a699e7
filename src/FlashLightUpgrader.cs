/*
 * Extends vision item stats with flashlight reach and width, both scaling with level.
 */
using UnityEngine;

public class FlashLightUpgrader : BaseItemVisionUpgrader
{
	[Header("FlashLightUpgrader")]
	public float increasingFlashLightFar = 0.1f;
	public float increasingFlashLightWidth = 0.1f;
	public float baseFlashLightFar = 10;
	public float baseFlashLightWidth = 10;

	public override BaseItemVisionInformation GetInfor(int level)
	{
		BaseItemVisionInformation t = new ItemFlashLightInformation();
		t = GetUpgradeInfor(t, level);
		ItemFlashLightInformation infor = (t as ItemFlashLightInformation);
		infor.flashLightFar = baseFlashLightFar;
		infor.flashLightWidth = baseFlashLightWidth;
		// Both values compound per level: far 10 with 0.1 gives 10 × 1.1^level, so 12.1 at level
		// 2, and levels at or below zero keep the base.
		for (int i = 1; i <= level; i++)
		{
			infor.flashLightFar *= 1 + increasingFlashLightFar;
			infor.flashLightWidth *= 1 + increasingFlashLightWidth;
		}
		return t;
	}
}
