/*
 * Collects resources and coins to raise the cheese machine's level step by step, up to a requested
 * maximum. Open loads the requirement row for the next level, subtracts progress saved in
 * cheeseMachiemModel and shows the bubble. UseForWork and UseForGiveMoney then pay into need and
 * record each payment. A fully paid row resets the saved progress, fires the callback and may show
 * an interstitial ad. Then either the next row loads, or, past needLevel, CheeseMachiemCom may
 * level up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheeseMachiemLevelUpUse : UseResourse
{
    public int needLevel;
    private Action callBack;
    /// <summary>
    /// Rows indexed directly by CurLevel, which must stay between 0 and 5; rows 2 and 3 list four
    /// resource slots, while rows 4 and 5 add a coin amount at slot 4.
    /// </summary>
    private List<List<int>> target = new List<List<int>>();

    public void Open(int curLevel, int needMaxLevel, Action act)
    {
        Offset = new Vector3(0.4f, 4f, 0f);
        // Only a higher maximum reopens the upgrade; the same or a lower one leaves everything as
        // it is.
        if (needLevel < needMaxLevel)
        {
            needLevel = needMaxLevel;
            CurLevel = curLevel + 1;
            MaxLevel = needMaxLevel;
            callBack = act;

            // The table and saved history are applied only on the first open, while need is still
            // empty.
            if (need.Count < 1)
            {
                target.Add(new List<int> { 0, 0, 0 });
                target.Add(new List<int> { 0, 0, 0 });
                target.Add(new List<int> { 80, 30, 0, 20 });
                target.Add(new List<int> { 100, 60, 0, 50 });
                target.Add(new List<int> { 0, 0, 0, 100, 3000 });
                target.Add(new List<int> { 0, 0, 0, 200, 5000 });

                need = target[CurLevel];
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
                List<int> history = DataStatic.player.GetCurrentWorld().cheeseMachiemModel.GetUnlockLevelLastUse();
                for (int j = 0; j < need.Count; j++)
                {
                    // History shorter than need ends the subtraction early. Example: a need of 80
                    // with 20 saved leaves 60, and a negative result becomes 0.
                    if (history.Count - 1 < j)
                    {
                        break;
                    }
                    else
                    {
                        need[j] -= history[j];
                        if (need[j] < 0)
                        {
                            need[j] = 0;
                        }
                    }
                }
                Init();
            }


            // After a finished run, reopening re-enables the collider and reloads the row without
            // saved history.
            if (isOver)
            {
                isOver = false;
                GetComponent<BoxCollider>().enabled = true;

                need = target[CurLevel];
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
                Init();
            }
        }
    }
    public override void Init()
    {
        base.Init();
    }

    public override void UseForWork(int index)
    {
        // Slot 4 holds coins paid through UseForGiveMoney, so it is skipped here.
        if (index != 4)
        {
            need[index]--;
            DataStatic.player.GetCurrentWorld().cheeseMachiemModel.ChangeUnlockLevelLastUse(index);
        }
        FreshUI();

        //全额
        if (IsAllNeedFull())
        {
            CurLevel++;
            DataStatic.player.GetCurrentWorld().cheeseMachiemModel.ResetUnlockLevelLastUse();
            MachiemLevelUp();
            // From player level 3 upward, each completed level shows an interstitial ad before the
            // finish check.
            if (DataStatic.player.GetLevel() > 2)
            {
                Mgr.adMgr.ForceShowInterstitialAD();
            }
            if (CurLevel > needLevel)
            {
                OnFinish();
                return;
            }

            need = target[CurLevel];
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
            FreshUI();
        }
    }

    public override void UseForGiveMoney(int index)
    {
        // index is the coin amount: paying 500 against 3000 leaves 2500 and deducts 500 coins.
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero, force: false);
        DataStatic.player.GetCurrentWorld().cheeseMachiemModel.ChangeUnlockLevelMoneyUse(index);
    }

    public void MachiemLevelUp()
    {
        callBack?.Invoke();
    }

    public override void OnFinish()
    {
        FindObjectOfType<CheeseMachiemCom>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
