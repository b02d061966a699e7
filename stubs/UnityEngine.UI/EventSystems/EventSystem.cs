// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem (not the real engine).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                if (s_EventSystems.Count == 0)
                {
                    // stand-in only: every UI scene holds one, so a missing one is made
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    EventSystem eventSystem = go.AddComponent<EventSystem>();
                    if (!s_EventSystems.Contains(eventSystem))
                    {
                        s_EventSystems.Add(eventSystem);
                    }
                }
                return s_EventSystems[0];
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> hits = new List<Graphic>();
            // Tests every Graphic directly, with no raycaster components; Unity gathers hits only
            // through enabled raycasters such as a GraphicRaycaster, so a canvas without one is
            // hit here but not there.
            foreach (Graphic graphic in FindObjectsOfType<Graphic>())
            {
                if (graphic.IsRaycastHit(eventData.position))
                {
                    hits.Add(graphic);
                }
            }
            hits.Sort(Graphic.CompareFrontToBack);
            foreach (Graphic graphic in hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject, screenPosition = eventData.position });
            }
        }
    }
}
