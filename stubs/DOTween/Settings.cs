// Stand-in for DOTween's tween settings and controls (DG.Tweening.TweenSettingsExtensions, TweenExtensions).
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// Stores loops exactly as given, while DOTween itself turns 0 into 1 and any value below
        /// -1 into -1.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead)
        {
            t.plugOptions.lookAt = true;
            t.plugOptions.lookAhead = lookAhead;
            return t;
        }

        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.plugOptions.closePath = closePath;
            t.plugOptions.lockPosition = lockPosition;
            t.plugOptions.lockRotation = lockRotation;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Stop(complete);
    }
}
