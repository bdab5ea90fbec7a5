/*
 * Collects resources and coins to raise the cake machine's level one step at a time, up to a
 * requested maximum. Open sets the target level, loads that level's requirement row from a fixed
 * table, subtracts progress saved in the world's cakeMachiemModel and shows the bubble. UseForWork
 * and UseForGiveMoney then pay into the need list, recording each payment in the model. Once every
 * need is met, the saved progress is reset and the level-up callback fires. The next row then
 * loads, or, past needLevel, CakeMachiemCom is allowed to level up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CakeMachiemLevelUpUse : UseResourse
{
    public int needLevel;
    private Action callBack;
    /// <summary>
    /// Requirement rows by level, with rows 0 and 1 all zero; CurLevel indexes the table directly,
    /// so it must stay between 0 and 3.
    /// </summary>
    private List<List<int>> target = new List<List<int>>();

    public void Open(int curLevel, int needMaxLevel, Action act)
    {
        Offset = new Vector3(0.4f, 4f, 0f);
        // Only a higher maximum reopens the upgrade; repeating the same or a lower maximum changes
        // nothing.
        if (needLevel < needMaxLevel)
        {
            needLevel = needMaxLevel;
            CurLevel = curLevel + 1;
            MaxLevel = needMaxLevel;
            callBack = act;

            // The table is built and saved progress applied only on the first open, while need is
            // still empty.
            if (need.Count < 1)
            {
                target.Add(new List<int> { 0, 0, 0 });
                target.Add(new List<int> { 0, 0, 0 });
                target.Add(new List<int> { 0, 0, 0, 0, 5000, 0, 100 });
                target.Add(new List<int> { 0, 0, 0, 0, 8000, 0, 200 });


                need = target[CurLevel];
                for (int i = 0; i < need.Count; i++)
                {
                    if (need[i] > 0)
                    {
                        // forceShow marks exactly the slots whose requirement is positive.
                        forceShow[i] = true;
                    }
                    else
                    {
                        forceShow[i] = false;
                    }
                }
                List<int> history = DataStatic.player.GetCurrentWorld().cakeMachiemModel.GetUnlockLevelLastUse();
                for (int j = 0; j < need.Count; j++)
                {
                    // Saved history may be shorter than need, so the subtraction stops at its end.
                    // Example: a need of 100 with 30 saved leaves 70, and any result below zero is
                    // clamped to 0.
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


            // Reopening after a finished run re-enables the collider and reloads the row without
            // subtracting saved history.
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
        // Slot 4 is paid in coins through UseForGiveMoney, so work calls leave it untouched.
        if (index != 4)
        {
            need[index]--;
            DataStatic.player.GetCurrentWorld().cakeMachiemModel.ChangeUnlockLevelLastUse(index);
        }
        FreshUI();

        //全额
        if (IsAllNeedFull())
        {
            CurLevel++;
            DataStatic.player.GetCurrentWorld().cakeMachiemModel.ResetUnlockLevelLastUse();
            MachiemLevelUp();
            // CurLevel has passed the requested maximum, so the run ends instead of loading
            // another row.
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
        // index is a coin amount here: paying 200 against 5000 leaves 4800 and takes 200 from the
        // player's coins.
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero, force: false);
        DataStatic.player.GetCurrentWorld().cakeMachiemModel.ChangeUnlockLevelMoneyUse(index);
    }

    public void MachiemLevelUp()
    {
        callBack?.Invoke();
    }

    public override void OnFinish()
    {
        FindObjectOfType<CakeMachiemCom>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
