/*
 * Each OnGasTankGetOil (the oil car at the station) starts a coroutine that scales the pipe up,
 * runs PipeFlow for three seconds, stops it, collapses the pipe's x scale and raises
 * OnGasTankGetOilEnd to send the car off.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasStationTankCom : MonoBehaviour
{
    public PipeFlow PipeFlow;
    public GameObject gasPipe;
    void Awake()
    {
        EvtDispatcher.AddListener(Events.OnGasTankGetOil, OnGasTankGetOil);
    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnGasTankGetOil, OnGasTankGetOil);
    }

    private void OnGasTankGetOil(object[] args)
    {
       StartCoroutine(OpenOil());
    }

    IEnumerator OpenOil()
    {
        gasPipe.transform.DOScale(Vector3.one*2,2);
        // Matches the two-second tween, so flow starts once the pipe is extended.
        yield return new WaitForSeconds(2);
        PipeFlow.Flow(delegate { });
        yield return new WaitForSeconds(3);
        PipeFlow.Stop();
        yield return new WaitForSeconds(1);
        gasPipe.transform.DOScale(new Vector3(0,2,2),2);
        yield return new WaitForSeconds(2);
        EvtDispatcher.Trigger(Events.OnGasTankGetOilEnd);
    }
}
