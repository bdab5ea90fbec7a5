/*
 * Two seconds after Awake, fills need with three zero slots and shows a sale bubble through its
 * own event, without calling base.Init; at player level 6 the bubble is placed higher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipWorkerUse : UseResourse
{
    private void Awake()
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
        if(DataStatic.player.GetLevel() == 6){
            Offset = new Vector3(-3.5f, 8, 0);
        }

        EvtDispatcher.Trigger(Events.OnShowSaleTwoResources, transform, Offset, BubbleId);
    }
}
