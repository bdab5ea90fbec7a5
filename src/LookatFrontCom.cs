/*
 * Faces the object along its XZ movement each frame by looking at the point one more step ahead
 * along the last displacement.
 */
using UnityEngine;

public class LookatFrontCom : MonoBehaviour
{
    Vector3 lastPos;
    void Update()
    {
        if (transform.position != lastPos)
            transform.LookAtXZ(transform.position * 2 - lastPos);
        lastPos = transform.position;
    }
}
