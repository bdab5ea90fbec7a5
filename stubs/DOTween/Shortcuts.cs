// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions and the UI module): tweens on Transform, Image and CanvasGroup.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Wires a tween moving a value from what get() reads at start to end.
        internal static Tweener Make<V>(UnityEngine.Object target, float duration, Func<V> get, Action<V> set, Func<V, V, float, V> lerp, V end)
        {
            var tw = new Tweener();
            V from = default;
            tw.begin = () => from = get();
            tw.apply = f => set(lerp(from, end, f));
            return TweenRunner.Add(tw, target, duration);
        }

        internal static readonly Func<float, float, float, float> F = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, float, Vector3> V3 = (a, b, t) => a + (b - a) * t;
        static readonly Func<Quaternion, Quaternion, float, Quaternion> Q = Quaternion.Lerp;

        static Vector3 Snap(Vector3 v, bool s) => s ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        static float Snap(float v, bool s) => s ? MathF.Round(v) : v;

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.position, v => target.position = Snap(v, snapping), V3, endValue);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.position.y, y => { var p = target.position; p.y = Snap(y, snapping); target.position = p; }, F, endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.localPosition, v => target.localPosition = Snap(v, snapping), V3, endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.localPosition.x, x => { var p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, F, endValue);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.localPosition.y, y => { var p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, F, endValue);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => target.localPosition.z, z => { var p = target.localPosition; p.z = Snap(z, snapping); target.localPosition = p; }, F, endValue);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make(target, duration, () => target.localScale, v => target.localScale = v, V3, endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Make(target, duration, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, F, endValue);

        // Fast: the shortest way to the end rotation; FastBeyond360: straight through the Euler angles (full turns allowed).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            mode == RotateMode.Fast
                ? DOLocalRotateQuaternion(target, Quaternion.Euler(endValue), duration)
                : Make(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, V3, endValue);

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Make(target, duration, () => target.localRotation, q => target.localRotation = q, Q, endValue);

        // Scales out along punch and back, vibrato half-swings shrinking to the start scale; the swings against punch are scaled by elasticity.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Make(target, duration, () => target.localScale, v => target.localScale = v, (a, p, t) =>
            {
                float s = MathF.Sin(t * vibrato * MathF.PI) * (1f - t);
                return a + p * (s < 0f ? s * elasticity : s);
            }, punch);

        /// <summary>
        /// gizmoColor is ignored here; DOTween only uses it to draw the path in the editor.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var tw = new TweenerCore<Vector3, Path, PathOptions>();
            var p = tw.endValue = new Path(pathType, path, resolution);
            tw.plugOptions.mode = pathMode;
            Vector3 start = default, startEuler = default;
            tw.begin = () =>
            {
                start = target.position; startEuler = target.eulerAngles;
                p.Build(start, tw.plugOptions.closePath);
            };
            tw.apply = f =>
            {
                var o = tw.plugOptions;
                Vector3 pos = p.At(f);
                target.position = Lock(pos, start, o.lockPosition);
                if (!o.lookAt) return;
                // look at the point lookAhead further on (a tiny step when 0: the direction of motion)
                float ahead = Math.Max(o.lookAhead, 0.001f);
                Vector3 dir = f + ahead <= 1f ? p.At(f + ahead) - pos : pos - p.At(f - ahead);
                if (o.mode == PathMode.TopDown2D) dir.y = 0f;
                if (dir.sqrMagnitude < 1e-10f) return;
                Vector3 e = Lock(Quaternion.LookRotation(dir).eulerAngles, startEuler, o.lockRotation);
                target.rotation = Quaternion.Euler(e);
            };
            return TweenRunner.Add(tw, target, duration);
        }

        static Vector3 Lock(Vector3 v, Vector3 keep, AxisConstraint c)
        {
            if ((c & AxisConstraint.X) != 0) v.x = keep.x;
            if ((c & AxisConstraint.Y) != 0) v.y = keep.y;
            if ((c & AxisConstraint.Z) != 0) v.z = keep.z;
            return v;
        }

        public static int DOKill(this Component target, bool complete = false) => TweenRunner.Stop(target, complete, false);

        // Sends the target's tweens to their end (OnComplete runs); infinite loops are left alone.
        public static int DOComplete(this Component target, bool withCallbacks = false) => TweenRunner.Stop(target, true, true);
    }

    // The UI module shortcuts.
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            ShortcutExtensions.Make(target, duration, () => target.alpha, a => target.alpha = a, ShortcutExtensions.F, endValue);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            ShortcutExtensions.Make(target, duration, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, ShortcutExtensions.F, endValue);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            ShortcutExtensions.Make(target, duration, () => target.color, c => target.color = c, (a, b, t) => a + (b - a) * t, endValue);
    }
}
