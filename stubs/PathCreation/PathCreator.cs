// Stand-in for the Path Creator asset (PathCreation.PathCreator, VertexPath): a polyline through the creator's child transforms, walked for real.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    // The path runs through the world positions of this object's children, in child order (built at each read,
    // so it follows moved children). No children: a one-point path at the creator.
    public class PathCreator : MonoBehaviour
    {
        // raised by the editor when a path is edited; nothing raises it at run time
        public event Action pathUpdated;

        public VertexPath path
        {
            get
            {
                var pts = new List<Vector3>();
                foreach (Transform c in transform) pts.Add(c.position);
                if (pts.Count == 0) pts.Add(transform.position);
                return new VertexPath(pts.ToArray());
            }
        }
    }

    public class VertexPath
    {
        readonly Vector3[] p;
        readonly float[] d; // distance along the path at each point

        internal VertexPath(Vector3[] points)
        {
            p = points;
            d = new float[p.Length];
            for (int i = 1; i < p.Length; i++) d[i] = d[i - 1] + Vector3.Distance(p[i - 1], p[i]);
        }

        public float length => d[^1];

        // Loop wraps to the start, Reverse goes back and forth, Stop holds at the ends
        float Map(float dst, EndOfPathInstruction end)
        {
            float L = length;
            if (L <= 0f) return 0f;
            switch (end)
            {
                case EndOfPathInstruction.Loop: dst %= L; return dst < 0f ? dst + L : dst;
                case EndOfPathInstruction.Reverse: dst = Math.Abs(dst) % (2f * L); return dst > L ? 2f * L - dst : dst;
                default: return Math.Clamp(dst, 0f, L);
            }
        }

        // segment i (p[i] -> p[i+1]) holding distance dst, and the fraction along it
        int Segment(float dst, out float t)
        {
            int i = 0;
            while (i < p.Length - 2 && d[i + 1] < dst) i++;
            float len = p.Length < 2 ? 0f : d[i + 1] - d[i];
            t = len > 0f ? (dst - d[i]) / len : 0f;
            return i;
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction)
        {
            int i = Segment(Map(dst, endOfPathInstruction), out float t);
            return p.Length < 2 ? p[0] : Vector3.Lerp(p[i], p[i + 1], t);
        }

        // facing along the path, up kept to world up
        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction)
        {
            int i = Segment(Map(dst, endOfPathInstruction), out _);
            return p.Length < 2 ? Quaternion.identity : Quaternion.LookRotation(p[i + 1] - p[i], Vector3.up);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            float best = float.MaxValue, at = 0f;
            for (int i = 0; i + 1 < p.Length; i++)
            {
                Vector3 ab = p[i + 1] - p[i];
                float len2 = Vector3.Dot(ab, ab);
                float t = len2 > 0f ? Math.Clamp(Vector3.Dot(worldPoint - p[i], ab) / len2, 0f, 1f) : 0f;
                float dist = (p[i] + ab * t - worldPoint).sqrMagnitude;
                if (dist < best) { best = dist; at = d[i] + (d[i + 1] - d[i]) * t; }
            }
            return at;
        }
    }
}
