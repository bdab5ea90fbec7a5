/*
 * Runs the level-up station of a machine. Open picks the need list for the next level, subtracts
 * the uses already saved in the world's model and shows the bubble. Each UseForWork spends one of
 * a slot and saves it. When every slot is met it raises CurLevel, clears the saved uses and
 * invokes the callback. Once CurLevel passes needLevel it finishes and sets canLevelUp on
 * TranslateMachiemCom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TranslateMachiemLevelUpUse : UseResourse
{
    List<List<int>> target = new List<List<int>>();
    public int needLevel;
    Action callBack;

    public void Open(int curLevel, int needMaxLevel, Action act)
    {
        Debug.Log("TranslateMachiemLevelUp Open!");
        needLevel = needMaxLevel;
        CurLevel = curLevel + 1;
        MaxLevel = needMaxLevel;
        callBack = act;
        Offset = new Vector3(0, 2, 0);
        target.Add(new List<int>() { 0, 0, 0 });
        target.Add(new List<int>() { 0, 0, 0 });
        target.Add(new List<int>() { 40, 30, 0 });
        // need refers to the list stored in target, so the changes below also change that entry.
        // Example: curLevel 1 gives CurLevel 2 and need {40,30,0}; with saved uses {5,0,0} the
        // loop makes it {35,30,0}.
        need = target[CurLevel];
        isOver = false;
        GetComponent<BoxCollider>().enabled = true;
        List<int> temp = DataStatic.player.GetCurrentWorld().translateMachiemModel.GetUnlockLevelLastUse();
        for (int i = 0; i < need.Count; i++)
        {
            need[i] -= temp[i];
            if (need[i] < 0)
            { 
                need[i] = 0;
            }
        
        }
        Init();
    }

    public override void Init()
    {
        base.Init();
    }
    public override void UseForWork(int index)
    {
        need[index]--;
        // Each use is saved in the model, so a later Open subtracts it again.
        DataStatic.player.GetCurrentWorld().translateMachiemModel.ChangeUnlockLevelLastUse(index);
        FreshUI();
        if (IsAllNeedFull())
        {
            CurLevel = CurLevel + 1;
            DataStatic.player.GetCurrentWorld().translateMachiemModel.ResetUnlockLevelLastUse();
            
            MachiemLevelUp();
            
            // The check comes after the callback, so the last level still invokes it before
            // OnFinish.
            if (CurLevel > needLevel)
            { 
                OnFinish();
                return;
            }
            // Reached only while CurLevel is at most needLevel; the next list is taken from target
            // by that level.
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
        
        FindObjectOfType<TranslateMachiemCom>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI()
    {
        
        base.FreshUI();
    }

}
