/*
 * Counts coins the player gains toward a target and ignores spending. Start restores the saved
 * total and records the current balance in lastCoin. On each OnCoinChangeMore event, the increase
 * since lastCoin is added to the total and saved. Each OnCoinChangeLess event only moves lastCoin
 * down to the new balance. Completion fires the finish callback, and OnFinish removes both
 * listeners.
 */
using UnityEngine;
using System.Numerics;

public class GetCoinQuest : BaseQuest
{
    private int addedPieces;
    private int targetPieces;
    /// <summary>
    /// Balance seen at the last change; gains are measured from here.
    /// </summary>
    private int lastCoin;

    public GetCoinQuest(int i, string des, int typeInt, string value, string reward, int rType) : base(i, des, typeInt, value, reward, rType)
    {
    }

    public override void Start(System.Action<BaseQuest> fcb)
    {
        addedPieces = QuestHandler.GetIntQuestValue(id);
        lastCoin = DataStatic.player.GetCoin();
        targetPieces = GetTargetInt();
        EvtDispatcher.AddListener(Events.OnCoinChangeMore, Change);
        EvtDispatcher.AddListener(Events.OnCoinChangeLess, Spend);
        base.Start(fcb);
    }

    private void Change(object[] args)
    {
        // If the balance did not rise, nothing is added or saved, but the UI refresh below still
        // fires.
        if (DataStatic.player.GetCoin() > lastCoin)
        {
            // Example: lastCoin 100 and balance 150 adds 50; after a spend to 120, a rise to 130
            // adds only 10.
            addedPieces = addedPieces + DataStatic.player.GetCoin() - lastCoin;
            lastCoin = DataStatic.player.GetCoin();
            QuestHandler.SetQuestValue(id, addedPieces);
            if (IsFinish())
            {
                onFinishCb?.Invoke(this);
            }
        }

        EvtDispatcher.Trigger(Events.OnRefreshQuestUI);
    }

    private void Spend(object[] args)
    {
        lastCoin = DataStatic.player.GetCoin();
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

    public override void OnFinish()
    {
        EvtDispatcher.RemoveListener(Events.OnCoinChangeMore, Change);
        EvtDispatcher.RemoveListener(Events.OnCoinChangeLess, Spend);
        base.OnFinish();
    }

    public override bool IsFinish()
    {
        return addedPieces >= targetPieces;
    }
}
