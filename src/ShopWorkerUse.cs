/*
 * Two seconds after Awake, it fills three zero counts into need, takes a new bubble id and raises
 * the sale-resources event with a fixed offset.
 */
using System.Collections;
using UnityEngine;

public class ShopWorkerUse : UseResourse
{
    void Awake()
    {
        StartCoroutine(LateInit());
    }

    IEnumerator LateInit()
    {
        yield return new WaitForSeconds(2);
        Init();
    }

    public override void Init()
    {
        need.Add(0);
        need.Add(0);
        need.Add(0);
        BubbleId = S1.GetNewBubbleID();
        Offset = new Vector3(-1, 6, 0);
        EvtDispatcher.Trigger(Events.OnShowSaleResources, transform, Offset, BubbleId);
    }
}
