/*
 * Completes a quest once either the package machine or the milk machine of the current world is
 * above level 1. Start restores and caps saved progress and subscribes to both level-up events.
 * The handler recomputes progress from the world models rather than counting events, saves it and
 * reports completion. The public OnChange lets callers force the same check without an event, and
 * OnFinish removes both listeners.
 */
using UnityEngine;
using System.Numerics;

public class LevelUpMachiemQuest : BaseQuest
{
    private int addedPieces;
    private int targetPieces;

    public LevelUpMachiemQuest(int i, string des, int typeInt, string value, string reward, int rType) : base(i, des, typeInt, value, reward, rType)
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
        EvtDispatcher.AddListener(Events.OnMilkMachiemLevelUp, OnChange);
        EvtDispatcher.AddListener(Events.OnPackageMachiemLevelUp, OnChange);
        base.Start(fcb);
    }

    private void OnChange(object[] args)
    {
        // Starts from 0 so the stored value reflects current levels, not earlier progress; either
        // check passing sets it to the target.
        addedPieces = 0;
        if (DataStatic.player.GetCurrentWorld().packageMachiemModel.GetLevel() > 1)
        {
            addedPieces = targetPieces;
        }
        if (DataStatic.player.GetCurrentWorld().milkMachiemModel.GetInfo().CurLevel > 1)
        {
            addedPieces = targetPieces;
        }
        QuestHandler.SetQuestValue(id, addedPieces);
        if (IsFinish())
        {
            onFinishCb?.Invoke(this);
        }
        EvtDispatcher.Trigger(Events.OnRefreshQuestUI);
    }

    public override float GetProgress()
    {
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
        // The null argument selects the object[] overload, rerunning the level check.
        OnChange(null);
    }

    public override void OnFinish()
    {
        EvtDispatcher.RemoveListener(Events.OnMilkMachiemLevelUp, OnChange);
        EvtDispatcher.RemoveListener(Events.OnPackageMachiemLevelUp, OnChange);
        base.OnFinish();
    }

    public override bool IsFinish()
    {
        return addedPieces >= targetPieces;
    }
}
