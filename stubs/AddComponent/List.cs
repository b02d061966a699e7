// Stand-in for the AddComponent list/grid library: List, builds its items from a template and calls the load / select callbacks (not the real library).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AddComponent
{
    public class List : MonoBehaviour
    {
        public delegate void OnItemLoadedHandler(ListItemBase item);

        public delegate void OnItemSelectedHandler(ListItemBase item);

        public OnItemLoadedHandler onItemLoaded;

        public OnItemSelectedHandler onItemSelected;

        // stand-in only: parent of the created items (this transform when empty)
        public Transform content;

        private readonly List<ListItemBase> items = new List<ListItemBase>();

        public void Create(int count, ListItemBase template)
        {
            Transform parent = content != null ? content : transform;
            for (int i = 0; i < count; i++)
            {
                GameObject itemObject = Instantiate(template.gameObject);
                itemObject.transform.SetParent(parent, false);
                ListItemBase item = itemObject.GetComponent<ListItemBase>();
                item.list = this;
                item.Index = i;
                itemObject.SetActive(true);
                foreach (Button button in itemObject.GetComponentsInChildren<Button>(true))
                {
                    button.onClick.AddListener(item.Select);
                }
                items.Add(item);
                if (onItemLoaded != null)
                {
                    onItemLoaded(item);
                }
            }
        }

        public void Destroy()
        {
            foreach (ListItemBase item in items)
            {
                if (item != null)
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
            }
            items.Clear();
        }

        public void NotifyDataSetChange()
        {
            foreach (ListItemBase item in items.ToArray())
            {
                if (item != null)
                {
                    item.Refresh();
                }
            }
        }
    }
}
