/*
 * Gates the cheese machine behind 40 and 30 units in slots 0 and 1. Start builds the requirement,
 * subtracts the world's saved deliveries and shows the bubble, and UseForWork saves each unit.
 * OnFinish runs once all needs are met, or straight from Start if the world is already unlocked.
 * It then activates the machine with an effect and hides this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenCheeseMachiemUse : UseResourse
{
    public GameObject CheeseMachiem;

    // Start is called before the first frame update
    void Start()
    {
        need.Add(40);
        need.Add(30);
        need.Add(0);

        for (int i = 0; i < need.Count; i++)
        {
            if (need[i] > 0)
            {
                forceShow[i] = true;
            }
            else
            {
                forceShow[i] = false;
            }

        }

        // Each saved count is subtracted from its slot and clamped at zero.
        List<int> list = DataStatic.player.GetCurrentWorld().GetCheeseMachiemUnlockUseList();
        for (int i = 0; i < list.Count; i++)
        {
            need[i] -= list[i];
            if (need[i] < 0)
            {
                need[i] = 0;
            }
        }

        Offset = new Vector3(0, 4, 0);
        MaxLevel = 0;
        Init();

        // Init runs first, so the bubble exists before OnFinish closes it for an already unlocked
        // world.
        if(DataStatic.player.GetCurrentWorld().GetCheeseMachiemUnlock()){
            OnFinish();
        }
    }

    public override void Init()
    {

        base.Init();
    }

    public override void UseForWork(int index)
    {
        need[index] -= 1;
        DataStatic.player.GetCurrentWorld().ChangeCheeseMachiemUnlockUseList(index);
        FreshUI();
        if (IsAllNeedFull())
        {
            Mgr.adMgr.ForceShowInterstitialAD();
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        base.OnFinish();

        // The cheesemachiemlv1 analytics event, the unlock event and direction panel 3 happen only
        // on the first unlock, checked before the flag is saved below.
        if(!DataStatic.player.GetCurrentWorld().GetCheeseMachiemUnlock()){
            Mgr.analyMgr.Event("cheesemachiemlv" + 1);
            EvtDispatcher.Trigger(Events.OnUnlockCheeseMachiem);
            DirectionHandler directionHandler = Mgr.uiMgr.Add<MachineDirection>();
            MachineDirection machineDirection = (MachineDirection)directionHandler;
            machineDirection.ChangePanel(3, true);
        }
        DataStatic.player.GetCurrentWorld().SetCheeseMachiemUnlock(true);
        if (CheeseMachiem)
        {
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, transform.position, new Vector3(1.5f,1.5f,1.5f));
            CheeseMachiem.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
