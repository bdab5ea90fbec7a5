/*
 * Cycles the pipe flow forever. The first flow begins 40 s after Start and runs for 10 s, and
 * another 10-second flow starts every 40 s after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorageTankCom : MonoBehaviour
{
    public PipeFlow PipeFlow;

    void Start()
    {
        StartCoroutine(OpenOil());
    }

    IEnumerator OpenOil()
    {
        yield return new WaitForSeconds(10);
        while (true)
        {
            yield return new WaitForSeconds(30);
            PipeFlow.Flow(() =>
            {

            });
            yield return new WaitForSeconds(10);
            PipeFlow.Stop();
        }
    }

    void Update()
    {

    }
}
