/*
 * Shows a milk requirement bubble beside the cake machine. Start calls Init, which fills the need
 * list and raises the show event with target, offset, scale and a counter capped at 15. ReFreshUI
 * later sends new counts to the same bubble by BubbleId.
 */
using UnityEngine;

public class CakeMachiemMilkUse : UseResourse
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
        // Three entries are appended per call, only the first one non-zero, so Init is meant to
        // run once; here it is called only from Start.
        need.Add(1);
        need.Add(0);
        need.Add(0);

        CakeMachiemMilkNeedInfo info = default(CakeMachiemMilkNeedInfo);
        info.Target = transform;
        info.Offset = new Vector3(2.5f, 5f, 0f);
        // At player level 6 the bubble uses a different offset.
        if (DataStatic.player.GetLevel() == 6)
        {
            info.Offset = new Vector3(0.6f, 5f, 0f);
        }
        BubbleId = S1.GetNewBubbleID();
        info.Id = BubbleId;
        info.ChangeScale = true;
        info.ScaleIndex = 1f;
        info.Egg = true;
        info.EggCount = 0;
        info.EggMaxCount = 15;
        EvtDispatcher.Trigger(Events.OnShowCakeMachiemMilkNeed, info);
    }
    /// <summary>
    /// Empty override, so base refresh logic does not run; counts reach the bubble only through
    /// ReFreshUI.
    /// </summary>
    public override void FreshUI()
    {
    }

    public void ReFreshUI(int eggCount, int maxCount)
    {
        CakeMachiemMilkNeedInfo info = default(CakeMachiemMilkNeedInfo);
        info.Id = BubbleId;
        info.Egg = true;
        info.EggCount = eggCount;
        info.EggMaxCount = maxCount;
        EvtDispatcher.Trigger(Events.OnChangeCakeMachiemMilkNeed, info);
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }
}
