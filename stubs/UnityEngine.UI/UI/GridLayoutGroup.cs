// Stand-in for the Unity engine: UnityEngine.UI.GridLayoutGroup (not the real engine).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;
        [SerializeField]
        private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField]
        private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            // Zero or negative is stored as given, while Unity clamps it to at least one; a zero
            // makes the fixed-row-count layout divide by zero.
            set { m_ConstraintCount = value; }
        }

        protected override void Awake()
        {
            RectTransform.Require(gameObject);
            base.Awake();
        }

        // Cells from the upper left corner, row by row, for the active children.
        private void LateUpdate()
        {
            // Lays out every frame, with no padding, alignment, start corner or start axis;
            // Unity's grid has these settings and works through its layout rebuild system.
            RectTransform self = RectTransform.Require(gameObject);
            List<Transform> children = new List<Transform>();
            foreach (Transform child in self)
            {
                if (child.gameObject.activeSelf)
                {
                    children.Add(child);
                }
            }
            int count = children.Count;
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                columns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                columns = (count + m_ConstraintCount - 1) / m_ConstraintCount;
            }
            else
            {
                columns = (int)Math.Floor((self.rect.width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x));
            }
            if (columns < 1)
            {
                columns = 1;
            }
            for (int index = 0; index < count; index++)
            {
                RectTransform cell = RectTransform.Require(children[index].gameObject);
                cell.anchorMin = new Vector2(0f, 1f);
                cell.anchorMax = new Vector2(0f, 1f);
                cell.sizeDelta = m_CellSize;
                float x = (index % columns) * (m_CellSize.x + m_Spacing.x) + m_CellSize.x * cell.pivot.x;
                float y = (index / columns) * (m_CellSize.y + m_Spacing.y) + m_CellSize.y * (1f - cell.pivot.y);
                cell.anchoredPosition = new Vector2(x, -y);
            }
        }
    }
}
