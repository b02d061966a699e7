// Stand-in for the AddComponent list/grid library: ListItemBase, one item of a List or Grid (not the real library).
using UnityEngine;

namespace AddComponent
{
    public class ListItemBase : MonoBehaviour
    {
        internal List list;

        public int Index { get; internal set; }

        public virtual void Refresh()
        {
            if (list != null && list.onItemLoaded != null)
            {
                list.onItemLoaded(this);
            }
        }

        // stand-in only: a click on the item (its buttons are wired here by the list)
        public void Select()
        {
            if (list != null && list.onItemSelected != null)
            {
                list.onItemSelected(this);
            }
        }
    }
}
