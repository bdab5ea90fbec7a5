// Stand-in for Unity's engine core (UnityEngine.Object): identity, fake null, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get => this is Component c && c.m_go != null ? c.m_go.m_name : m_name;
            set { if (this is Component c && c.m_go != null) c.m_go.m_name = value; else m_name = value; }
        }

        // A destroyed object, or a component made with `new` (never attached), compares equal to null.
        internal static bool IsNull(Object o) => (object)o == null || o.m_destroyed || (o is Component c && c.m_go == null);

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if (Destroyable(obj) && !CoreRuntime.pendingDestroy.Contains(obj)) CoreRuntime.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { if (Destroyable(obj)) CoreRuntime.DestroyNow(obj); }

        static bool Destroyable(Object obj)
        {
            if (IsNull(obj)) return false;
            if (!((obj as GameObject ?? (obj as Component)?.m_go)?.isAsset ?? false)) return true;
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return false;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (IsNull(go) || go.isAsset) return;
            if (go.m_tr.m_parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Found<T>()) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Found<T>()).ToArray();

        static IEnumerable<T> Found<T>() where T : Object
        {
            foreach (var go in CoreRuntime.gameObjects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (var c in go.m_comps) if (c is T t && !c.m_destroyed) yield return t;
            }
        }

        public static Object Instantiate(Object original) => Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool useParent, bool usePos, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            if (src == null)
            {
                // Objects outside a GameObject, such as a ScriptableObject, get a shallow
                // MemberwiseClone, so the copy shares its lists and other reference fields with
                // the original. Unity copies their serialized data instead.
                var o = (Object)original.MemberwiseClone();
                o.m_name = original.m_name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool prev = CoreRuntime.building;
            CoreRuntime.building = true;
            GameObject root;
            try
            {
                root = CopyTree(src, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
                root.m_name = src.m_name + "(Clone)";
                Transform t = root.m_tr, st = src.m_tr;
                if (useParent) t.SetParent(parent, false);
                else { t.position = usePos ? pos : st.position; t.rotation = usePos ? rot : st.rotation; }
            }
            finally { CoreRuntime.building = prev; }
            if (!prev) CoreRuntime.Refresh(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.m_name) { m_activeSelf = s.m_activeSelf, tag = s.tag, layer = s.layer };
            Transform st = s.m_tr, t = g.m_tr;
            if (st is RectTransform sr)
            {
                var r = g.MakeRect();
                r.m_anchorMin = sr.m_anchorMin; r.m_anchorMax = sr.m_anchorMax; r.m_pivot = sr.m_pivot;
                r.m_sizeDelta = sr.m_sizeDelta; r.m_anchored = sr.m_anchored;
                t = r;
            }
            t.m_lp = st.m_lp; t.m_lr = st.m_lr; t.m_ls = st.m_ls;
            map[s] = g; map[st] = t;
            foreach (var c in s.m_comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in st.m_children)
            {
                var cg = CopyTree(ch.m_go, map);
                cg.m_tr.m_parent = t;
                t.m_children.Add(cg.m_tr);
            }
            return g;
        }

        // Copies instance fields (all access levels, inherited) of the game's and stand-in types above
        // the core classes; references into the copied tree point at the copies.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // All instance fields are copied here, including private fields without
            // SerializeField, NonSerialized fields and dictionaries. Unity's Instantiate copies
            // only serialized fields and leaves the others at the new instance's own initial
            // values.
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
        }

        // Unity objects are remapped, arrays/lists/dictionaries and [Serializable] plain classes copied,
        // delegates never copied (as Unity, which does not serialize them); other references shared.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Delegate) return null;
            if (v is Object) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in l) if (!(e is Delegate)) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (v is IDictionary d && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in d) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return nd;
            }
            if (t.IsSerializable && t.Assembly != typeof(object).Assembly)
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, t, map);
                return n;
            }
            // Here the clone shares any other reference with the original. Unity does not
            // serialize such a field, so its clone keeps its own initial value instead.
            return v;
        }
    }
}
