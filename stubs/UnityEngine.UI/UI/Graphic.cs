// Stand-in for the Unity engine: UnityEngine.UI.Graphic (not the real engine).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return RectTransform.Require(gameObject); }
        }

        protected override void Awake()
        {
            RectTransform.Require(gameObject);
            base.Awake();
        }

        // Hit by a pointer at this screen point: drawn on an enabled canvas, not shut off by a CanvasGroup.
        internal bool IsRaycastHit(Vector2 screenPoint)
        {
            if (!m_RaycastTarget || !isActiveAndEnabled)
            {
                return false;
            }
            Canvas canvas = Canvas.FindIn(transform);
            if (canvas == null || !canvas.isActiveAndEnabled)
            {
                return false;
            }
            // Any enabled group anywhere above with blocksRaycasts off stops the hit; Unity stops
            // this walk at a group that ignores parent groups, an option this stub lacks.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, canvas.eventCamera);
        }

        // Front-most first: higher canvas sorting order, then later in the hierarchy.
        internal static int CompareFrontToBack(Graphic a, Graphic b)
        {
            int order = Canvas.FindIn(b.transform).effectiveSortingOrder.CompareTo(Canvas.FindIn(a.transform).effectiveSortingOrder);
            if (order != 0)
            {
                return order;
            }
            List<int> pathA = HierarchyPath(a.transform);
            List<int> pathB = HierarchyPath(b.transform);
            for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
            {
                if (pathA[i] != pathB[i])
                {
                    return pathB[i].CompareTo(pathA[i]);
                }
            }
            return pathB.Count.CompareTo(pathA.Count);
        }

        private static List<int> HierarchyPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                int index = 0;
                foreach (Transform sibling in t.parent)
                {
                    if (sibling == t)
                    {
                        break;
                    }
                    index++;
                }
                path.Insert(0, index);
            }
            return path;
        }
    }
}
