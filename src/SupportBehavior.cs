/*
 * Runs shared callbacks on a lazily created singleton MonoBehaviour that survives scene loads.
 * Per-frame action lists are invoked in Update, FixedUpdate and LateUpdate. Delayed tasks added
 * with AddCbAfter count down until they fire once and are dropped: unscaled ones in Update with
 * unscaledDeltaTime, scaled ones in FixedUpdate. After application quit, inst returns null instead
 * of creating a new object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等待指定时间后执行操作的任务
/// </summary>
public class SupportTask
{
    public System.Action m_cb;
    /// <summary>
    /// This is the remaining time, decremented in place on each tick of its loop.
    /// </summary>
    public float m_duration;
    public bool m_unTimeScale = false;

    public SupportTask (System.Action cb, float f, bool unTimeScale)
    {
        m_cb = cb;
        m_duration = f;
        m_unTimeScale = unTimeScale;
    }
}
/// <summary>
/// 辅助用行为。生命周期为当前app的周期
/// </summary>
public class SupportBehavior : MonoBehaviour
{
    public List<System.Action> m_onUpdate = new List<System.Action>();
    public List<System.Action> m_onFixedUpdate = new List<System.Action>();
    public List<System.Action> m_onLateUpdate = new List<System.Action>();

    public List<SupportTask> m_cbs = new List<SupportTask>();

    static SupportBehavior m_inst;
    public static SupportBehavior inst
    {
        get
        {
            // inst returns null once OnApplicationQuit has run, so callers must check for null
            // during shutdown.
            if (appDestroyed) return null;
            if (m_inst == null)
            {
                var go = new GameObject("SupBehavior");
                m_inst = go.AddComponent<SupportBehavior>();
                DontDestroyOnLoad(go);
            }
            return m_inst;
        }
    }

    private void Awake()
    {
        // AddComponent in inst triggers this Awake. A component placed in a scene also becomes the
        // instance, replacing any earlier one.
        m_inst = this;
    }

    List<System.Action> m_tmpList = new List<System.Action>();
    void RefreshUpdateList(List<System.Action> callbacks)
    {
        if (callbacks.Count > 0)
        {
            // The loop runs from the end and rechecks the count and index each step. A callback
            // that removes itself or clears the list causes no out-of-range access, and callbacks
            // appended during the pass wait until the next frame.
            for (int i = callbacks.Count - 1; i > -1; i--)
            {
                if (callbacks.Count == 0)
                    return;
                if (i < callbacks.Count)
                {
                    callbacks[i].Invoke();
                }
            }
        }
    }

    void HandleCbIfUntimescale(bool isUnTimescale)
    {
        if (m_cbs.Count > 0)
        {
            for (int i = m_cbs.Count - 1; i > -1; i--)
            {
                if (i < m_cbs.Count)
                {
                    var cur = m_cbs[i];
                    if (cur.m_unTimeScale == isUnTimescale)
                    {
                        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so a
                        // scaled 2 s task with a 0.02 s step fires after about 100 physics steps.
                        cur.m_duration -= isUnTimescale ? Time.unscaledDeltaTime : Time.deltaTime;
                        if (cur.m_duration <= 0)
                        {
                            // The task is removed before its callback runs. A throwing callback
                            // still leaves it removed, and a task added by the callback sits
                            // beyond this backward pass.
                            if (m_cbs.Contains(cur))
                                m_cbs.Remove(cur);
                            cur.m_cb();
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        
        RefreshUpdateList(m_onUpdate);

        HandleCbIfUntimescale(true);

    }

    void FixedUpdate()
    {
        RefreshUpdateList(m_onFixedUpdate);

        HandleCbIfUntimescale(false);
    }

    void LateUpdate()
    {
        RefreshUpdateList(m_onLateUpdate);
    }

    /// <summary>
    /// 添加延时回调 外部调用
    /// </summary>
    /// <param name="s"></param>
    /// <param name="cb"></param>
    public void AddCbAfter(float s, System.Action cb, bool unscaleTime = false)
    {
        m_cbs.Add(new SupportTask(cb, s, unscaleTime));
    }
    /// <summary>
    /// 删除cb
    /// </summary>
    /// <param name="cb"></param>
    public void RemoveCb(System.Action cb)
    {
        // Removes every pending task whose callback equals cb by delegate equality, not just the
        // first.
        for(int i = m_cbs.Count -1; i > -1; i--)
        {
            if (m_cbs[i].m_cb == cb)
            {
                m_cbs.RemoveAt(i);
            }
        }
    }

    private void OnDestroy()
    {
    }

    static bool appDestroyed = false;
    void OnApplicationQuit()
    {
        appDestroyed = true;
    }
}
