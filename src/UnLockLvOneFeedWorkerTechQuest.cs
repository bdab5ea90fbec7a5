/*
 * Quest that completes once the player's unlock level reaches 6. Progress is all or nothing. At
 * Start and on each OnUnlockLevelUp event the count jumps to the target if the level is high
 * enough. The handler then reports the count through QuestHandler.SetQuestValue, calls the finish
 * callback and asks the quest UI to refresh.
 */
using System;
using UnityEngine;

public class UnLockLvOneFeedWorkerTechQuest : BaseQuest
{
    /// <summary>
    /// Not loaded from saved progress. Start resets it to 0 and recomputes it from the live unlock
    /// level.
    /// </summary>
    private int addedPieces;
    private int targetPieces;

    public UnLockLvOneFeedWorkerTechQuest(int i, string des, int typeInt, string value, string reward, int rType)
        : base(i, des, typeInt, value, reward, rType)
    {
    }

    public override void Start(Action<BaseQuest> fcb)
    {
        addedPieces = 0;
        targetPieces = GetTargetInt();
        if (DataStatic.player.GetUnlockLevel() >= 6)
        {
            addedPieces = targetPieces;
        }

        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnChange);
        base.Start(fcb);
    }

    private void OnChange(params object[] args)
    {
        if (DataStatic.player.GetUnlockLevel() >= 6)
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

    /// <summary>
    /// With a positive target the count is either 0 or the target, so this yields 0 or 1.
    /// </summary>
    public override float GetProgress()
    {
        return Mathf.Clamp(addedPieces * 1f / targetPieces, 0, 1);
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

    /// <summary>
    /// Re-runs the event handler so that the level is checked again. The handler does not read its
    /// arguments.
    /// </summary>
    public override void OnChange()
    {
        base.OnChange();
        OnChange(null);
    }

    /// <summary>
    /// Removes the listener added in Start, so later level-ups no longer reach this quest.
    /// </summary>
    public override void OnFinish()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnChange);
        base.OnFinish();
    }

    /// <summary>
    /// A target of 0 or less counts as finished from the start.
    /// </summary>
    public override bool IsFinish()
    {
        return addedPieces >= targetPieces;
    }
}
