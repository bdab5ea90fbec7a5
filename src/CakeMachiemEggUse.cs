/*
 * Shows a requirement bubble for an egg slot on the cake machine. Start calls Init, which fills
 * the need list and raises the show event with the bubble's target, offset, scale and an egg
 * counter capped at 15. ReFreshUI later pushes updated egg counts to the same bubble by BubbleId.
 */
using UnityEngine;

public class CakeMachiemEggUse : UseResourse
{
    private void Start()
    {
        Init();
    }
    public override void UseForPackageEgg(int index)
    {
        FreshUI();
    }
    public override void Init()
    {
        // Each call appends six entries, only the last one non-zero, so Init is meant to run once;
        // here it is called only from Start.
        need.Add(0);
        need.Add(0);
        need.Add(0);
        need.Add(0);
        need.Add(0);
        need.Add(1);

        CakeMachiemEggNeedInfo info = default(CakeMachiemEggNeedInfo);
        info.Target = transform;
        info.Offset = new Vector3(0.5f, 3f, 0f);
        // At player level 6 the bubble sits at a different offset.
        if (DataStatic.player.GetLevel() == 6)
        {
            info.Offset = new Vector3(1.6f, 4f, 0f);
        }
        BubbleId = S1.GetNewBubbleID();
        info.Id = BubbleId;
        info.ChangeScale = true;
        info.ScaleIndex = 1f;
        info.Egg = true;
        info.EggCount = 0;
        info.EggMaxCount = 15;
        EvtDispatcher.Trigger(Events.OnShowCakeMachiemEggNeed, info);
    }
    /// <summary>
    /// This empty override means base refresh logic does not run for this bubble; egg progress
    /// reaches it only through ReFreshUI.
    /// </summary>
    public override void FreshUI()
    {
    }

    public void ReFreshUI(int eggCount, int maxCount)
    {
        // Only Id, Egg and the two counts are set; the other fields keep their default values.
        CakeMachiemEggNeedInfo info = default(CakeMachiemEggNeedInfo);
        info.Id = BubbleId;
        info.Egg = true;
        info.EggCount = eggCount;
        info.EggMaxCount = maxCount;
        EvtDispatcher.Trigger(Events.OnChangeCakeMachiemEggNeed, info);
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }
}
