/*
 * Steps Time.timeScale toward a target by a fixed amount each frame, then snaps to the target. It
 * then sets the enemy time scale through TimeScaleStatic, destroys itself and runs the callback.
 * ChangeTimeScale creates the single instance if needed or retargets the running one. Dispose
 * cancels it without calling back.
 */
using UnityEngine;

public class TimeScaleTweenCom : MonoBehaviour
{
    public static TimeScaleTweenCom inst;
    public float targetSpd;
    public float scaleSpd;
    public System.Action callback;
    private static float startTime;
    void Start()
    {
        scaleSpd = Mathf.Sign(targetSpd - Time.timeScale) * Mathf.Abs(scaleSpd);
    }

    // Update is called once per frame
    void Update()
    {
        // Finishes once the remaining gap is smaller than one step; e.g. from 1 to 0.2 at speed
        // 0.3 the scale goes 0.7, 0.4, then snaps to 0.2. Steps are per frame, not per second.
        if (Mathf.Abs(targetSpd - Time.timeScale) < Mathf.Abs(scaleSpd))
        {
            Time.timeScale = targetSpd;
            MonoSingleton<TimeScaleStatic>.inst.SetEnemyTimeScale(targetSpd);
            // The callback is copied first because Dispose clears it.
            System.Action cb = callback;
            Dispose();
            if (cb != null)
                cb();
        }
        else
        {
            // Recomputing the sign each frame keeps the step pointed at the target after a
            // retarget.
            scaleSpd = Mathf.Sign(targetSpd - Time.timeScale) * Mathf.Abs(scaleSpd);
            Time.timeScale += scaleSpd;
        }
    }

    public static void ChangeTimeScale(float tgtScale, float speed, System.Action cb)
    {
        if (inst == null)
        {
            var go = new GameObject("TimeScaleCom");
            inst = go.AddComponent<TimeScaleTweenCom>();
        }
        startTime = Time.time;
        inst.targetSpd = tgtScale;
        inst.scaleSpd = speed;
        inst.callback = cb;
        // The step sign points from the current scale toward the target, and Start recomputes it
        // when a new instance first runs.
        inst.scaleSpd = Mathf.Sign(tgtScale - Time.timeScale) * Mathf.Abs(speed);
    }

    public static void Dispose()
    {
        if(inst != null)
        {
            // Destroy takes effect after the current frame; clearing inst lets the next
            // ChangeTimeScale build a new object.
            GameObject.Destroy(inst.gameObject);
            inst.callback = null;
            inst = null;
        }
    }

    public static bool IsTimeScaleing()
    {
        return inst != null;
    }
}
