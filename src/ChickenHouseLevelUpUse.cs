/*
 * Raises the chicken house level. Open loads the requirement row for the next level and shows the
 * bubble, and UseForWork takes one unit per call. Each completed row fires the callback, then
 * either loads the following row or, past needLevel, lets ChickenHouse level up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChickenHouseLevelUpUse : UseResourse
{
    public int needLevel;
    private Action callBack;
    /// <summary>
    /// Rows by level, indexed directly by CurLevel, which must stay between 0 and 3.
    /// </summary>
    private List<List<int>> target = new List<List<int>>();

    public void Open(int curLevel, int needMaxLevel, Action act)
    {
        needLevel = needMaxLevel;
        CurLevel = curLevel + 1;
        MaxLevel = needMaxLevel;
        callBack = act;
        target.Add(new List<int> { 0, 0, 0 });
        target.Add(new List<int> { 0, 0, 0 });
        target.Add(new List<int> { 20, 10, 0 });
        target.Add(new List<int> { 30, 20, 0 });

        need = target[CurLevel];
        // Reopens the bubble and its collider even if a previous run had finished.
        isOver = false;
        GetComponent<BoxCollider>().enabled = true;
        Init();
    }
    public override void Init()
    {
        base.Init();
    }

    public override void UseForWork(int index)
    {
        need[index]--;
        FreshUI();

        //全额
        if (IsAllNeedFull())
        {
            CurLevel++;
            MachiemLevelUp();
            // Past the requested maximum, the run finishes instead of loading a row.
            if (CurLevel > needLevel)
            {
                OnFinish();
                return;
            }

            need = target[CurLevel];
            FreshUI();
        }
    }

    public void MachiemLevelUp()
    {
        callBack?.Invoke();
    }

    public override void OnFinish()
    {
        FindObjectOfType<ChickenHouse>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
