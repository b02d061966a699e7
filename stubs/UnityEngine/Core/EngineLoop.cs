// Stand-in for the Unity engine: the frame loop, script messages, coroutines, Invoke and Destroy (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // stand-in only: the example and the tests drive the frame loop with it
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

                const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static GameObject creating;
        internal static bool inFrame;
        internal static int frame;
        static int suspended;
        static double fixedTime;

        // stand-in only: exceptions thrown by scripts, logged and swallowed as the engine does
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // stand-in only: runs one frame of dt seconds
        public static void Step(float dt)
        {
            inFrame = true;
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.scaled += Time.deltaTime;
            Time.unscaled += dt;
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                Component b = live[i];
                if (!b.on || b.started) continue;
                b.started = true;
                if (Message(b, "Start") is IEnumerator routine && b is MonoBehaviour m) StartRoutine(m, routine);
            }
            float delta = Time.deltaTime;
            // No cap applies to the frame time, so one long Step runs as many FixedUpdate calls as
            // fit in it, whereas Unity clamps the time at Time.maximumDeltaTime and so limits the
            // catch-up.
            for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = delta;
            Broadcast("Update");
            RunInvokes();
            RunRoutines(false);
            Broadcast("LateUpdate");
            RunRoutines(true);
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].Value > Time.scaled + 1e-6) continue;
                Object o = doomed[i].Key;
                doomed.RemoveAt(i--);
                DestroyNow(o);
            }
            SceneManager.EndOfFrame();
            objects.RemoveAll(g => g.destroyed);
            live.RemoveAll(b => b.destroyed);
            routines.RemoveAll(c => c.done);
            inFrame = false;
        }

        // stand-in only: runs frames of 1/60 s for the given time
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60f); i > 0; i--) Step(1f / 60f);
        }

        // stand-in only: destroys every object, stops coroutines and invokes, resets Time and the active scene
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && objects.Exists(g => !g.destroyed); pass++)
                foreach (GameObject g in objects.ToArray()) if (g.tr.p == null) DestroyNow(g);
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in live) c.destroyed = true;
            objects.Clear();
            live.Clear();
            pending.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            Exceptions.Clear();
            SceneManager.Reset();
            suspended = frame = 0;
            fixedTime = Time.scaled = Time.unscaled = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            inFrame = false;
        }

        internal static void Log(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Broadcast(string message)
        {
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                Component b = live[i];
                if (b.on && b.started) Message(b, message);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType) m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Log(e);
                return null;
            }
        }

        internal static object Message(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m, null);
        }

        internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            if (g.activeInHierarchy)
            {
                foreach (Component c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour)) continue;
                    MethodInfo m = null;
                    for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                        m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && Accepts(x.GetParameters(), value));
                    if (m == null) continue;
                    found = true;
                    Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool Accepts(ParameterInfo[] p, object value)
        {
            return p.Length == 0 || p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value));
        }

        internal static Component Make(GameObject g, Type type)
        {
            GameObject outer = creating;
            creating = g;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                creating = outer;
            }
        }

        internal static Component Add(GameObject g, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return g.tr.GetType() == type ? g.tr : Replace(g, type);
            Component c = Make(g, type);
            g.comps.Add(c);
            live.Add(c);
            if (suspended > 0)
            {
                c.pending = true;
                pending.Add(c);
            }
            else UpdateState(c);
            return c;
        }

        static Transform Replace(GameObject g, Type type)
        {
            Transform old = g.tr, t = (Transform)Make(g, type);
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.p = old.p;
            if (t.p != null) t.p.children[t.p.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children) child.p = t;
            g.comps[0] = g.tr = t;
            old.destroyed = true;
            return t;
        }

        // Objects created inside a build (scene builder, Instantiate) get Awake/OnEnable once the whole build is done.
        internal static void Build(Action build)
        {
            suspended++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Log(e);
            }
            finally
            {
                if (--suspended == 0)
                {
                    Component[] list = pending.ToArray();
                    pending.Clear();
                    foreach (Component c in list) c.pending = false;
                    foreach (Component c in list) UpdateState(c);
                }
            }
        }

        internal static void UpdateState(Component b)
        {
            if (b.destroyed || b.pending) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
                active = !b.destroyed && b.go.activeInHierarchy;
            }
            bool on = active && (!(b is Behaviour e) || e.en);
            if (on == b.on) return;
            b.on = on;
            Message(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Propagate(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) UpdateState(c);
            if (!g.activeInHierarchy) StopRoutines(c => ReferenceEquals(c.owner.go, g));
            foreach (Transform child in g.tr.children.ToArray()) if (child.go.self) Propagate(child.go);
        }

        internal static IEnumerable<T> FindAll<T>()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.comps) if (c is T found) yield return found;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj != null) doomed.Add(new KeyValuePair<Object, double>(obj, Time.scaled + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                Teardown(g, 0);
                Teardown(g, 1);
                if (g.tr.p != null) g.tr.p.children.Remove(g.tr);
                Teardown(g, 2);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it with an
                // error message.
                if (c is Transform) return;
                if (c.on)
                {
                    c.on = false;
                    Message(c, "OnDisable");
                }
                if (c.awoken) Message(c, "OnDestroy");
                c.go.comps.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
        }

        static void Teardown(GameObject g, int phase)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (phase == 0 && c.on)
                {
                    c.on = false;
                    Message(c, "OnDisable");
                }
                else if (phase == 1 && c.awoken && !c.destroyed) Message(c, "OnDestroy");
                else if (phase == 2) Kill(c);
            }
            if (phase == 2) g.destroyed = true;
            foreach (Transform child in g.tr.children.ToArray()) Teardown(child.go, phase);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour m)) return;
            StopRoutines(r => ReferenceEquals(r.owner, m));
            invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
        }

        // Destroys what a scene load destroys: every root object not marked DontDestroyOnLoad.
        internal static void Unload()
        {
            foreach (GameObject g in objects.ToArray()) if (g.tr.p == null && !g.keep) DestroyNow(g);
        }

        internal static void Invoke(MonoBehaviour m, string name, float time)
        {
            invokes.Add(new Invocation { owner = m, name = name, due = Time.scaled + time });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(x => x.due <= Time.scaled + 1e-6).OrderBy(x => x.due).ToList())
            {
                if (!invokes.Remove(i)) continue;
                MethodInfo m = Find(i.owner.GetType(), i.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = m, root = routine };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines) if (!c.done && match(c)) c.done = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            int n = routines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = routines[i];
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (endOfFrame || c.frame < frame && Ready(c)) Advance(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds) return Time.scaled + 1e-6 >= c.until;
            if (c.wait is WaitForSecondsRealtime) return Time.unscaled + 1e-6 >= c.until;
            if (c.wait is Coroutine inner) return inner.done;
            if (c.wait is AsyncOperation op) return op.isDone;
            return true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception x)
                {
                    Log(x);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = e.Current;
                c.frame = frame;
                c.until = c.wait is WaitForSeconds w ? Time.scaled + w.seconds : c.wait is WaitForSecondsRealtime r ? Time.unscaled + r.seconds : 0;
                return;
            }
        }
    }
}
