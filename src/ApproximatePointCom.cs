/*
 * Makes this object follow a target's local position and rotation: it snaps to them on start, then
 * closes 5% of the remaining gap each frame.
 */
using UnityEngine;

public class ApproximatePointCom : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
        transform.localPosition = target.localPosition;
        transform.localRotation = target.localRotation;
    }

    private void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, target.localPosition, 0.05f);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, target.localRotation, 0.05f);
    }
}
