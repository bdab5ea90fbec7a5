/*
 * Runs an unlock point that needs eight of slot 0. Each UseForWork spends one, and once nothing
 * remains, or when the world already has the start base unlocked, OnFinish saves the unlock, shows
 * the milk machine and work table, tells the controller and hides this object. From Start until
 * OnDestroy it also listens for OnGetBaseBox and shows a child arrow when that event fires.
 */
using UnityEngine;

public class StartOpenMilkUse : UseResourse
{
    public GameObject MilkMachiem;
    public GameObject WorkTable;

    public BaseIncGameController BaseIncGameController;

    void Start()
    {
        BaseIncGameController = FindObjectOfType<BaseIncGameController>();
        need.Add(8);
        need.Add(0);
        need.Add(0);
        Offset = new Vector3(0, 0.35f, 0);
        ScaleIndex = 0.83333f;
        Init();
        AddEvents();
        // A world with the start base already unlocked goes straight to the finished state, after
        // Init has shown the bubble.
        if (DataStatic.player.GetCurrentWorld().GetStartBaseUnlock())
        {
            OnFinish();
        }
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnGetBaseBox, OnGetEgg);
    }

    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnGetBaseBox, OnGetEgg);
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void UseForWork(int index)
    {
        if (DataStatic.player.GetLevel() == 1)
        { 
            DataStatic.player.GetIsFirstUseMilk();
        }
        // Nothing clamps the count here; IsAllNeedFull treats any count at zero or below as met.
        need[index]--;
        FreshUI();
        if (IsAllNeedFull())
        {
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        base.OnFinish();
        if (DataStatic.player.GetLevel() == 1)
        {
            DataStatic.player.GetIsFirstUnlockMilkMachiem();
        }
        // This is checked before the flag is set below, so the direction panel opens only on the
        // first unlock and not when a saved world is loaded.
        if (!DataStatic.player.GetCurrentWorld().GetStartBaseUnlock())
        {
            Mgr.uiMgr.Add<MachineDirection>().ChangePanel(1);
        }
        DataStatic.player.GetCurrentWorld().SetStartBaseUnlock(true);
        // The level-up effect plays only when the machine was hidden, so a machine that is already
        // active gets no effect.
        if (!MilkMachiem.activeSelf)
        {
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, transform.position, new Vector3(1, 1, 1));
            MilkMachiem.SetActive(true);
        }
        if (WorkTable)
        {
            WorkTable.SetActive(true);
        }
        if (BaseIncGameController)
        {
            BaseIncGameController.OnUnlockLevelUp(null);
        }
        EvtDispatcher.Trigger(Events.OnOpenMilkMachiem);
        gameObject.SetActive(false);
    }

    public override void FreshUI()
    {

        base.FreshUI();
    }

    private void OnGetEgg(object[] args)
    {
        if(transform.Find("jiantou"))
        { 
            transform.Find("jiantou").gameObject.SetActive(true);
        }
    }
}
