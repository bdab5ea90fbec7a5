/*
 * Records a pile's top height and a target of half that, and sinks the pile by the given offset.
 */
using UnityEngine;

public class FloorPileCom : MonoBehaviour
{
    Bounds area;
    public float CurY;
    public float TargetY;

    void Awake()
    {
        area = GetComponent<MeshRenderer>().bounds;
        CurY = area.center.y + area.extents.y;
        TargetY = CurY * 0.5f;
    }

    public void ChangeY(Vector3 vec)
    {
        transform.position -= vec;
    }
}
