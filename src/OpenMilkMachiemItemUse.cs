/*
 * Unlocks one milk machine slot. Start finds the MilkMachiemCom three parents up and copies this
 * slot's requirement from that machine's table. UseForWork takes units outside slot 4, and
 * UseForGiveMoney takes coins. OnFinish shows Target, hides this object, advances the machine and
 * requests a cow. OnLoadFinish restores an already unlocked slot with only the visual part.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenMilkMachiemItemUse : UseResourse
{
    public GameObject Target;
    public int MilkMachiemIndex = 1;

    MilkMachiemCom com;

    // Start is called before the first frame update
    void Start()
    {
        if (com == null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        if (com.MilkMachiemIndex == 1)
        {
            // The table row is copied into a new list, so deliveries leave the shared table
            // unchanged; machine indexes other than 1 or 2 leave need as it was.
            need = new List<int>(AppStatic.MilkMachiemIndexCount[MilkMachiemIndex]);
        }
        else if (com.MilkMachiemIndex == 2)
        {
            need = new List<int>(AppStatic.SecondMilkMachiemIndexCount[MilkMachiemIndex]);
        }
        Offset = new Vector3(0, 1.3f, 0);

        Init();
    }

    public override void Init()
    {

        base.Init();
    }

    public override void UseForWork(int index)
    {
        if (index != 4)
        {
            need[index] -= 1;
        }
        FreshUI();
        if (IsAllNeedFull())
        {
            // Only slots above 3 show an interstitial ad when unlocked.
            if (MilkMachiemIndex > 3)
            {
                Mgr.adMgr.ForceShowInterstitialAD();
            }
            OnFinish();
        }
    }

    public override void UseForGiveMoney(int index) {
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero);
    }

    public override void OnFinish()
    {
        base.OnFinish();

        if (!Target.activeSelf)
        {
            Target.SetActive(true);
        }
        gameObject.SetActive(false);
        if (com == null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        com.IndexLevelUp();

        // At player level 6, slots below 6 spawn the cow on one side and the rest on the other;
        // every other level uses a single offset.
        if (DataStatic.player.GetLevel() == 6) {
            if (MilkMachiemIndex < 6) {
                EvtDispatcher.Trigger(Events.OnAddCow, transform.position + new Vector3(-1.25f, 0, 4));
            }
            else {
                EvtDispatcher.Trigger(Events.OnAddCow, transform.position + new Vector3(1.25f, 0, -4));

            }
        }  else{
            EvtDispatcher.Trigger(Events.OnAddCow, transform.position + new Vector3(1.25f, 0, -3));
        }



    }

    /// <summary>
    /// Skips IndexLevelUp, the ad and the cow. It marks Target as directly created before
    /// activating it, so the flag is already set when Target becomes active.
    /// </summary>
    public void OnLoadFinish()
    {
        base.OnFinish();
        if (com == null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        if (!Target.activeSelf)
        {
            Target.GetComponent<MilkMachiemItemCom>().isDirectCreat = true;
            Target.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
