/*
 * Gates the translate machine behind 10 units in slot 0. Start subtracts the world's saved
 * deliveries, shows the bubble and finishes at once if the world is already unlocked. UseForWork
 * saves each unit. OnFinish saves the unlock, activates Machiem if it is inactive and hides this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenTranslateMachiemUse : UseResourse
{
    public GameObject Machiem;

    // Start is called before the first frame update
    void Start()
    {
        need.Add(10);
        need.Add(0);
        need.Add(0);
        List<int> list = DataStatic.player.GetCurrentWorld().GetTranslateMachiemUnlockUseList();
        for (int i = 0; i < need.Count; i++)
        {
            // Each saved count is subtracted from its slot and clamped at zero.
            need[i] -= list[i];
            if (need[i] < 0)
            {
                need[i] = 0;
            }
        }

        Offset = new Vector3(0, 1.3f, 0);

        Init();
        if (DataStatic.player.GetCurrentWorld().GetTranslateMachiemUnlock())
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
        DataStatic.player.GetCurrentWorld().ChangeTranslateMachiemUnlockUseList(index);
        FreshUI();
        if (IsAllNeedFull())
        {
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        base.OnFinish();

        DataStatic.player.GetCurrentWorld().SetTranslateMachiemUnlock(true);

        if (!Machiem.activeSelf) {
            Machiem.SetActive(true);
        }
        gameObject.SetActive(false);

    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
