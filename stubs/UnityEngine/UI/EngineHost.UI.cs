// Stand-in host API for the UI (UnityEngine.EngineHost, UI part): taps on UI objects and a text view of the screen, in place of a player's finger and eyes.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static partial void ResetUI() => EventSystem.s_Systems.Clear();

        // A finger tap on go, delivered as Unity's input module does: enter, down (to the nearest
        // down handler up the hierarchy), up, click (when the click handler is the pressed object), exit;
        // Input's mouse is pressed there as for TapWorld. False, with a logged reason, when Unity would
        // not hit go or nothing handled the tap.
        public static bool TapUI(GameObject go)
        {
            string why = go == null ? "no object" : !go.activeInHierarchy ? "inactive" : null;
            if (why == null)
            {
                var canvas = go.GetComponentInParent<Canvas>();
                var ray = canvas != null ? canvas.GetComponent<GraphicRaycaster>() : null;
                var g = go.GetComponent<Graphic>();
                if (EventSystem.current == null) why = "no EventSystem";
                else if (canvas == null || !canvas.enabled) why = "not under an enabled Canvas";
                else if (ray == null || !ray.IsActive()) why = "its Canvas has no GraphicRaycaster";
                else if (g != null && (!g.enabled || !g.raycastTarget)) why = "its Graphic is no raycast target";
            }
            if (why != null) { Debug.LogWarning("TapUI " + (go != null ? go.name : "") + ": " + why); return false; }

            var data = new PointerEventData(EventSystem.current) { position = ScreenCenter(go) };
            TapWorld(data.position);
            var target = ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            bool refused = Refuses(go) || target != null && Refuses(target);   // as the tap finds it, before its handlers run
            var hovered = new List<GameObject>();
            for (var t = go.transform; t != null; t = t.parent) hovered.Add(t.gameObject);
            foreach (var h in hovered) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerEnterHandler);
            var press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (press != null)
            {
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
                if (press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go)) ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
            }
            foreach (var h in hovered) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);

            why = press == null ? "nothing handles a tap there" : refused ? "its control is disabled or not interactable" : null;
            if (why != null) Debug.LogWarning("TapUI " + go.name + ": " + why);
            return why == null;
        }

        // Taps the object at path: under UIRoot ("UIRoot/A/B" or "A/B"), or under any active object named by the first part.
        // "Name[n]" is the n-th (from 1) of the children so named, as the screen print numbers them.
        public static bool TapUI(string path)
        {
            var go = FindUI(path);
            if (go == null) throw new ArgumentException("TapUI: no UI object at '" + path + "'");
            return TapUI(go);
        }

        // The active UI as indented lines: names (with [n] where siblings share it), Text contents in quotes,
        // [btn] / [btn off] for buttons.
        public static string PrintScreen()
        {
            var sb = new StringBuilder();
            var root = GameObject.Find("UIRoot");
            if (root != null) Print(root.transform, 0, sb);
            else
            {
                var seen = new HashSet<Transform>();
                foreach (var c in Object.FindObjectsOfType<Canvas>())
                {
                    var t = c.transform;
                    while (t.parent != null) t = t.parent;
                    if (seen.Add(t)) Print(t, 0, sb);
                }
            }
            return sb.ToString();
        }

        static bool Refuses(GameObject go)
        {
            var s = go.GetComponent<Selectable>();
            return s != null && (!s.enabled || !s.IsInteractable());
        }

        static Vector2 ScreenCenter(GameObject go)
        {
            if (!(go.transform is RectTransform rt)) return Vector2.zero;
            var r = rt.rect;
            return Canvas.ToScreen(rt, new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, 0));
        }

        static GameObject FindUI(string path)
        {
            var root = GameObject.Find("UIRoot");
            if (root != null)
            {
                if (path == "UIRoot") return root;
                var t = Walk(root.transform, path.StartsWith("UIRoot/") ? path.Substring(7) : path);
                if (t != null) return t.gameObject;
            }
            int i = path.IndexOf('/');
            var first = GameObject.Find(i < 0 ? path : path.Substring(0, i));
            if (first == null || i < 0) return first;
            var c = Walk(first.transform, path.Substring(i + 1));
            return c != null ? c.gameObject : null;
        }

        // the object at path under t; a part "Name[n]" is the n-th child so named
        static Transform Walk(Transform t, string path)
        {
            foreach (var part in path.Split('/'))
            {
                int b = part.EndsWith("]") ? part.LastIndexOf('[') : -1, n = 1;
                string name = part;
                if (b > 0 && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out int k)) { name = part.Substring(0, b); n = k; }
                Transform found = null;
                for (int i = 0; t != null && i < t.childCount && found == null; i++)
                    if (t.GetChild(i).name == name && --n == 0) found = t.GetChild(i);
                t = found;
            }
            return t;
        }

        // "[n]" when t's parent has other children of its name
        static string Index(Transform t)
        {
            if (t.parent == null) return "";
            int n = 0, count = 0;
            for (int i = 0; i < t.parent.childCount; i++)
                if (t.parent.GetChild(i).name == t.name) { count++; if (t.parent.GetChild(i) == t) n = count; }
            return count > 1 ? "[" + n + "]" : "";
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name).Append(Index(t));
            var b = go.GetComponent<Button>();
            if (b != null && b.enabled) sb.Append(b.IsInteractable() ? " [btn]" : " [btn off]");
            var s = go.GetComponent<Slider>();
            if (s != null) sb.Append(" [slider ").Append(s.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            string text = null;
            var tx = go.GetComponent<Text>();
            if (tx != null && tx.enabled) text = tx.text;
            var tmp = go.GetComponent<TextMeshProUGUI>();
            if (tmp != null && tmp.enabled) text = tmp.text;
            var inp = go.GetComponent<InputField>();
            if (inp != null) text = inp.text;
            if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
        }
    }
}
