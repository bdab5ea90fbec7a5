/*
 * Completes a quest after one OnPlayerSaleResources event. Start loads the stored value, caps it
 * at the target and subscribes. The handler sets the value to the target, saves it, notifies the
 * finish callback and refreshes the quest UI. OnFinish removes the subscription before the base
 * finish runs.
 */
using UnityEngine;
using System.Numerics;

public class SellGoodsQuest : BaseQuest
{
    private int addedPieces;
    private int targetPieces;

    public SellGoodsQuest(int i, string des, int typeInt, string value, string reward, int rType) : base(i, des, typeInt, value, reward, rType)
    {
    }

    public override void Start(System.Action<BaseQuest> fcb)
    {
        addedPieces = QuestHandler.GetIntQuestValue(id);
        targetPieces = GetTargetInt();
        if (addedPieces > targetPieces)
        {
            addedPieces = targetPieces;
        }
        EvtDispatcher.AddListener(Events.OnPlayerSaleResources, OnChange);
        base.Start(fcb);
    }

    private void OnChange(object[] args)
    {
        // A single sale event completes the quest; its arguments are not read.
        addedPieces = targetPieces;
        QuestHandler.SetQuestValue(id, addedPieces);
        if (IsFinish())
        {
            onFinishCb?.Invoke(this);
        }
        EvtDispatcher.Trigger(Events.OnRefreshQuestUI);
    }

    public override float GetProgress()
    {
        // Clamped to 0..1; a stored 3 of 4 gives 0.75.
        return Mathf.Clamp((float)addedPieces / (float)targetPieces, 0, 1);
    }

    public override string GetInfoTxt()
    {
        return base.GetInfoTxt();
    }

    public override int GetCurrentValue()
    {
        return addedPieces;
    }

    public override int GetTargetValue()
    {
        return targetPieces;
    }

    public override void OnChange()
    {
        base.OnChange();
    }

    public override void OnFinish()
    {
        EvtDispatcher.RemoveListener(Events.OnPlayerSaleResources, OnChange);
        base.OnFinish();
    }

    public override bool IsFinish()
    {
        return addedPieces >= targetPieces;
    }
}
