// Stand-in for Unity's physics components (UnityEngine.Collider and its kinds, CharacterController, Rigidbody, Collision): world boxes, no simulated motion.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_enabled = true;

        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isTrigger { get; set; }

        internal bool Live => !m_destroyed && m_enabled && m_go != null && m_go.activeInHierarchy;

        // the world-space box around the collider's shape
        internal virtual Bounds WorldBounds => Box(Vector3.zero, Vector3.one * 0.5f);

        // what moves the collider: itself for a CharacterController, else a Rigidbody on it or a parent
        internal Component Body => this is CharacterController ? this : m_go.GetComponentInParent<Rigidbody>();

        // the world box around a local box (center c, half size e) put through the transform
        internal Bounds Box(Vector3 c, Vector3 e)
        {
            Vector3 lo = default, hi = default;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                lo = i == 0 ? p : Min(lo, p);
                hi = i == 0 ? p : Max(hi, p);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        internal static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
        internal static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds => Box(Vector3.zero, size * 0.5f);
    }

    // shaped by the box around its MeshFilter's mesh; a unit cube without one
    public class MeshCollider : Collider
    {
        internal override Bounds WorldBounds
        {
            get
            {
                var f = GetComponent<MeshFilter>();
                var v = f != null && f.sharedMesh != null ? f.sharedMesh.m_verts : null;
                if (v == null || v.Length == 0) return base.WorldBounds;
                Vector3 lo = v[0], hi = v[0];
                foreach (var p in v) { lo = Min(lo, p); hi = Max(hi, p); }
                return Box((lo + hi) * 0.5f, (hi - lo) * 0.5f);
            }
        }
    }

    public enum CollisionFlags { None = 0 }

    // a capsule taken as its box; Move goes where it is told, nothing blocks it
    public class CharacterController : Collider
    {
        internal float radius = 0.5f, height = 2f;

        internal override Bounds WorldBounds => Box(Vector3.zero, new Vector3(radius, MathF.Max(height * 0.5f, radius), radius));

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live) { Debug.LogError("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    // no simulated motion: a body stays where the game puts it, so forces are dropped
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public class Collision
    {
        internal Collider m_other;
        public GameObject gameObject => m_other.m_go;
    }

    // the game only receives these in messages; no 2D collider is ever put on an object
    public class Collider2D : Behaviour { }
    public class Collision2D { }
}
