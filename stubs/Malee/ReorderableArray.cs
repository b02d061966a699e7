// Stand-in for the Malee reorderable list: ReorderableArray<T>, a serializable list (not the real library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
    [Serializable]
    public class ReorderableArray<T>
    {
        [SerializeField]
        protected List<T> array = new List<T>();

        public T this[int index]
        {
            get { return array[index]; }
            set { array[index] = value; }
        }

        public int Count
        {
            get { return array.Count; }
        }

        public void Add(T item)
        {
            array.Add(item);
        }
    }
}
