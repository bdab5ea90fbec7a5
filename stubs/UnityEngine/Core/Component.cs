// Stand-in for Unity's engine core (UnityEngine.Component, Behaviour, MonoBehaviour): components, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_onEnabled, m_started;
        internal virtual bool EnabledSelf => true;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.m_tr;
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal override bool EnabledSelf => m_enabled;

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (m_go != null) CoreRuntime.Apply(this); }
        }

        public bool isActiveAndEnabled => m_onEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
            if (!m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            CoreRuntime.coroutines.Add(co);
            CoreRuntime.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_coroutines.ToArray()) if (co.m_root == routine) co.Stop();
        }

        // As in Unity, the name form only stops coroutines started by name (StartCoroutine(string)), which
        // the game never uses; coroutines started from an IEnumerator are left running.
        public void StopCoroutine(string methodName) { }

        public void StopAllCoroutines() { foreach (var co in m_coroutines.ToArray()) co.Stop(); }

        public void Invoke(string methodName, float time) =>
            CoreRuntime.invokes.Add(new CoreRuntime.Invocation { owner = this, method = methodName, at = Time.time + time });

        public void CancelInvoke() => CoreRuntime.invokes.RemoveAll(i => i.owner == this);
    }
}
