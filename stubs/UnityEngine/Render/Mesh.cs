// Stand-in for Unity's meshes (UnityEngine.Mesh, MeshFilter, CombineInstance): vertex lists only, no triangles or GPU data.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        internal Vector3[] m_verts = new Vector3[0];
        internal MeshFilter m_owner;

        public Vector3[] vertices { get => (Vector3[])m_verts.Clone(); set => m_verts = (Vector3[])value.Clone(); }

        public void MarkDynamic() { }

        // the vertices of every instance, moved by its matrix, one after the other
        public void CombineMeshes(CombineInstance[] combine)
        {
            var l = new List<Vector3>();
            foreach (var c in combine)
                if (c.mesh != null) foreach (var v in c.mesh.m_verts) l.Add(c.transform.MultiplyPoint3x4(v));
            m_verts = l.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh sharedMesh => m_mesh;

        // As Unity: reading mesh gives this filter its own copy of the shared mesh, once (an empty mesh when none).
        public Mesh mesh
        {
            get
            {
                if (m_mesh != null && m_mesh.m_owner == this) return m_mesh;
                var m = new Mesh { name = m_mesh == null ? "" : m_mesh.name + " Instance", m_owner = this };
                if (m_mesh != null) m.m_verts = (Vector3[])m_mesh.m_verts.Clone();
                return m_mesh = m;
            }
            set { m_mesh = value; if (value != null) value.m_owner = this; }
        }
    }
}
