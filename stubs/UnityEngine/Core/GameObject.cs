// Stand-in for Unity's engine core (UnityEngine.GameObject): components, activation, lookup and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal Transform m_tr;
        internal bool m_activeSelf = true;
        internal bool isAsset;
        internal string m_scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            isAsset = EngineHost.CreatingAsset;
            m_tr = new Transform();
            Attach(m_tr);
            if (!isAsset)
            {
                m_scene = SceneManagement.SceneManager.CreatingScene;
                CoreRuntime.gameObjects.Add(this);
            }
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_tr;
        public GameObject gameObject => this;
        /// <summary>
        /// The setter accepts any string, while Unity throws a UnityException when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !isAsset && !m_destroyed && m_activeSelf && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            CoreRuntime.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_comps.Add(c);
            if (!isAsset && !(c is Transform)) CoreRuntime.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return MakeRect();
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_tr;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            // DisallowMultipleComponent is not checked, so a second component of a type that
            // carries it is still added here. Unity refuses that with an error and returns null.
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            CoreRuntime.Apply(c);
            return c;
        }

        // Replaces the plain Transform by a RectTransform that keeps parent, children and local values.
        internal RectTransform MakeRect()
        {
            if (m_tr is RectTransform r) return r;
            Transform old = m_tr;
            r = new RectTransform { m_lp = old.m_lp, m_lr = old.m_lr, m_ls = old.m_ls, m_parent = old.m_parent, m_go = this };
            r.m_children.AddRange(old.m_children);
            foreach (var ch in r.m_children) ch.m_parent = r;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            m_comps[m_comps.IndexOf(old)] = r;
            m_tr = r;
            r.LP = old.m_lp;
            old.m_destroyed = true;
            return r;
        }

        internal Component GetComponent(Type t)
        {
            foreach (var c in m_comps) if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_comps) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in m_comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, l, includeInactive);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> l, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.m_comps) if (c is T t) l.Add(t);
            foreach (var ch in g.m_tr.m_children) Collect(ch.m_go, l, inactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_tr; t != null; t = t.m_parent)
                if (t.m_go.activeInHierarchy && t.m_go.GetComponent<T>() is T c) return c;
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, options, Type.EmptyTypes, null);

        // calls methodName(args) on the live scripts of this object; also the stand-in's UnitySendMessage
        internal void Send(string methodName, SendMessageOptions options, Type[] types, object[] args)
        {
            bool found = false;
            foreach (var c in m_comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                MethodInfo m = CoreRuntime.FindMethod(c.GetType(), methodName, types);
                if (m == null) continue;
                found = true;
                CoreRuntime.Call(c, m, args);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var go in CoreRuntime.gameObjects.ToArray())
            {
                if (go.m_destroyed || go.m_name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.m_tr.m_parent != null) continue;
                Transform t = parts.Length > 1 ? go.m_tr.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.m_tr;
                if (t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag simply gives null here, where Unity throws a UnityException for it.
            foreach (var go in CoreRuntime.gameObjects)
                if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
