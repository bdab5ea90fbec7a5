/*
 * A shared lifecycle for work items. Awake calls the virtual Init. OnWork moves a waiting item to
 * working, and OnPosition marks it placed and usually shows a coin effect. GetFinish, which the
 * controller polls, is true only in the placed state.
 */
using UnityEngine;

public enum eItemState
{
    InWaitToTransport = 0,   //等待搬运
    InWorking,      //搬运中
    InPosition,     //搬运到位
    /// <summary>
    /// Nothing in this class sets this state; GetFinish checks InPosition instead.
    /// </summary>
    InFinish,
}
public class NewBaseItemCom : MonoBehaviour
{
    public eItemState eItemState = eItemState.InWaitToTransport;
    public WorkItemState itemType;
    private void Awake()
    {
        // Init is virtual, so subclass setup runs here at Awake; subclasses guard it with isInit,
        // so a second call does nothing.
        Init();
    }

    public virtual void Init()
    {
        eItemState = eItemState.InWaitToTransport;
    }

    public virtual void OnWork()
    {
        // Only a waiting item can start work; later calls leave the state alone.
        if (CanWork())
        {
            eItemState = eItemState.InWorking;
        }
    }

    public virtual void OnPosition()
    {
        // Sets the state without checking it, so an item can be placed without OnWork.
        eItemState = eItemState.InPosition;
        // Wallpaper shows its coin from its own ShowAnim.
        if (itemType != WorkItemState.Wallpaper)
        {
            CreatMoneyEffect();
        }
    }

    public WorkItemState GetItemType()
    {
        return itemType;
    }

    public bool CanWork()
    {
        if (eItemState == eItemState.InWaitToTransport)
            return true;
        return false;
    }

    public bool GetInWork()
    {
        if (eItemState == eItemState.InWorking)
            return true;
        return false;
    }

    public bool GetFinish()
    {
        if (eItemState == eItemState.InPosition)
            return true;
        return false;
    }

    private void CreatMoneyEffect()
    {
        if (Mgr.inst.isInitGame)
        {
            // Coin height depends on the type: 3 above for Floor or Grass, 1 above for
            // CeramicTile, 2 above otherwise.
            if(itemType == WorkItemState.Floor||itemType==WorkItemState.Grass)
                Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position + Vector3.up*3, true, 2f);
            else if(itemType == WorkItemState.CeramicTile)
                Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position + Vector3.up, true, 2f);
        else
                Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position + Vector3.up * 2, true, 2f);
        }
    }
}
