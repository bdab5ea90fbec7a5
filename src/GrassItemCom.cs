/*
 * A grass patch outside the item base class. The first OnWork plays grass and coin effects and
 * clears the patch, either by scaling the mesh to zero or by zeroing two shader values. The
 * controller reads the public isFinish field to know when all grass is cut.
 */
using UnityEngine;

public class GrassItemCom : MonoBehaviour
{
    private BoxCollider boxCollider;

    public Material material;

    public bool isMesh;

    public bool isFinish;
    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
        // Reading .material gives this renderer its own material, so shader changes affect only
        // this patch.
        material = GetComponent<MeshRenderer>().material;
    }

    public void OnWork()
    {
        if (isFinish)
            return;
        // Set before the effects, so later calls return at once.
        isFinish = true;

        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("Grass", transform.position + Vector3.up * 0.3f, true, 2);
        }
        CreatMoneyEffect();

        boxCollider.enabled = false;
        if (isMesh)
        {
            gameObject.transform.localScale = Vector3.zero;
        }
        else
        {
            material.SetFloat("_Height", 0);
            material.SetFloat("_SwingStrength", 0);
        }
    }

    /// <summary>
    /// Flattens the shader without setting isFinish or disabling the collider. It fetches the
    /// material itself if called before Awake.
    /// </summary>
    public void SetMiss()
    {
        if (material == null)
        {
            material = GetComponent<MeshRenderer>().material;
        }
        material.SetFloat("_Height", 0);
        material.SetFloat("_SwingStrength", 0);
    }

    private void CreatMoneyEffect()
    {
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position, true, 2f);
        }
    }
}
