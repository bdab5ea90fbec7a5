// Stand-in for Unity's engine core (player loop internals, Coroutine, yield instructions, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal virtual bool Done => m_done; // derived operations (web requests) override this
        public bool isDone => Done;
        public float progress { get; protected internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal float m_until;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_root = routine; m_stack.Push(routine); }

        internal void Stop() { m_done = true; m_owner.m_coroutines.Remove(this); }
    }

    // Engine state: registries, message dispatch, activation, coroutine scheduling and destruction.
    internal static class CoreRuntime
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool building; // true while a scene or a clone is being assembled: activation waits

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A message is the most derived method of that name and parameter list, private ones included.
        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length == 0 ? null : args[0]); // messages take at most one argument
            if (s_methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, Flags, null, args, null);
            return s_methods[key] = m;
        }

        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void Send(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, Type.EmptyTypes);
            if (m != null) Call(c, m, null);
        }

        // Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Apply(Component c)
        {
            var go = c.m_go;
            if (building || c.m_destroyed || go == null || go.isAsset) return;
            if (go.activeInHierarchy && !c.m_awoken) { c.m_awoken = true; Send(c, "Awake"); }
            bool active = go.activeInHierarchy;
            bool on = active && c.EnabledSelf && !c.m_destroyed;
            if (on && !c.m_onEnabled) { c.m_onEnabled = true; Send(c, "OnEnable"); }
            else if (!on && c.m_onEnabled) { c.m_onEnabled = false; Send(c, "OnDisable"); }
            if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void Refresh(GameObject go)
        {
            if (building || go.isAsset || go.m_destroyed) return;
            foreach (var c in go.m_comps.ToArray()) Apply(c);
            foreach (var ch in go.m_tr.m_children.ToArray()) Refresh(ch.m_go);
        }

        internal static void Broadcast(string name, object[] args = null)
        {
            var types = args == null ? Type.EmptyTypes : Array.ConvertAll(args, a => a.GetType());
            foreach (var c in components.ToArray())
            {
                if (!c.m_onEnabled || c.m_destroyed) continue;
                var m = FindMethod(c.GetType(), name, types);
                if (m != null) Call(c, m, args);
            }
        }

        internal static void RunStarts()
        {
            foreach (var c in components.ToArray())
                if (c.m_onEnabled && !c.m_started && !c.m_destroyed) { c.m_started = true; Send(c, "Start"); }
        }

        internal static void RunUpdate(string name)
        {
            foreach (var c in components.ToArray())
                if (c.m_onEnabled && c.m_started && !c.m_destroyed) Send(c, name);
        }

        // Runs a coroutine until its next yield and records what it waits for.
        internal static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                var e = co.m_stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.Stop();
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_frame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
                return;
            }
        }

        // phase 0: after Update (null, 0, WaitForSeconds, Coroutine, AsyncOperation); 1: after FixedUpdate; 2: end of frame.
        internal static void ResumeCoroutines(int phase)
        {
            var ready = new List<Coroutine>();
            foreach (var co in coroutines)
            {
                if (co.m_done) continue;
                object w = co.m_wait;
                bool r = phase == 1 ? w is WaitForFixedUpdate
                       : phase == 2 ? w is WaitForEndOfFrame
                       : w is WaitForSeconds ? Time.time >= co.m_until && Time.frameCount > co.m_frame
                       : w is Coroutine c ? c.m_done
                       : w is AsyncOperation op ? op.isDone
                       : !(w is WaitForFixedUpdate || w is WaitForEndOfFrame) && Time.frameCount > co.m_frame;
                if (r) ready.Add(co);
            }
            foreach (var co in ready) Advance(co);
            coroutines.RemoveAll(c => c.m_done);
        }

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Remove(inv) || inv.owner.m_destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, Type.EmptyTypes);
                if (m != null) Call(inv.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            gameObjects.RemoveAll(g => g.m_destroyed);
            components.RemoveAll(c => c.m_destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go) DestroyTree(go);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c.m_onEnabled) { c.m_onEnabled = false; Send(c, "OnDisable"); }
                Kill(c);
                c.m_go.m_comps.Remove(c);
            }
            else o.m_destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (c.m_awoken) Send(c, "OnDestroy");
            c.m_destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all)
                foreach (var c in g.m_comps.ToArray())
                    if (c.m_onEnabled) { c.m_onEnabled = false; Send(c, "OnDisable"); }
            foreach (var g in all)
            {
                foreach (var c in g.m_comps.ToArray()) Kill(c);
                g.m_destroyed = true;
            }
            go.m_tr.m_parent?.m_children.Remove(go.m_tr);
        }

        static void Gather(GameObject g, List<GameObject> all)
        {
            if (g.m_destroyed) return;
            all.Add(g);
            foreach (var ch in g.m_tr.m_children) Gather(ch.m_go, all);
        }
    }
}
