// Stand-in for the Unity engine: Component, Behaviour (not the real engine). Script messages reach every component but Transform.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go = EngineLoop.creating;
        internal bool awoken, on, started, pending;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        /// <summary>
        /// Setting a tag that is not in the project's tag list is accepted here, while Unity
        /// throws.
        /// </summary>
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = go.tr; t != null; t = t.p)
            {
                T found = t.go.GetComponent<T>();
                if (found != null && t.go.activeInHierarchy) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool en = true;

        public bool enabled
        {
            get { return en; }
            set { if (en == value) return; en = value; EngineLoop.UpdateState(this); }
        }

        public bool isActiveAndEnabled { get { return en && go.activeInHierarchy; } }
    }
}
