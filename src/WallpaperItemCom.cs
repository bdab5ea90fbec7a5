/*
 * A wall strip whose second child, the new paper, starts at zero height. ShowAnim grows that child
 * and shrinks every other child over the given time, then shows a coin shortly after. Completion
 * is still tracked through the base state set by OnPosition.
 */
using DG.Tweening;
using UnityEngine;

public class WallpaperItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;
    private BoxCollider boxCollider;
    public int TileIndex;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            itemType = WorkItemState.Wallpaper;
            // Needs at least two children; child 1 is the paper that ShowAnim grows.
            transform.GetChild(1).localScale = new Vector3(transform.GetChild(1).localScale.x, 0f, transform.GetChild(1).localScale.z);
        }
    }
    public override void OnPosition()
    {
        base.OnPosition();
    }

    public void ShowAnim(float time)
    {
        // Guards only the animation; the item state is unchanged here.
        if (isFinish)
            return;
        isFinish = true;
        boxCollider.enabled = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == 1)
            {
                // With time 2, the paper grows over 1.3 s, and the coin below appears at 1.4 s.
                transform.GetChild(i).DOScaleY(1, time - 0.7f);
            }
            else
            {
                transform.GetChild(i).DOScaleY(0, time - 0.7f);
            }
        }
        SupportBehavior.inst.AddCbAfter(time - 0.6f, () =>
          {
              CreatMoneyEffect();
          });
    }

    public void CreatMoneyEffect()
    {
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position + Vector3.up, true, 2f);
        }
    }
}
