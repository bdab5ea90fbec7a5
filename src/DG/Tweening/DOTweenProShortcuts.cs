/*
 * Extension methods that start DOTween spiral movements on a Transform or a Rigidbody, plus a
 * small type test on components. Both DOSpiral overloads follow the same path: they turn a zero
 * speed or a missing axis into defaults, build a tweener from SpiralPlugin with a getter and
 * setter for the target's position, tag the tweener with the target, then copy the spiral settings
 * into its plugin options. The tweener is returned still configurable, so callers can chain
 * easing, loops or callbacks onto it.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

/// <summary>
/// This class contains a C# implementation of the extension methods that can be used on a gameobject. 
/// </summary>
/// <remarks>
/// All methods are prepared for intellisense use.
/// </remarks>

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// Uses the is operator, so it returns true when the component is of type T or derives from
        /// or implements T, and false when the component reference is null.
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }

    public static class DOTweenProShortcuts
    {
        /// <summary>
        /// Runs once, before the first member of this class is used, and constructs a SpiralPlugin
        /// whose instance is not stored.
        /// </summary>
        static DOTweenProShortcuts() {
            new DG.Tweening.Plugins.SpiralPlugin();
        }
        #region Public Methods
        /// <summary>
        /// Tweens a Transform's Position through a spiral to the given value.<br />
        /// Also stores the transform as the tween's target so it can be used for filtered operations.<br />
        /// </summary>
        /// <param name="duration">The duration of the tween</param>
        /// <param name="axis">The axis of rotation</param>
        /// <param name="mode">Spiral working mode (differential or classic, with growing or alternate size)</param>
        /// <param name="speed">Very simple tracking of the speed of the tween (meaning varies depending on <see cref="SpiralMode"/> used)</param>
        /// <param name="frequency">Frequency used to determine the number of spirals</param>
        /// <param name="depth">Initial radial size of the spiral (negative values will be turned to positive)</param>
        /// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
        public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null,
            SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
        {
            // A speed of about zero is treated as the default 1.
            if (Mathf.Approximately(speed, 0)) speed = 1;
            // The axis becomes the tween's end value, so a missing or zero axis falls back to
            // Vector3.forward.
            if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
            // Reads and writes localPosition, so the spiral runs in the parent's space; SetTarget
            // lets DOTween's target-filtered calls, such as killing all tweens on this transform,
            // find this tweener.
            var t = DOTween.To(SpiralPlugin.Get(), () => target.localPosition, x => target.localPosition = x, axis.Value, duration)
                .SetTarget(target);
            // The options are written after the tweener is created.
            t.plugOptions.mode = mode;
            t.plugOptions.speed = speed;
            t.plugOptions.frequency = frequency;
            t.plugOptions.depth = depth;
            t.plugOptions.snapping = snapping;
            return t;
        }

        /// <summary>
        /// Tweens a Rigidbody's position through a spiral to the given value.<br />
        /// Also stores the transform as the tween's target so it can be used for filtered operations.<br />
        /// </summary>
        /// <param name="duration">The duration of the tween</param>
        /// <param name="axis">The axis of rotation</param>
        /// <param name="mode">Spiral working mode (differential or classic, with growing or alternate size)</param>
        /// <param name="speed">Very simple tracking of the speed of the tween (meaning varies depending on <see cref="SpiralMode"/> used)</param>
        /// <param name="frequency">Frequency used to determine the number of spirals</param>
        /// <param name="depth">Initial radial size of the spiral (negative values will be turned to positive)</param>
        /// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
        public static Tweener DOSpiral(this Rigidbody target, float duration, Vector3? axis = null,
            SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
        {
            if (Mathf.Approximately(speed, 0)) speed = 1;
            if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
            // Reads the world position and writes through MovePosition, so the body is moved by
            // the physics step rather than by setting its transform directly.
            var t = DOTween.To(SpiralPlugin.Get(), () => target.position, target.MovePosition, axis.Value, duration)
                .SetTarget(target);
            t.plugOptions.mode = mode;
            t.plugOptions.speed = speed;
            t.plugOptions.frequency = frequency;
            t.plugOptions.depth = depth;
            t.plugOptions.snapping = snapping;
            return t;
        }
        #endregion
    }
}
