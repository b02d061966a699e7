/*
 * Abstract dialog base: subclasses respond to becoming visible and to the back action. It also
 * exposes a DestroyWhenClosed flag.
 */
using DoozyUI;
using UnityEngine;

public abstract class Dialog : MonoBehaviour
{
	
	[Tooltip("Destroy the Game Object when dialog is closed (reduces memory usage)")]
	public bool DestroyWhenClosed = true;

	public abstract void OnDialogBecameVisible();

	public abstract void OnBackPressed();
}
