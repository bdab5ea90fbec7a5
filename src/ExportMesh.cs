/*
 * Attaches to a GameObject whose Start calls BuildPCChangeIconName, which has an empty body, and
 * holds a static helper that merges a GameObject's meshes into one.
 */
using UnityEngine;

public class ExportMesh : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        BuildPCChangeIconName();

    }
    public void BuildPCChangeIconName()
    {
    }

    /// <summary>
    /// Combines every MeshFilter that GetComponentsInChildren finds, including go's own, into one
    /// mesh. Each part is baked with its localToWorldMatrix, so the combined vertices are in world
    /// space, and a material from Resources is set on the new renderer.
    /// </summary>
    private static void MergeMesh(GameObject go)
    {

        MeshFilter[] meshFilter = go.GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilter.Length];
        for (int i = 0; i < meshFilter.Length; i++)
        {
            combine[i].mesh = meshFilter[i].sharedMesh;
            combine[i].transform = meshFilter[i].transform.localToWorldMatrix;
        }

        Mesh newMesh = new Mesh();
        newMesh.CombineMeshes(combine);
        go.gameObject.AddComponent<MeshFilter>().mesh = newMesh;
        go.gameObject.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Koala");
    }
}
