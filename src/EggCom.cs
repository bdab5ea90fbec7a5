/*
 * Egg component that keeps a link to the land controller that spawned it and, once flagged, counts
 * itself in a shared static egg count.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 鸡蛋组件
/// </summary>
public class EggCom : MonoBehaviour
{
    public ChickenLandCtrl landCtrl;

    public bool isEggMan = false;

    /// <summary>
    /// 设置生成
    /// </summary>
    /// <param name="ctrl"></param>
    public void SetCtrl(ChickenLandCtrl ctrl)
    {
        landCtrl = ctrl;
    }

    /// <summary>
    /// 大小减小
    /// </summary>
    public void ChangeCollider(float timer)
    {
        isEggMan = true;
        AppStatic.CurEggManEggCount++;
        GetComponent<BoxCollider>().enabled = false;
        // The collider stays off while the egg scales to 1 over timer seconds.
        transform.DOScale(1f, timer).OnComplete(() =>
        {
            GetComponent<BoxCollider>().enabled = true;
        });
    }

    public void RemoveCtrl()
    {
        if (landCtrl)
        {
            landCtrl.RemoveEggCount();
        }
        
        // Only eggs counted by ChangeCollider decrement, keeping the shared count in step.
        if (isEggMan)
        {
            AppStatic.CurEggManEggCount--;
        }
    }
}
