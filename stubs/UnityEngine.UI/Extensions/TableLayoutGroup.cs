// Stand-in for the Unity UI Extensions: UnityEngine.UI.Extensions.TableLayoutGroup (not the real library).
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(RectTransform))]
    public class TableLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Settings are stored only; this stub never positions the children.
        /// </summary>
        [SerializeField]
        private float[] columnWidths = new float[0];
        [SerializeField]
        private float minimumRowHeight;

        public float[] ColumnWidths
        {
            get { return columnWidths; }
            set { columnWidths = value; }
        }

        public float MinimumRowHeight
        {
            get { return minimumRowHeight; }
            set { minimumRowHeight = value; }
        }
    }
}
