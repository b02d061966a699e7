/*
 * Adds attribute pricing, where cost grows linearly and is truncated to int: base gold 100,
 * multiplier 1.5 and level 2 give 100 × 3 × 1.5 = 450.
 */
using UnityEngine;

public abstract class BaseAttributeUpgrader<T> : BaseUpgrader<T> where T : BaseAttributeInfor
{
	public ATTRIBUTE_TYPE type;

	protected override T GetUpgradeInfor(T t, int level)
	{
		t = base.GetUpgradeInfor(t, level);
		t.Cost.gold = (int)(baseCost.gold * (level + 1) * multiplierCostForGold);
		t.Cost.ruby = (int)(baseCost.ruby * (level + 1) * multiplierCostForRuby);
		t.type = type;
		return t;
	}
}
