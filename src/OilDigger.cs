/*
 * Cycles the oil pipe: after a 2 s start delay it waits 5 s, starts PipeFlow, lets it run 4 s and
 * stops it. This repeats every 9 s for as long as the coroutine lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OilDigger : MonoBehaviour
{
    public PipeFlow PipeFlow;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(OpenOil());
    }

    IEnumerator OpenOil()
    {
        yield return new WaitForSeconds(2);
        while (true)
        {
            yield return new WaitForSeconds(5);
            PipeFlow.Flow(() =>
            {
            });
            yield return new WaitForSeconds(4);
            PipeFlow.Stop();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
