/*
 * Gates the package machine behind 20 units in slot 0. Start subtracts the world's saved
 * deliveries, shows the bubble and finishes at once if the world is already unlocked. UseForWork
 * saves each unit until all are met. OnFinish marks the world unlocked, activates the machine with
 * an effect and hides this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenPackageMachiemUse : UseResourse
{
    public GameObject PackageMachiem;

    // Start is called before the first frame update
    void Start()
    {
        need.Add(20);
        need.Add(0);
        need.Add(0);
        List<int> list = DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlockUseList();
        for (int i = 0; i < need.Count; i++)
        {
            // Saved deliveries are subtracted slot by slot and clamped at zero.
            need[i] -= list[i];
            if (need[i] < 0)
            {
                need[i] = 0;
            }
        }

        Offset = new Vector3(0, 4, 0);

        MaxLevel = 0;
        Init();

        if (DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlock())
        {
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
        DataStatic.player.GetCurrentWorld().ChangePackageMachiemUnlockUseList(index);
        FreshUI();
        if (IsAllNeedFull())
        {
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        base.OnFinish();
        // The packagemachiemlv1 analytics event and direction panel 2 fire only on the first
        // unlock, checked before the flag is set below.
        if(!DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlock()){
            Mgr.analyMgr.Event("packagemachiemlv" + 1);
            DirectionHandler directionHandler = Mgr.uiMgr.Add<MachineDirection>();
            MachineDirection machineDirection = (MachineDirection)directionHandler;
            machineDirection.ChangePanel(2, true);
        }
        DataStatic.player.GetCurrentWorld().SetPackageMachiemUnlock(true);
        if (PackageMachiem)
        {
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, transform.position, new Vector3(1, 1, 1));
            PackageMachiem.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
