/*
 * Base ammo widget whose two ShowProgress overloads do nothing until a subclass overrides them.
 */
using UnityEngine;

public class AmmoUIProgress : MonoBehaviour
{
	public virtual void ShowProgress(float progress)
	{

	}

	public virtual void ShowProgress(float progress, int clip)
	{

	}
}
