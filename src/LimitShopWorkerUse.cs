/*
 * Limited-sale resource point whose Init enables any collider, appends three zero costs, takes a
 * new bubble id and raises a show event carrying resourcesType.
 */
using UnityEngine;
using System.Collections;

public class LimitShopWorkerUse : UseResourse {
    int resourcesType;
    void Awake()
    {
        
    }

    IEnumerator LateInit() {
        yield return new WaitForSeconds(2f);
        Init();
    }

    /// <summary>
    /// Call this before Init, which sends the type in its event.
    /// </summary>
    public void SetType(int type) {
        resourcesType = type;
    }

	public override void Init()
	{
        if (GetComponent<BoxCollider>()) {
            GetComponent<BoxCollider>().enabled = true;
        }
        need.Add(0);
        need.Add(0);
        need.Add(0);
        BubbleId = S1.GetNewBubbleID();
        Offset = new Vector3(-1, 6, 0);
        EvtDispatcher.Trigger(Events.OnShowLimitSaleResources, this.transform, Offset, BubbleId, resourcesType);
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }
}
