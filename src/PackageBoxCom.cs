/*
 * Package box component: its dirty flag turns the collider off while set, and OnFix turns it back
 * on. Remove finds the scene's packaging machine, if any, and asks it to drop this box.
 */
using DG.Tweening;
using UnityEngine;

public class PackageBoxCom : BaseBoxCom
{
    private bool isInit = false;
    
    private BoxCollider boxCollider;
    
    private bool isDirty;

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true;

        boxCollider = GetComponent<BoxCollider>();
    }

    public void OnFix()
    {
        boxCollider.enabled = true;
    }

    public void Remove()
    {
        // The machine is looked up in the scene on each call rather than stored.
        PackageMachiemCom packageMachiemCom = GameObject.FindObjectOfType<PackageMachiemCom>();
        if (packageMachiemCom)
        {
            packageMachiemCom.RemovePackageBox(gameObject);
        }
    }

    public void SetDirty(bool index)
    {
        isDirty = index;
        GetComponent<BoxCollider>().enabled = !index;
    }

    public bool GetDirty()
    {
        return isDirty;
    }

    public override BoxType GetBoxType()
    {
        return BoxType.Package;
    }
}
