// Stand-in for EasyTouch: the hidden per-frame runner that plays queued touches and finds what lies under the finger (2D cast, UI raycast) (not the real library).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    // stand-in only
    internal class EasyTouchRunner : MonoBehaviour
    {
        class Finger
        {
            public Vector2 from;
            public Vector2 to;
            public float seconds;
            public float elapsed;
            public GameObject pickedUIElement;
        }

        static EasyTouchRunner runner;

        readonly Queue<Finger> queued = new Queue<Finger>();
        Finger active;
        Gesture gesture = new Gesture();

        static EasyTouchRunner Get()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("EasyTouchRunner");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<EasyTouchRunner>();
            }
            return runner;
        }

        internal static void Queue(Vector2 from, Vector2 to, float seconds)
        {
            Get().queued.Enqueue(new Finger { from = from, to = to, seconds = seconds });
        }

        internal static Gesture Current()
        {
            return runner == null ? new Gesture() : runner.gesture;
        }

        void Update()
        {
            bool starting = false;
            if (active == null)
            {
                if (queued.Count == 0)
                {
                    gesture = new Gesture();
                    return;
                }
                active = queued.Dequeue();
                starting = true;
            }
            else
            {
                active.elapsed += Time.unscaledDeltaTime;
            }
            bool ending = !starting && active.elapsed >= active.seconds;
            Vector2 position = active.seconds > 0f ? Vector2.Lerp(active.from, active.to, active.elapsed / active.seconds) : active.to;
            Finger finger = active;
            if (ending)
            {
                active = null;
            }
            if (!EasyTouch.instance.Delivers)
            {
                gesture = new Gesture();
                return;
            }
            if (starting)
            {
                finger.pickedUIElement = PickUIElement(position);
            }
            Gesture next = new Gesture();
            next.fingerIndex = 0;
            next.position = position;
            next.pickedObject = PickObject(position);
            // a finger that came down on the UI stays a touch of that element wherever it moves, up to its lift
            next.pickedUIElement = finger.pickedUIElement;
            if (next.pickedUIElement != null)
            {
                next.type = ending ? EasyTouch.EvtType.On_UIElementTouchUp : EasyTouch.EvtType.On_OverUIElement;
            }
            else
            {
                next.type = starting ? EasyTouch.EvtType.On_TouchStart : ending ? EasyTouch.EvtType.On_TouchUp : EasyTouch.EvtType.On_TouchDown;
            }
            gesture = next;
        }

        /// <summary>
        /// In this stub only 2D colliders under Camera.main are found; EasyTouch itself also picks
        /// 3D objects, using its own camera list and pickable layers.
        /// </summary>
        internal static GameObject PickObject(Vector2 screenPoint)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Collider2D hit = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(screenPoint));
            return hit == null ? null : hit.gameObject;
        }

        static GameObject PickUIElement(Vector2 screenPoint)
        {
            EventSystem eventSystem = EventSystem.current;
            List<RaycastResult> results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = screenPoint }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }
    }
}
