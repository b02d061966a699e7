// Stand-in for EasyTouch: HedgehogTeam.EasyTouch.EasyTouch (touches raised by the example and tests, one gesture a frame through EasyTouch.current) (not the real library).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public enum EvtType
        {
            None,
            On_TouchStart,
            On_TouchDown,
            On_TouchUp,
            On_OverUIElement,
            On_UIElementTouchUp
        }

        static EasyTouch component;

        bool touchEnabled = true;

        public static EasyTouch instance
        {
            get
            {
                if (component == null)
                {
                    component = new GameObject("EasyTouch").AddComponent<EasyTouch>();
                }
                return component;
            }
        }

        public static Gesture current
        {
            get { return EasyTouchRunner.Current(); }
        }

        void Awake()
        {
            component = this;
        }

        public static void SetEnabled(bool enable)
        {
            instance.touchEnabled = enable;
        }

        internal bool Delivers
        {
            get { return enabled && touchEnabled && gameObject.activeInHierarchy; }
        }

        // stand-in only: a finger held at a screen point for some seconds (a tap is a short one)
        public static void Touch(Vector2 screenPoint, float seconds)
        {
            EasyTouchRunner.Queue(screenPoint, screenPoint, seconds);
        }

        // stand-in only: a finger moved from one screen point to another over some seconds
        public static void Drag(Vector2 from, Vector2 to, float seconds)
        {
            EasyTouchRunner.Queue(from, to, seconds);
        }
    }
}
