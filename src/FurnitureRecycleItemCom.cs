/*
 * Furniture that is picked up and then dropped. The first OnWork gives it a new BoxCollider, a
 * kinematic Rigidbody and the Wall layer. OnPosition detaches it and makes the body non-kinematic,
 * so physics takes over.
 */
using UnityEngine;

public class FurnitureRecycleItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;
    private BoxCollider boxCollider;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            itemType = WorkItemState.FurnitureRecycle;
        }
    }

    public override void OnWork()
    {
        base.OnWork();
        if (isFinish)
            return;
        isFinish = true;
        Destroy(boxCollider);
        gameObject.AddComponent<BoxCollider>();
        gameObject.AddComponent<Rigidbody>();
        gameObject.layer = LayerMask.NameToLayer("Wall");
        // Kinematic while carried, so physics does not move it until OnPosition.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    public override void OnPosition()
    {
        base.OnPosition();
        gameObject.transform.SetParent(null);
        // Depends on OnWork having added the Rigidbody.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }
}
