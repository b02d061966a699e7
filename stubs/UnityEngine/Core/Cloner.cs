// Stand-in for the Unity engine: Instantiate's copy of a hierarchy, done the way the serializer copies it (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null) return original.Copy();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> comps = new List<Component>();
            GameObject root = null;
            EngineLoop.Build(() =>
            {
                root = Tree(src, map, comps);
                foreach (Component c in comps) CopyFields(c, map[c], c.GetType(), map, 0);
                root.name = src.name + "(Clone)";
                Transform t = root.tr;
                t.Attach(parent);
                if (placed)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                else if ((object)parent == null || worldPositionStays)
                {
                    t.position = src.tr.position;
                    t.rotation = src.tr.rotation;
                }
            });
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Tree(GameObject src, Dictionary<object, object> map, List<Component> comps)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
            map[src] = g;
            foreach (Component c in src.comps)
            {
                Component n = c.GetType() == typeof(Transform) ? g.tr : EngineLoop.Add(g, c.GetType());
                if (n is Behaviour b) b.en = ((Behaviour)c).en;
                map[c] = n;
                comps.Add(c);
            }
            foreach (Transform child in src.tr.children) Tree(child.go, map, comps).tr.Attach(g.tr);
            return g;
        }

        // Engine and UI stand-in types keep all their state; the game's own types follow the serializer's rules.
        static bool Engine(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro");
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool all = Engine(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (t == typeof(Transform) && !f.FieldType.IsValueType) continue;
                    if (!all && (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (Copy(f.GetValue(src), map, depth, out object value)) f.SetValue(dst, value);
                }
            }
        }

        static bool Copy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            Type t = v?.GetType();
            if (v == null || v is string || t.IsPrimitive || t.IsEnum) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out object clone)) result = clone;
                return true;
            }
            if (v is Delegate d)
            {
                Delegate combined = null;
                foreach (Delegate one in d.GetInvocationList())
                    combined = Delegate.Combine(combined, one.Target != null && map.TryGetValue(one.Target, out object target) ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one);
                result = combined;
                return true;
            }
            if (depth > 10 || v is YieldInstruction) return false;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, depth + 1, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) list.Add(Copy(x, map, depth + 1, out object e) ? e : null);
                result = list;
                return true;
            }
            bool own = t.Assembly == typeof(Cloner).Assembly;
            // Any struct value is copied, marked [Serializable] or not, whereas Unity's serializer
            // leaves a field of a custom struct without [Serializable] at its default in the
            // clone.
            if (t.IsValueType)
            {
                if (own && !Engine(t)) CopyFields(v, v, t, map, depth + 1);
                return true;
            }
            if (!own || !Engine(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            result = t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, result, t, map, depth + 1);
            return true;
        }
    }
}
