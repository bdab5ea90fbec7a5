/*
 * A trigger item that is removed entirely when placed; the base OnPosition runs first, so its coin
 * effect appears before the object is destroyed.
 */
using UnityEngine;

public class GarbageItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;

    public BoxCollider boxCollider;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            itemType = WorkItemState.Garbage;
        }
    }
    public override void OnPosition()
    {
        base.OnPosition();
        Destroy(this.gameObject);
    }
}
