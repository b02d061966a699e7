/*
 * Toggles three optional skill indicators, all turned off at Start; each setter ignores an
 * indicator that is not assigned.
 */
using UnityEngine;

public class WeaponSpecialSkillPanel : MonoBehaviour
{
	
	[SerializeField]
	WeaponSpecialSkillItem criticalHit;

	[SerializeField]
	WeaponSpecialSkillItem multiEnemies;

	[SerializeField]
	WeaponSpecialSkillItem radius;

	void Start()
	{
		// Every indicator starts hidden until a caller enables it.
		DeActiveAll();
	}

	public void DeActiveAll()
	{
		CriticalHitEnable(false);
		MultiEnemiesEnable(false);
		RadiusEnable(false);
	}

	public void CriticalHitEnable(bool isEnable)
	{
		if (criticalHit != null) {
			criticalHit.Enable(isEnable);
		}
	}

	public void MultiEnemiesEnable(bool isEnable)
	{
		if (multiEnemies != null) {
			multiEnemies.Enable(isEnable);
		}
	}

	public void RadiusEnable(bool isEnable)
	{
		if (radius != null) {
			radius.Enable(isEnable);
		}
	}
}
