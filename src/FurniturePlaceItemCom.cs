/*
 * A carryable piece with a separate target object that shows where it goes. Init makes both
 * colliders triggers, renames both objects, hides the target's mesh and marker child, and doubles
 * the new target trigger. OnWork disables this collider and, for the player, shows the marker.
 * OnPosition hides this object and shows the target mesh in its place.
 */
using UnityEngine;

public class FurniturePlaceItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;

    public GameObject target;

    public BoxCollider boxCollider;

    public bool isPlayer;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            itemType = WorkItemState.FurniturePlace;

            gameObject.name = "FurnPlaceItem";
            target.name = "FurniturePlaceItemRoot";
            target.GetComponent<MeshRenderer>().enabled = false;
            target.transform.GetChild(0).gameObject.SetActive(false);
            target.AddComponent<BoxCollider>().isTrigger = true;
            // Doubles the new collider's default size, which Unity fits to the mesh bounds.
            target.GetComponent<BoxCollider>().size = target.GetComponent<BoxCollider>().size * 2;
        }
    }

    /// <summary>
    /// This override does not call base.OnWork, so the item state is not moved to InWorking here.
    /// </summary>
    public override void OnWork()
    {
        boxCollider.enabled = false;

        if (isPlayer)
        {
            target.transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    public override void OnPosition()
    {
        base.OnPosition();

        // The object is detached and scaled to zero, so the target's mesh stands in for it.
        transform.parent = null;
        transform.localScale = Vector3.zero;
        target.GetComponent<MeshRenderer>().enabled = true;
        target.transform.GetChild(0).gameObject.SetActive(false);
    }
}
