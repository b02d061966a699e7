/*
 * Builds a BarrierInfor for a level: the base bonus values come first, then the prefab from the
 * first entry whose level matches exactly.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BarrierUpgrader : BaseBonusAttributeUpgrader
{
	[Reorderable]
	public BarrierLevelInfor[] barrierLevelInfors;
	
	public override BaseBonusAttributeInfor GetInfor(int level)
	{
		BaseBonusAttributeInfor t = new BarrierInfor();
		t = GetUpgradeInfor(t, level);
		return t;
	}

	protected override BaseBonusAttributeInfor GetUpgradeInfor(BaseBonusAttributeInfor t, int level)
	{
		t = base.GetUpgradeInfor(t, level);
		for (int i = 0; i < barrierLevelInfors.Length; i++)
		{
			if (barrierLevelInfors[i].level == level)
			{
				(t as BarrierInfor).barrierPrefab = barrierLevelInfors[i].barrierPrefab;
				break;
			}
		}

		// With no match, levels at or below zero take the first entry's prefab and higher levels
		// take the last entry's; for example, level 9 with entries for levels 1 to 3 gets the last
		// entry's prefab.
		if ((t as BarrierInfor).barrierPrefab == null && barrierLevelInfors.Length > 0)
		{
			if (level <= 0)
			{
				(t as BarrierInfor).barrierPrefab = barrierLevelInfors[0].barrierPrefab;
			}
			else
			{
				(t as BarrierInfor).barrierPrefab = barrierLevelInfors[barrierLevelInfors.Length - 1].barrierPrefab;
			}
		}
		return t;
	}

	protected override void InitKeys()
	{
		// Both save keys are prefixed with type, so each type keeps separate values.
		levelKey = type + "_BARRIER_LEVEL";
		unlocKey = type + "_BARRIER_UNLOCK";
	}
}
