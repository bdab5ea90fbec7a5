// Stand-in for Unity's random numbers (UnityEngine.Random): a plain replacement that lets the game's code run.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // max exclusive; a reversed range gives (max, min] as Unity does
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive <= maxExclusive ? rng.Next(minInclusive, maxExclusive) : maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);

        // both ends inclusive
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)(rng.Next(0x1000001) / (double)0x1000000);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = (float)rng.NextDouble() * 2f * MathF.PI, r = MathF.Sqrt((float)rng.NextDouble());
                return new Vector2(MathF.Cos(a) * r, MathF.Sin(a) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = (float)rng.NextDouble() * 2f * MathF.PI, r = MathF.Sqrt(1f - z * z);
                return new Vector3(MathF.Cos(a) * r, MathF.Sin(a) * r, z);
            }
        }
    }
}
