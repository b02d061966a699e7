// Stand-in for the Unity engine: UnityEngine.EventSystems.RaycastResult (not the real engine).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }
}
