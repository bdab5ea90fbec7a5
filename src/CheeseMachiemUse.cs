/*
 * Shows the cheese machine's requirement bubble. Start calls Init, which appends three need
 * entries and raises the show event with target, offset, scale and an egg counter capped at 10.
 * ReFreshUI later sends updated counts to the same bubble by BubbleId.
 */
using UnityEngine;

public class CheeseMachiemUse : UseResourse
{
    private void Start()
    {
        Init();
    }
    public override void UseForCheeseEgg(int index)
    {
        FreshUI();
    }
    public override void Init()
    {
        // Entries are appended on each call, so Init is meant to run once; here it is called only
        // from Start.
        need.Add(1);
        need.Add(0);
        need.Add(0);

        CheeseMachiemNeedInfo info = default(CheeseMachiemNeedInfo);
        info.Target = transform;
        info.Offset = new Vector3(2.52f, 1.45f, 0f);
        BubbleId = S1.GetNewBubbleID();
        info.Id = BubbleId;
        info.ChangeScale = true;
        info.ScaleIndex = 1f;
        info.Egg = true;
        info.EggCount = 0;
        info.EggMaxCount = 10;
        EvtDispatcher.Trigger(Events.OnShowCheeseMachiemNeed, info);
    }
    /// <summary>
    /// Empty override: progress reaches the bubble only through ReFreshUI.
    /// </summary>
    public override void FreshUI()
    {
    }

    public void ReFreshUI(int eggCount, int maxCount)
    {
        CheeseMachiemNeedInfo info = default(CheeseMachiemNeedInfo);
        info.Id = BubbleId;
        info.Egg = true;
        info.EggCount = eggCount;
        info.EggMaxCount = maxCount;
        EvtDispatcher.Trigger(Events.OnChangeCheeseMachiemNeed, info);
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }
}
