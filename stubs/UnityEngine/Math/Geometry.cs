// Stand-in for Unity's shapes (UnityEngine.Rect, Bounds, Ray): a plain replacement that lets the game's code run.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);

        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        /// <summary>
        /// Only center and extents are stored; Unity's Bounds also offers size, min, max and more.
        /// </summary>
        public Vector3 extents { get; set; }

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }


        public bool Contains(Vector3 p)
        {
            Vector3 d = p - center, e = extents;
            return MathF.Abs(d.x) <= e.x && MathF.Abs(d.y) <= e.y && MathF.Abs(d.z) <= e.z;
        }
    }

    public struct Ray
    {
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }
}
