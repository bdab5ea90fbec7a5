// Stand-in for DOTween's core types (DG.Tweening): a small tween engine run by a hidden component on the stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Plugins.Core.PathCore;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween defines many more eases than the seven this stub lists.
    /// </summary>
    public enum Ease { Linear, InSine, InOutSine, OutQuad, InOutQuad, InOutQuint, OutBack }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which are absent here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public TweenCallback onComplete;
        internal object target;
        internal float duration, delay, waited, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, born;
        internal LoopType loopType;
        internal bool unscaled, started, alive = true;
        internal Action begin;          // reads the start value (when the tween really starts, after its delay)
        internal Action<float> apply;   // sets the value for an eased position 0..1

        internal Tween() { }

        internal void Advance(float dt)
        {
            dt *= timeScale;
            if (waited < delay) { waited += dt; if (waited < delay) return; dt = waited - delay; }
            Begin();
            elapsed += dt;
            if (loops >= 0 && elapsed >= duration * loops) { Stop(true); return; }
            int n = duration > 0f ? (int)(elapsed / duration) : 0;
            float f = duration > 0f ? elapsed / duration - n : 1f;
            apply(Eased(loopType == LoopType.Yoyo && n % 2 == 1 ? 1f - f : f));
        }

        void Begin() { if (!started) { started = true; begin(); } }

        // Kill; with complete the tween first jumps to its end value and runs OnComplete.
        internal void Stop(bool complete)
        {
            if (!alive) return;
            alive = false;
            if (!complete) return;
            Begin();
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            onComplete?.Invoke();
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InOutQuint: return t < 0.5f ? 16f * MathF.Pow(t, 5f) : 1f - 16f * MathF.Pow(1f - t, 5f);
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return 1f + (s + 1f) * u * u * u + s * u * u; }
                default: return t * (2f - t); // OutQuad, DOTween's default ease
            }
        }
    }

    public class Tweener : Tween { internal Tweener() { } }

    public static class DOTween
    {
        /// <summary>
        /// This stub ignores sequencesCapacity, unlike DOTween, which sizes its sequence pool from
        /// it. It only sets the runner's list capacity, and Math.Max keeps that capacity from
        /// falling below the current tween count.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) =>
            TweenRunner.tweens.Capacity = Math.Max(tweenersCapacity, TweenRunner.tweens.Count);

        // a live tween on the target, waiting out its delay or running
        public static bool IsTweening(object targetOrId) => TweenRunner.tweens.Exists(t => t.alive && t.target == targetOrId);
    }

    // The hidden runner: advances every live tween once per frame, from the frame after the tween was made.
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner inst;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t, UnityEngine.Object target, float duration) where T : Tween
        {
            if (inst == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<TweenRunner>();
            }
            t.target = target;
            t.duration = duration;
            t.born = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        internal static int Stop(object target, bool complete, bool skipInfinite)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.alive && t.target == target && !(skipInfinite && t.loops < 0)) { n++; t.Stop(complete); }
            return n;
        }

        void Update()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (!t.alive || t.born == Time.frameCount) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.alive = false; continue; }
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.alive);
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal T2 endValue;
        internal TPlugOptions plugOptions;
        internal TweenerCore() { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        internal PathMode mode;
        internal bool lookAt, closePath;
        internal float lookAhead;
        internal AxisConstraint lockPosition, lockRotation;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // Waypoints, sampled into a polyline on start so positions go at constant speed along it.
    public class Path
    {
        readonly PathType type;
        readonly Vector3[] wps;
        readonly int resolution;
        Vector3[] pts;
        float[] len;

        internal Path(PathType type, Vector3[] waypoints, int resolution)
        {
            this.type = type; wps = waypoints; this.resolution = Math.Max(1, resolution);
        }

        internal void Build(Vector3 start, bool close)
        {
            var w = new List<Vector3> { start };
            w.AddRange(wps);
            if (close) w.Add(start);
            var s = new List<Vector3> { start };
            for (int i = 1; i < w.Count; i++)
            {
                if (type == PathType.Linear) { s.Add(w[i]); continue; }
                Vector3 p0 = w[Math.Max(i - 2, 0)], p1 = w[i - 1], p2 = w[i], p3 = w[Math.Min(i + 1, w.Count - 1)];
                for (int k = 1; k <= resolution; k++)
                {
                    float t = k / (float)resolution;
                    s.Add((p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f);
                }
            }
            pts = s.ToArray();
            len = new float[pts.Length];
            for (int i = 1; i < pts.Length; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
        }

        internal Vector3 At(float f)
        {
            if (pts.Length == 1) return pts[0];
            float d = f * len[len.Length - 1];
            int i = 1;
            while (i < pts.Length - 1 && len[i] < d) i++;
            float seg = len[i] - len[i - 1];
            return seg > 0f ? pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - len[i - 1]) / seg) : pts[i];
        }
    }
}
