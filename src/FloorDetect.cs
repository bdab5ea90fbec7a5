/*
 * Flattens uneven ground under the digger by editing its mesh. CheckBox pushes every vertex whose
 * world position lies inside the given bounds down to local y -20 and records whether any vertex
 * did so. Once no vertex remains above -10 it sets isAllDown. IsInWork reports the recorded result
 * until the whole floor is down.
 */
using UnityEngine;

public class FloorDetect : MonoBehaviour
{
    private Vector3[] originalVertices;
    private Vector3[] displacedVertices;
    private Mesh deformingMesh;
    private bool isAllDown = false;
    private bool isWork = false;

    private MeshFilter meshFilter;
    ForkCar car;
    OBBRect obbRect;

    void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this object its own mesh instance, so edits don't reach other
        // users of the shared asset.
        deformingMesh = GetComponent<MeshFilter>().mesh;
        deformingMesh.MarkDynamic();
        originalVertices = deformingMesh.vertices;
        displacedVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            displacedVertices[i] = originalVertices[i];
        }
        car = FindObjectOfType<ForkCar>();
    }

    public bool CheckBox(Bounds bounds)
    {
        if (isAllDown) return false;

        isWork = false;
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // Vertices already at -20 are skipped; -10 is the line between pressed and not yet
            // pressed.
            if (originalVertices[i].y < -10) continue;

            Vector3 v = transform.TransformPoint(originalVertices[i]);
            if (bounds.Contains(v))
            {
                isWork = true;
                originalVertices[i].y = -20;
            }
        }
        isAllDown = true;
        for (int i = 0; i < originalVertices.Length; i++)
        {
            if(originalVertices[i].y > -10)
            {
                isAllDown = false;
                break;
            }
        }

        deformingMesh.vertices = originalVertices;
        return isWork;
    }

    public bool IsInWork()
    {
        if (isAllDown) return false;

        if (isWork)
            return true;
        return false;
    }
}
