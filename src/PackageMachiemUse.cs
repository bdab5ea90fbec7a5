/*
 * Shows the package machine's egg bubble. Init, called from Start, creates it with 0 of 5 eggs,
 * and ReFreshUI later sends new egg counts to the same bubble by BubbleId.
 */
using UnityEngine;

public class PackageMachiemUse : UseResourse
{
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public override void UseForPackageEgg(int index)
    {
        FreshUI();
    }

    public override void Init()
    {
        // need is filled, but the bubble is built from its own info object and does not show these
        // values.
        need.Add(1);
        need.Add(0);
        need.Add(0);
        PackageMachiemNeedInfo packageMachiemNeedInfo = new PackageMachiemNeedInfo();
        packageMachiemNeedInfo.Target = transform;
        packageMachiemNeedInfo.Offset = new Vector3(0.5f, 5, 0);
        BubbleId = S1.GetNewBubbleID();
        packageMachiemNeedInfo.Id = BubbleId;
        packageMachiemNeedInfo.ChangeScale = true;
        packageMachiemNeedInfo.ScaleIndex = 1;
        packageMachiemNeedInfo.Egg = true;
        packageMachiemNeedInfo.EggCount = 0;
        packageMachiemNeedInfo.EggMaxCount = 5;

        EvtDispatcher.Trigger(Events.OnShowPackageMachiemNeed, packageMachiemNeedInfo);
    }

    /// <summary>
    /// Left empty so that the base refresh never runs; UseForPackageEgg therefore updates nothing,
    /// and counts change only through ReFreshUI.
    /// </summary>
    public override void FreshUI()
    {
    }

    public void ReFreshUI(int eggCount, int maxCount) {
        PackageMachiemNeedInfo packageMachiemNeedInfo = new PackageMachiemNeedInfo();
        packageMachiemNeedInfo.Id = BubbleId;
        packageMachiemNeedInfo.Egg = true;
        packageMachiemNeedInfo.EggCount = eggCount;
        packageMachiemNeedInfo.EggMaxCount = maxCount;
        
        EvtDispatcher.Trigger(Events.OnChangePackageMachiemNeed, packageMachiemNeedInfo);
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }
}
