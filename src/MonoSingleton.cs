/*
 * Provides a lazily created, scene-persistent single instance of a component type T. The first
 * read of inst finds or creates a GameObject named after T, marks it persistent, gets or adds the
 * T component and calls OnInit. Later reads return the cached instance.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{

    public static T inst
    {
        get
        {
            if (m_inst == null)
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops a second creation by a caller that waited on the lock.
                lock (m_lock)
                {
                    if (m_inst == null)
                    {
                        GameObject go = GameObject.Find(typeof(T).ToString());
                        if (go == null)
                        {
                            go = new GameObject(typeof(T).ToString());
                        }
                        DontDestroyOnLoad(go);
                        m_inst = go.GetMissingComponent<T>();
                        m_inst.OnInit();
                    }
                }
            }

            return m_inst;
        }
    }

    static T m_inst;
    static object m_lock = new object();

    /// <summary>
    /// Override for setup that must run right after the instance is first created.
    /// </summary>
    public virtual void OnInit()
    {
        
    }
}
