// Stand-in for Unity's UI core in UnityEngine (Canvas, CanvasGroup, RectTransformUtility, UIVertex): a plain replacement that lets the game's code run.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;

        internal Canvas parentCanvas
        {
            get
            {
                var p = transform.parent;
                return p != null ? p.gameObject.GetComponentInParent<Canvas>() : null;
            }
        }

        internal Canvas rootCanvas { get { var c = this; for (var p = c.parentCanvas; p != null; p = p.parentCanvas) c = p; return c; } }

        // A nested canvas draws in its parent's order unless it overrides sorting.
        internal int effectiveOrder { get { var p = parentCanvas; return p == null || overrideSorting ? sortingOrder : p.effectiveOrder; } }

        // Screen position of a point in t's local space: the root canvas's rect covers the whole screen.
        internal static Vector2 ToScreen(Transform t, Vector3 local)
        {
            var c = t.gameObject.GetComponentInParent<Canvas>();
            var w = t.TransformPoint(local);
            if (c == null) return w;
            var root = c.rootCanvas.transform;
            var p = root.InverseTransformPoint(w);
            var r = root is RectTransform rt ? rt.rect : new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
            return new Vector2((p.x - r.x) / r.width * Screen.width, (p.y - r.y) / r.height * Screen.height);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            var p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
