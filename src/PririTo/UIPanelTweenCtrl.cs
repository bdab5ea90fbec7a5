/*
 * Static helpers that play DOTween enter and exit animations on a panel's GameObject, one for each
 * eUIEffect value in a list. Each listed effect starts its own tween, so several effects in one
 * list run together on the same transform. Move and scale tweens first snap the transform to the
 * start value, then run on unscaled time, so they play regardless of Time.timeScale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace PririTo
{
    public class UIPanelTweenCtrl
    {
        public static AnimationCurve _curve1 = new AnimationCurve(new Keyframe(0f, 0f, 1.238284f, 1.238284f), new Keyframe(0.2262819f, 0.9365636f, 1.463579f, 1.463579f), new Keyframe(0.5467752f, 1f, 0.0411272f, 0.0411272f));
        public static AnimationCurve _curve2 = new AnimationCurve(new Keyframe(0f, 0f, -0.008f, 0f), new Keyframe(0.7f, 1.06f, 0.8485f, 1.092f), new Keyframe(0.75f, 1.055f, 0f, 0f), new Keyframe(1f, 1f, 1f, 1f));
        public static float m_fCommonDuration = 1.5f;

        //Push界面时使用的动效
        public static void PushTweenInHandler(GameObject go, List<eUIEffect> options, float sec, bool needIOSScreenFit)
        {
            if (options.Contains(eUIEffect.TweenAlphaIn))
            {
                AnimObjAlpha(go, 0f, 1f, sec);
            }
            if (options.Contains(eUIEffect.TweenHorizontalIn))
            {
                // Starts one screen width to the right in local coordinates and slides to the
                // origin.
                AnimObjPos(go, new Vector3(Screen.width, 0f), Vector3.zero, sec);
            }
            if (options.Contains(eUIEffect.TweenVerticalIn))
            {
                float timp = 0f;
                // On a shaped iOS screen, and only when the panel asks for it, the resting y is
                // taken from DeviceStatic.GetUGUIIOSSHapedScreenPos instead of 0.
                if (DeviceStatic.IsIOSShapedScreen())
                {
                    if (needIOSScreenFit)
                    {
                        timp = DeviceStatic.GetUGUIIOSSHapedScreenPos(go).y;
                    }
                }
                AnimObjPos(go, new Vector3(0f, Screen.height), new Vector3(0f, timp, 0f), sec);
            }
            if (options.Contains(eUIEffect.TweenScaleIn))
            {
                AnimObjScale(go, Vector3.zero, Vector3.one, sec);
            }
        }

        //Pop界面时使用的动效
        public static bool PopTweenOutHandler(GameObject go, List<eUIEffect> options, float sec, bool neediOSScreenFix)
        {
            // With no options, no tween starts and the result is false; otherwise the result tells
            // whether any of the four out effects was started.
            if (options == null || options.Count == 0)
            {
                return false;
            }

            bool anyAni = false;

            if (options.Contains(eUIEffect.TweenAlphaOut))
            {
                anyAni = true;
                AnimObjAlpha(go, 1f, 0f, sec);

            }
            if (options.Contains(eUIEffect.TweenHorizontalOut))
            {
                anyAni = true;
                // Leaves to the left, the opposite side from where the horizontal in effect
                // enters, and fades out at the same time.
                AnimObjPos(go, Vector3.zero, new Vector3(-Screen.width, 0f), sec);
                AnimObjAlpha(go, 1f, 0f, sec);

            }
            if (options.Contains(eUIEffect.TweenVecticalOut))
            {
                float tmpiOSPosY = 0f;
                if (DeviceStatic.IsIOSShapedScreen())
                {
                    if (neediOSScreenFix)
                    {
                        // Starts from the same iOS-adjusted y that the vertical in effect ends on,
                        // then moves one screen height up.
                        tmpiOSPosY = DeviceStatic.GetUGUIIOSSHapedScreenPos(go).y;
                    }
                }

                anyAni = true;
                AnimObjPos(go, new Vector3(0f, tmpiOSPosY, 0f), new Vector3(0f, Screen.height), sec);
                AnimObjAlpha(go, 1f, 0f, sec);
            }
            if (options.Contains(eUIEffect.TweenScaleOut))
            {
                anyAni = true;
                // resize is false here, so no completion callback is attached.
                AnimObjScale(go, Vector3.one, Vector3.zero, sec, false);
                AnimObjAlpha(go, 1f, 0f, sec);
            }

            return anyAni;
        }

        public static void AnimObjAlpha(GameObject obj, float from, float to, float sec)
        {
        }

        public static void AnimObjScale(GameObject obj, Vector3 from, Vector3 to, float sec, bool resize = true)
        {
            // The position is read and written back unchanged, so only the scale is reset to from
            // before DOScale runs.
            Vector3 toPos = obj.transform.localPosition;
            obj.transform.localPosition = toPos;
            obj.transform.localScale = from;
            Tweener tweener = ShortcutExtensions.DOScale(obj.transform, to, sec);
            // SetUpdate(true) makes the tween ignore Time.timeScale, so it still plays while the
            // game is paused through timeScale.
            TweenSettingsExtensions.SetUpdate(tweener, true);
            if (resize)
            {
                tweener.onComplete = delegate()
                {
                };
            }
        }

        public static void AnimObjPos(GameObject obj, Vector3 from, Vector3 to, float sec)
        {
            // Snaps to the start position immediately; DOLocalMove then moves in local space
            // without snapping to whole numbers.
            obj.transform.localPosition = from;
            TweenSettingsExtensions.SetUpdate<Tweener>(ShortcutExtensions.DOLocalMove(obj.transform, to, sec, false), true);
        }
    }
}
