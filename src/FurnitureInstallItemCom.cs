/*
 * Furniture that starts hidden and reappears in its starting pose when placed. Init records the
 * parent, world position, rotation and local scale and hides the mesh. OnPosition restores them,
 * shows the mesh and turns off the collider, wherever the object was moved in between.
 */
using UnityEngine;

public class FurnitureInstallItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;

    public BoxCollider boxCollider;

    private Transform originParent;
    public Vector3 originPosition;
    private Quaternion originRotation;
    private Vector3 originScale;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            itemType = WorkItemState.FurnitureInstall;

            originParent = transform.parent;
            originPosition = transform.position;
            originRotation = transform.rotation;
            originScale = transform.localScale;
            GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public override void OnPosition()
    {
        base.OnPosition();

        boxCollider.enabled = false;
        // World position and rotation are set before reparenting, and setting parent keeps world
        // values. The local scale is applied after, so it is relative to the original parent.
        transform.position = originPosition;
        transform.rotation = originRotation;
        transform.parent = originParent;
        transform.localScale = originScale;
        GetComponent<MeshRenderer>().enabled = true;
    }

}
