// Stand-in for Unity's physics queries (UnityEngine.Physics, RaycastHit): rays and spheres against the colliders' world boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_collider;
        internal Vector3 m_point;
        internal float m_distance;

        public Collider collider => m_collider;
        public Vector3 point => m_point;
        public float distance => m_distance;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Nearest(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Nearest(origin, direction.normalized, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Nearest(start, (end - start).normalized, (end - start).magnitude, layerMask, out hitInfo);

        public static RaycastHit[] RaycastAll(Ray ray) => Hits(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers).ToArray();

        /// <summary>
        /// A collider counts when its box comes within radius of the point, even where its real
        /// shape does not. For example, a rotated box or a capsule's corners count. Unity tests
        /// against the collider's actual shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var l = new List<Collider>();
            foreach (var c in Live())
            {
                Bounds b = c.WorldBounds;
                Vector3 near = Collider.Max(b.center - b.extents, Collider.Min(b.center + b.extents, position));
                if ((near - position).sqrMagnitude <= radius * radius) l.Add(c);
            }
            return l.ToArray();
        }

        internal static IEnumerable<Collider> Live()
        {
            foreach (var c in CoreRuntime.components.ToArray())
                if (c is Collider col && col.Live) yield return col;
        }

        static bool Nearest(Vector3 o, Vector3 d, float max, int mask, out RaycastHit hit)
        {
            hit = default;
            bool any = false;
            foreach (var h in Hits(o, d, max, mask))
                if (!any || h.m_distance < hit.m_distance) { hit = h; any = true; }
            return any;
        }

        static List<RaycastHit> Hits(Vector3 o, Vector3 d, float max, int mask)
        {
            var l = new List<RaycastHit>();
            foreach (var c in Live())
                if ((mask & (1 << c.m_go.layer)) != 0 && Slab(c.WorldBounds, o, d, out float t) && t <= max)
                    l.Add(new RaycastHit { m_collider = c, m_point = o + d * t, m_distance = t });
            return l;
        }

        // where the ray enters the box; a ray starting inside the box does not hit it, as in Unity
        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float t)
        {
            Vector3 lo = b.center - b.extents, hi = b.center + b.extents;
            float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, L = { lo.x, lo.y, lo.z }, H = { hi.x, hi.y, hi.z };
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (D[i] == 0) { if (O[i] < L[i] || O[i] > H[i]) return false; continue; }
                float a = (L[i] - O[i]) / D[i], c = (H[i] - O[i]) / D[i];
                t0 = MathF.Max(t0, MathF.Min(a, c));
                t1 = MathF.Min(t1, MathF.Max(a, c));
            }
            t = t0;
            return t0 <= t1 && t0 >= 0;
        }
    }
}
