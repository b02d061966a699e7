/*
 * Shows or hides its own game object on request.
 */
using UnityEngine;

public class WeaponSpecialSkillItem : MonoBehaviour
{
	public void Enable(bool isEnable)
	{
		gameObject.SetActive(isEnable);
	}
}
