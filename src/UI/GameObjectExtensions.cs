/*
 * Destroys every child of a GameObject; Destroy is deferred, so the children remain until the end
 * of the frame.
 */
using UnityEngine;

namespace UI
{
    public static class GameObjectExtensions
    {
        public static void RemoveAllChild(this GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform)
            {
                Object.Destroy(child.gameObject);
            }
        }
    }
}
