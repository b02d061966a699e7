// Stand-in for the Unity engine: Canvas (not the real engine).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField]
        private Camera m_Camera;
        [SerializeField]
        private int m_SortingOrder;
        [SerializeField]
        private bool m_OverrideSorting;
        [SerializeField]
        private string m_SortingLayerName = "Default";

        /// <summary>
        /// Sizes a root overlay canvas to the screen on enable, while Unity's engine keeps the root
        /// canvas sized by itself; here a later screen change only takes effect when a layout
        /// getter calls FitRoot.
        /// </summary>
        private void OnEnable()
        {
            FitRoot(transform);
        }

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set
            {
                m_RenderMode = value;
                FitRoot(transform);
            }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public bool isRootCanvas
        {
            get { return FindIn(transform.parent) == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = FindIn(transform.parent); c != null; c = FindIn(c.transform.parent))
                {
                    root = c;
                }
                return root;
            }
        }

        // Nearest canvas on t or above it.
        internal static Canvas FindIn(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // A root screen-space-overlay canvas covers the screen: UI world units are screen pixels.
        internal static void FitRoot(Transform t)
        {
            Canvas root = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    root = c;
                }
            }
            if (root != null && root.m_RenderMode == RenderMode.ScreenSpaceOverlay)
            {
                RectTransform.Require(root.gameObject).FitScreen();
            }
        }

        // Sorting order that decides which canvas is drawn (and hit) in front.
        internal int effectiveSortingOrder
        {
            // Only the sorting order decides here; sorting layers are ignored, although Unity's
            // raycast ordering weighs them.
            get
            {
                Canvas c = this;
                while (!c.m_OverrideSorting && !c.isRootCanvas)
                {
                    c = FindIn(c.transform.parent);
                }
                return c.m_SortingOrder;
            }
        }

        // The camera a screen point goes through to reach this canvas; null for an overlay.
        internal Camera eventCamera
        {
            get
            {
                Canvas root = rootCanvas;
                return root.m_RenderMode == RenderMode.ScreenSpaceOverlay ? null : root.m_Camera;
            }
        }
    }
}
