/*
 * The liquid running through a machine's pipe. Flow runs it for FlowTime seconds and then calls
 * back; Stop ends the flow at once. A new Flow replaces the one still running.
 */
using System;
using System.Collections;
using UnityEngine;

public class PipeFlow : MonoBehaviour
{
    public float FlowTime = 1f;
    private Coroutine flowCoroutine;

    public void Flow(Action cb)
    {
        Stop();
        flowCoroutine = StartCoroutine(Flowing(cb));
    }

    IEnumerator Flowing(Action cb)
    {
        yield return new WaitForSeconds(FlowTime);
        flowCoroutine = null;
        if (cb != null)
        {
            cb();
        }
    }

    public void Stop()
    {
        if (flowCoroutine != null)
        {
            StopCoroutine(flowCoroutine);
            flowCoroutine = null;
        }
    }
}
