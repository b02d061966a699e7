/*
 * Base for menu screens. It holds per-menu flags for destroying on close and disabling menus
 * beneath it, plus abstract visibility and back-button hooks.
 */
using DoozyUI;
using UnityEngine;

public abstract class Menu : MonoBehaviour
{
    
    [Tooltip("Destroy the Game Object when menu is closed (reduces memory usage)")]
    public bool DestroyWhenClosed = true;

    [Tooltip("Disable menus that are under this one in the stack")]
    public bool DisableMenusUnderneath = true;

    public abstract void OnMenuBecameVisible();

    public abstract void OnMenuBecameInvisible();

    public abstract void OnBackPressed();
}
