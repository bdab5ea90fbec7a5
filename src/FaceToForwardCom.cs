/*
 * Turns the object on the XZ plane each frame to face the direction it moved since the previous
 * frame, skipping frames while the last position is the origin.
 */
using UnityEngine;

public class FaceToForwardCom : MonoBehaviour
{
    Vector3 lasPos;
    void Update()
    {
        if(lasPos != Vector3.zero)
            transform.LookAtXZ((transform.position-lasPos).normalized+transform.position);
        lasPos = transform.position;
    }
}
