// Stand-in for Unity's renderers (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer): materials and bounds, no drawing.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static Material s_default;
        // materials a renderer instanced for itself (kept outside the component so an Instantiate'd copy does not own them)
        static readonly ConditionalWeakTable<Material, Renderer> s_owned = new ConditionalWeakTable<Material, Renderer>();

        internal Material[] m_mats = { s_default ??= new Material("Default-Material") };

        public bool enabled { get; set; } = true;

        public Material sharedMaterial => m_mats.Length > 0 ? m_mats[0] : null;

        // As Unity: reading material(s) gives this renderer its own copies of the shared materials, once.
        public Material material
        {
            get => m_mats.Length > 0 ? Own(0) : null;
            set { if (m_mats.Length == 0) m_mats = new Material[1]; m_mats[0] = value; }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < m_mats.Length; i++) Own(i); return (Material[])m_mats.Clone(); }
        }

        Material Own(int i)
        {
            var m = m_mats[i];
            if (m == null || s_owned.TryGetValue(m, out var r) && r == this) return m;
            var c = new Material(m.name + " (Instance)", m.shader.name);
            foreach (var kv in m.props) c.props[kv.Key] = kv.Value;
            s_owned.Add(c, this);
            return m_mats[i] = c;
        }

        // world-space box around the vertices of the MeshFilter's mesh; an empty box at the position without one
        public Bounds bounds
        {
            get
            {
                var f = GetComponent<MeshFilter>();
                var v = f != null && f.sharedMesh != null ? f.sharedMesh.m_verts : null;
                if (v == null || v.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector3 lo = transform.TransformPoint(v[0]), hi = lo;
                foreach (var p in v)
                {
                    var w = transform.TransformPoint(p);
                    lo = new Vector3(MathF.Min(lo.x, w.x), MathF.Min(lo.y, w.y), MathF.Min(lo.z, w.z));
                    hi = new Vector3(MathF.Max(hi.x, w.x), MathF.Max(hi.y, w.y), MathF.Max(hi.z, w.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_pos = new Vector3[2];

        public int positionCount { get => m_pos.Length; set => Array.Resize(ref m_pos, Math.Max(0, value)); }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_pos, Math.Min(positions.Length, m_pos.Length));
    }

    // no trail points are recorded here, so there is nothing to clear
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}
