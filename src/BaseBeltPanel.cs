/*
 * Abstract panel contract: subclasses define activation, deactivation and how a progress value is
 * shown.
 */
using UnityEngine;

public abstract class BaseBeltPanel : MonoBehaviour
{
	public abstract void Active();
	public abstract void DeActive();
	public abstract void ShowProgress(float progress);
}
