using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UIUtilities
{
    /// <summary>
    /// UI objects under a screen position, front first.
    /// </summary>
    public static List<RaycastResult> GetUIContainsScreenPos(Vector2 screenPosition)
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = screenPosition;

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);
        return results;
    }

    /// <summary>
    /// Whether the UI object is a button or a part of one (its label, icon...).
    /// </summary>
    public static bool IsButton(GameObject uiObject)
    {
        return uiObject.transform.GetComponentInParent<Button>() != null;
    }
}
