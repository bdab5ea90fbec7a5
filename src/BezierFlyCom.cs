/*
 * Moves an object along a curved path to a target point in local or world space. On arrival it
 * runs a callback and destroys either the whole object or just this component. LocalFlyTo or
 * WorldFlyTo builds a Bezier through a randomly offset middle control point and records the
 * timing. Update then follows the curve after an optional delay, driven by TimeScaleStatic game
 * time.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BezierFlyCom : MonoBehaviour
{
    public bool autoDestroy = true;
    private bool isLocalposition = true;
    public Vector3 targetPos;
    Bezier bezier;
    // 开始飞行时间
    float startTime;
    float stopDistance;
    float delaySec;
    Action<Transform> arriveCallback;
    void Update()
    {
        // Nothing moves until delaySec has elapsed, and nothing moves at all before a FlyTo call
        // sets bezier.
        if (TimeScaleStatic.inst.GetGameTime() - startTime > delaySec)
        {
            if(bezier != null)
            {
                if (isLocalposition)
                {
                    // Each frame covers 30% of the remaining gap toward the curve point for the
                    // time since the delay ended, so the object trails the curve smoothly rather
                    // than sitting on it.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, bezier.GetPointAt(TimeScaleStatic.inst.GetGameTime() - startTime - delaySec), 0.3f);
                    // The check is strict, so stopDistance must be above zero for arrival to be
                    // detected.
                    if (Vector3.Distance(transform.localPosition, targetPos) < stopDistance)
                    {
                        transform.localPosition = targetPos;
                        if (arriveCallback != null) arriveCallback(this.transform);
                        if (autoDestroy)
                            GameObject.DestroyImmediate(gameObject);
                        else
                            GameObject.DestroyImmediate(this);
                    }
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, bezier.GetPointAt(TimeScaleStatic.inst.GetGameTime() - startTime - delaySec), 0.3f);
                    if (Vector3.Distance(transform.position, targetPos) < stopDistance)
                    {
                        transform.position = targetPos;
                        if (arriveCallback != null) arriveCallback(this.transform);
                        if (autoDestroy)
                            GameObject.DestroyImmediate(gameObject);
                        else
                            GameObject.DestroyImmediate(this);
                    }
                }
            }
        }
    }
    public void LocalFlyTo(float delay, Vector3 pos, float sec, float stopDis, bool is2D, Action<Transform> onArrive)
    {
        if (!is2D)
        {
            var distance = Vector3.Distance(pos, transform.localPosition);
            // The control point is the midpoint pushed a third of the distance in a random
            // direction: from (0,0,0) to (6,0,0) it lies exactly 2 units from (3,0,0).
            Vector3 tmp = (transform.localPosition + pos) / 2 + UnityEngine.Random.onUnitSphere * (distance / 3);
            bezier = new Bezier(transform.localPosition, pos, tmp, sec);
        }
        else
        {
            var distance = Vector2.Distance(pos, transform.localPosition);
            // In 2D the offset lies in the XY plane and is at most a third of the distance, which
            // here ignores z.
            Vector2 tmp = (Vector2)((transform.localPosition + pos) / 2) + UnityEngine.Random.insideUnitCircle * (distance / 3);

            bezier = new Bezier(transform.localPosition, pos, tmp, sec);
        }
        delaySec = delay;
        targetPos = pos;
        startTime = TimeScaleStatic.inst.GetGameTime();
        isLocalposition = true;
        stopDistance = stopDis;
        arriveCallback = onArrive;
    }
    public void WorldFlyTo(float delay, Vector3 pos, float sec, float stopDis, bool is2D, Action<Transform> onArrive)
    {
        if (!is2D)
        {
            var distance = Vector3.Distance(pos, transform.position);
            Vector3 tmp = (transform.position + pos) / 2 + UnityEngine.Random.onUnitSphere * (distance / 3);
            bezier = new Bezier(transform.position, pos, tmp, sec);
        }
        else
        {
            var distance = Vector2.Distance(pos, transform.position);
            Vector2 tmp = (Vector2)((transform.position + pos) / 2) + UnityEngine.Random.insideUnitCircle * (distance / 3);

            bezier = new Bezier(transform.position, pos, tmp, sec);
        }
        delaySec = delay;
        targetPos = pos;
        startTime = TimeScaleStatic.inst.GetGameTime();
        isLocalposition = false;
        stopDistance = stopDis;
        arriveCallback = onArrive;
    }

    /// <summary>
    /// Clears the flight so a reused component stays still until the next FlyTo call, and restores
    /// autoDestroy to true.
    /// </summary>
    public void Reset()
    {
        targetPos = Vector3.zero;
        bezier = null;
        startTime = 0;
        isLocalposition = true;
        stopDistance = 0;
        delaySec = 0;
        arriveCallback = null;
        autoDestroy = true;
    }

    private void OnDestroy()
    {
        bezier = null;
    }
}
