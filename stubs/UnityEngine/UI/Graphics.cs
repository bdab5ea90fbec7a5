// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, Text, BaseMeshEffect, VertexHelper): a plain replacement that lets the game's code run.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        protected Material m_Material;
        Color m_Color = Color.white;

        /// <summary>
        /// The setter here only stores the colour; Unity's Graphic also marks its vertices dirty
        /// when the value changes.
        /// </summary>
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        // Without an assigned material every graphic shares the default UI material.
        public virtual Material material => m_Material != null ? m_Material : s_DefaultMaterial ??= new Material("Default UI Material", "UI/Default");

        internal Canvas canvas => gameObject.GetComponentInParent<Canvas>();

        internal bool ContainsScreenPoint(Vector2 sp)
        {
            var rt = rectTransform;
            if (rt == null) return false;
            var r = rt.rect;
            Vector2 a = Canvas.ToScreen(rt, new Vector3(r.x, r.y, 0)), b = Canvas.ToScreen(rt, new Vector3(r.x + r.width, r.y + r.height, 0));
            return sp.x >= Mathf.Min(a.x, b.x) && sp.x <= Mathf.Max(a.x, b.x) && sp.y >= Mathf.Min(a.y, b.y) && sp.y <= Mathf.Max(a.y, b.y);
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Mesh data as a vertex list plus triangle indices (the stand-in renders nothing).
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (var v in verts) { m_Indices.Add(m_Verts.Count); m_Verts.Add(v); }
        }
    }
}
