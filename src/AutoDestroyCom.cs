/*
 * Removes a game object after a delay measured with Time.time and runs an optional callback first.
 * If a PoolManager pool matches the object's name, the object goes back to that pool; otherwise it
 * is destroyed.
 */
using PririTo;
using System;
using UnityEngine;

public class AutoDestroyCom : MonoBehaviour
{
    public float startTime;//开始秒数
    public float duration;//持续时间
    Action desAct;
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
       
    }

    public void Reset()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A duration of zero or less means never, and the delay counts from this component's
        // Start, not from the AutoDestroy call.
        if (duration > 0 && Time.time - startTime > duration)
        {
            if (PoolManager.inst.HasPool(gameObject.name))
            {
                if (PoolManager.inst.HasSpawned(this.transform))
                {
                    PoolManager.inst.Despawn(this.transform);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                if (desAct != null) desAct();
                // Only this component is removed, so the pooled object survives.
                Destroy(this);
            }
            else
            {
                if (desAct != null) desAct();
                Destroy(this.gameObject);
            }
        }
    }

    public static void AutoDestroy(GameObject go, float sec, Action act = null)
    {
        var t = go.GetMissingComponent<AutoDestroyCom>();
        t.desAct = act;
        t.duration = sec;
        t.Reset();
    }
}
