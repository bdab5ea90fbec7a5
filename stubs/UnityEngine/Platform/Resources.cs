// Stand-in for Unity's Resources: loads from Assets/Resources under Application.dataPath, prefabs from a plain-text form, art as blank placeholders.
/* Files: <path>.prefab -> GameObject; .txt .bytes .json .csv .xml -> TextAsset (its text);
   .png .jpg -> Texture2D or Sprite; .mp3 .wav .ogg -> AudioClip (length 1s); .mat -> Material (first line of the file
   names its shader, "Standard" when empty). Art files may be empty: only their existence counts. No file -> null.

   Prefab text form, one line per GameObject, parents before children:
     <path> [!inactive] [#Tag] [@Layer] [: Comp1, Comp2, ...]
     <path> : Comp.member = value
   - The first line's path is the root's name; later paths are under the root, '/' separated ("." is the root).
     Names may hold spaces but not ':'. A path given again adds to the same object.
   - !inactive: activeSelf false. #Tag: tag. @Layer: layer, a number or a layer name.
   - Components by type name (or full name with namespace) from any loaded assembly; Transform is implicit.
     An object gets a RectTransform when its line lists RectTransform, a listed component is a UnityEngine.UI or
     TMPro type (or Canvas), or its parent has one.
   - Comp.member = value sets a field or property (any access) of the object's first Comp; value is the rest of
     the line, read as string, bool, number, enum member name or Vector2 ("x, y"), or as &path: an object of this prefab (its
     GameObject, or its component of the member's type), as the Inspector wires references.
   - Blank lines and lines starting with // are ignored. */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly (Type type, string[] exts)[] kinds =
        {
            (typeof(GameObject), new[] { ".prefab" }),
            (typeof(TextAsset), new[] { ".txt", ".bytes", ".json", ".csv", ".xml" }),
            (typeof(Texture2D), new[] { ".png", ".jpg" }),
            (typeof(Sprite), new[] { ".png", ".jpg" }),
            (typeof(AudioClip), new[] { ".mp3", ".wav", ".ogg" }),
            (typeof(Material), new[] { ".mat" }),
        };
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            foreach (var (t, exts) in kinds)
            {
                if (!type.IsAssignableFrom(t)) continue;
                foreach (var ext in exts)
                {
                    string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                    if (!File.Exists(file)) continue;
                    string key = file + "|" + t.Name;
                    if (cache.TryGetValue(key, out var o) && o != null) return o;
                    string name = Path.GetFileName(path);
                    return cache[key] =
                        t == typeof(GameObject) ? BuildPrefab(file) :
                        t == typeof(TextAsset) ? new TextAsset(name, File.ReadAllText(file)) :
                        t == typeof(Texture2D) ? new Texture2D(name) :
                        t == typeof(Sprite) ? new Sprite(name) :
                        t == typeof(AudioClip) ? new AudioClip(name) :
                        new Material(name, File.ReadLines(file).FirstOrDefault()?.Trim() is { Length: > 0 } s ? s : "Standard");
                }
            }
            return null;
        }

        static GameObject BuildPrefab(string file)
        {
            bool was = EngineHost.CreatingAsset;
            EngineHost.CreatingAsset = true;
            try
            {
                var objs = new Dictionary<string, GameObject>();
                int n = 0;
                foreach (var raw in File.ReadLines(file))
                {
                    n++;
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("//")) continue;
                    string where = file + ":" + n + ": ";
                    int c = line.IndexOf(':');
                    string tail = c < 0 ? "" : line.Substring(c + 1).Trim();
                    var words = (c < 0 ? line : line.Substring(0, c)).Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
                    var flags = new List<string>();
                    while (words.Count > 1 && "!#@".IndexOf(words[^1][0]) >= 0) { flags.Insert(0, words[^1]); words.RemoveAt(words.Count - 1); }
                    string path = objs.Count == 0 ? "." : string.Join(" ", words);

                    bool assign = tail.Contains('=');
                    var comps = new List<Type>();
                    bool rect = false;
                    if (!assign)
                        foreach (var cn in tail.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                        {
                            if (cn == "Transform") continue;
                            if (cn == "RectTransform") { rect = true; continue; }
                            var t = FindType(cn);
                            if (t == null) { Debug.LogError(where + "no component type " + cn); continue; }
                            rect |= IsUI(t);
                            comps.Add(t);
                        }

                    if (!objs.TryGetValue(path, out var go))
                    {
                        int s = path.LastIndexOf('/');
                        string parentPath = s < 0 ? "." : path.Substring(0, s);
                        GameObject parent = null;
                        if (path != "." && !objs.TryGetValue(parentPath, out parent)) throw new FormatException(where + "parent '" + parentPath + "' not declared above");
                        go = new GameObject(path == "." ? string.Join(" ", words) : path.Substring(s + 1));
                        if (rect || parent != null && parent.transform is RectTransform) go.AddComponent<RectTransform>();
                        if (parent != null) go.transform.SetParent(parent.transform, false);
                        objs[path] = go;
                    }
                    else if (rect && !(go.transform is RectTransform)) go.AddComponent<RectTransform>();

                    foreach (var f in flags)
                    {
                        if (f == "!inactive") go.SetActive(false);
                        else if (f[0] == '#') go.tag = f.Substring(1);
                        else if (f[0] == '@') go.layer = int.TryParse(f.Substring(1), out int l) ? l : LayerMask.NameToLayer(f.Substring(1));
                        else throw new FormatException(where + "unknown flag " + f);
                    }
                    foreach (var t in comps) Serialized(go.AddComponent(t));
                    if (assign) Assign(go, tail, where, objs);
                }
                return objs.Count == 0 ? null : objs["."];
            }
            finally { EngineHost.CreatingAsset = was; }
        }

        // As Unity's serializer loads a prefab: a script's serialized list and array fields come empty, never null.
        static void Serialized(object comp)
        {
            for (var t = comp.GetType(); comp is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && f.GetValue(comp) == null
                        && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(comp, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        static bool IsUI(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro" || t == typeof(Canvas)) return true;
            return false;
        }

        // "Comp.member = value"
        static void Assign(GameObject go, string text, string where, Dictionary<string, GameObject> objs)
        {
            int eq = text.IndexOf('=');
            string lhs = text.Substring(0, eq).Trim(), value = text.Substring(eq + 1).Trim();
            int dot = lhs.LastIndexOf('.');
            var type = dot < 0 ? null : FindType(lhs.Substring(0, dot));
            var comp = type == null ? null : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (comp == null) throw new FormatException(where + "no component for " + lhs);
            string member = lhs.Substring(dot + 1);
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = comp.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, all);
                if (f != null) { f.SetValue(comp, Convert(value, f.FieldType, objs)); return; }
                var p = t.GetProperty(member, all);
                if (p != null && p.CanWrite) { p.SetValue(comp, Convert(value, p.PropertyType, objs)); return; }
            }
            throw new FormatException(where + "no member " + lhs);
        }

        static object Convert(string v, Type t, Dictionary<string, GameObject> objs) =>
            v.StartsWith("&") ? (objs.TryGetValue(v.Substring(1), out var o) ? (t == typeof(GameObject) ? o : o.GetComponent(t))
                : throw new FormatException("no object " + v)) :
            t == typeof(string) ? v : t.IsEnum ? Enum.Parse(t, v, true) :
            t == typeof(Vector2) ? new Vector2(float.Parse(v.Split(',')[0], CultureInfo.InvariantCulture), float.Parse(v.Split(',')[1], CultureInfo.InvariantCulture)) :
            System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);

        // component types by simple name, or by full name when the name has a namespace
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            bool full = name.Contains('.');
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in ts)
                    if ((full ? t.FullName : t.Name) == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        return types[name] = t;
            }
            return null;
        }
    }
}
