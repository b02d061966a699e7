// Stand-in for the Unity engine: RectTransform (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Change(value, m_AnchorMax, m_Pivot, m_SizeDelta); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Change(m_AnchorMin, value, m_Pivot, m_SizeDelta); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Change(m_AnchorMin, m_AnchorMax, value, m_SizeDelta); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Change(m_AnchorMin, m_AnchorMax, m_Pivot, value); }
        }

        // Position of the pivot relative to the anchors' reference point.
        public Vector2 anchoredPosition
        {
            get
            {
                // Refits the root overlay canvas to the current screen before every read or write,
                // so a read can move the root; Unity keeps the root canvas sized without reads.
                Canvas.FitRoot(this);
                return GetAnchored();
            }
            set
            {
                Canvas.FitRoot(this);
                SetAnchored(value);
            }
        }

        public Rect rect
        {
            get
            {
                Canvas.FitRoot(this);
                return GetRect();
            }
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array or one shorter than four throws here; Unity logs an error and returns
            // instead.
            Canvas.FitRoot(this);
            Rect r = GetRect();
            float xMin = r.x;
            float yMin = r.y;
            float xMax = r.x + r.width;
            float yMax = r.y + r.height;
            fourCornersArray[0] = TransformPoint(new Vector3(xMin, yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(xMin, yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(xMax, yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(xMax, yMin, 0f));
        }

        internal static RectTransform Require(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null)
            {
                rt = go.AddComponent<RectTransform>();
            }
            return rt;
        }

        // Root overlay canvas: screen-sized, its centre at the screen's centre.
        internal void FitScreen()
        {
            float w = Screen.width;
            float h = Screen.height;
            Change(Vector2.zero, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(w, h));
            Vector3 p = position;
            if (p.x != w * 0.5f || p.y != h * 0.5f)
            {
                position = new Vector3(w * 0.5f, h * 0.5f, p.z);
            }
        }

        // Anchors, pivot or size change; this one and everything under it keep their anchored positions.
        private void Change(Vector2 anchorMinValue, Vector2 anchorMaxValue, Vector2 pivotValue, Vector2 sizeDeltaValue)
        {
            if (Same(anchorMinValue, m_AnchorMin) && Same(anchorMaxValue, m_AnchorMax) && Same(pivotValue, m_Pivot)
                && Same(sizeDeltaValue, m_SizeDelta))
            {
                return;
            }
            List<RectTransform> kept = new List<RectTransform>();
            List<Vector2> anchored = new List<Vector2>();
            Collect(this, kept, anchored);
            m_AnchorMin = anchorMinValue;
            m_AnchorMax = anchorMaxValue;
            m_Pivot = pivotValue;
            m_SizeDelta = sizeDeltaValue;
            for (int i = 0; i < kept.Count; i++)
            {
                kept[i].SetAnchored(anchored[i]);
            }
        }

        private static bool Same(Vector2 a, Vector2 b)
        {
            return a.x == b.x && a.y == b.y;
        }

        private static void Collect(Transform t, List<RectTransform> kept, List<Vector2> anchored)
        {
            RectTransform rt = t as RectTransform;
            if (rt != null)
            {
                kept.Add(rt);
                anchored.Add(rt.GetAnchored());
            }
            foreach (Transform child in t)
            {
                Collect(child, kept, anchored);
            }
        }

        private Rect GetRect()
        {
            Vector2 size = GetSize();
            return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
        }

        private Vector2 GetSize()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return m_SizeDelta;
            }
            Vector2 parentSize = parentRect.GetSize();
            return new Vector2(parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        // Where anchoredPosition (0, 0) lies in the parent's local space.
        private Vector2 GetAnchorReference()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return Vector2.zero;
            }
            Rect r = parentRect.GetRect();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
        }

        private Vector2 GetAnchored()
        {
            Vector2 reference = GetAnchorReference();
            Vector3 local = localPosition;
            return new Vector2(local.x - reference.x, local.y - reference.y);
        }

        private void SetAnchored(Vector2 value)
        {
            Vector2 reference = GetAnchorReference();
            Vector3 local = localPosition;
            localPosition = new Vector3(reference.x + value.x, reference.y + value.y, local.z);
        }
    }
}
