// Stand-in for the Unity engine: GameObject, SendMessageOptions (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, keep;

        public GameObject(string name, params Type[] components)
        {
            objName = name;
            tr = (Transform)EngineLoop.Make(this, typeof(Transform));
            comps.Add(tr);
            EngineLoop.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when a tag that is not defined is
        /// set, and its CompareTag and tag searches reject such a tag as well.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (tr.p == null || tr.p.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) EngineLoop.Propagate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            // Only the first type of each RequireComponent is added here, while Unity adds each of
            // the up to three types that the attribute can name.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            return EngineLoop.Add(this, componentType);
        }

        public Component GetComponent(Type type) { return comps.Find(c => type.IsInstanceOfType(c)); }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T found) return found;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (T found in InChildren<T>(includeInactive)) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return new List<T>(InChildren<T>(includeInactive)).ToArray();
        }

        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in comps) if (c is T found) yield return found;
            foreach (Transform child in tr.children)
                foreach (T found in child.go.InChildren<T>(includeInactive)) yield return found;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            EngineLoop.Send(this, methodName, value, options);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
