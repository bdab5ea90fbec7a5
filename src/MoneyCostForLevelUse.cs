/*
 * Shows a bubble asking for 100 coins in slot 4, and finishes once UseForWork has taken that many.
 */
using UnityEngine;

public class MoneyCostForLevelUse : UseResourse
{

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public override void Init()
    {
        // Appends rather than replaces, so each Init call adds five more slots.
        need.Add(0);
        need.Add(0);
        need.Add(0);
        need.Add(0);
        need.Add(100);
        Offset = new Vector3(0.5f, 5, 0);
        BubbleId = S1.GetNewBubbleID();
        base.Init();
    }

    public override void UseForWork(int index)
    {
        // index is a coin amount, taken from both the slot and the player's coins.
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero);
        FreshUI();
        if (need[4] <= 0)
        {
            OnFinish();
        }
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }

    public override void OnFinish()
    {

        base.OnFinish();
    }
}
