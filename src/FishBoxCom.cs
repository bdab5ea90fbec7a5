/*
 * Fish box component: OnCreatEnd stores the fishing space that made it and enables the collider,
 * and Remove later hands the box back to that space. The dirty flag turns the collider off while
 * set.
 */
using DG.Tweening;
using UnityEngine;

public class FishBoxCom : BaseBoxCom
{
    private bool isInit = false;
    
    private BoxCollider boxCollider;
    
    private bool isDirty;
    
    private FishingSpaceUse spaceUse;
    
    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true;

        boxCollider = GetComponent<BoxCollider>();
    }

    public void OnCreatEnd(FishingSpaceUse use)
    {
        spaceUse = use;
        boxCollider.enabled = true;
    }

    public void Remove()
    {
        // Before OnCreatEnd there is no space, so Remove does nothing.
        if (spaceUse)
        {
            spaceUse.RemoveFishBox(gameObject);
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
        return BoxType.Fish;
    }
}
