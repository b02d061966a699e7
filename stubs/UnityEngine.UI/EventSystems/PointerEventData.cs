// Stand-in for the Unity engine: UnityEngine.EventSystems.PointerEventData (not the real engine).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
