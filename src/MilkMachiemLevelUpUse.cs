/*
 * Runs the milk machine's level-up bubble. Open sets the level range and loads the next level's
 * requirement from a fixed table, minus progress saved in the machine's model. UseForWork then
 * takes one unit at a time. Each met level raises CurLevel, fires the callback and event, rebuilds
 * the machine root and loads the next tier, until needLevel is passed and the bubble finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MilkMachiemLevelUpUse : UseResourse {
    public int needLevel;
    /// <summary>
    /// Requirement per level: entries 0 and 1 ask for nothing, 2 asks for {20,10,0} and 3 for
    /// {30,20,0}, so CurLevel must be 0 to 3 whenever it is read.
    /// </summary>
    List<List<int>> target = new List<List<int>>();
    System.Action callBack;
    public bool canWork;
    MilkMachiemCom milkMachiemCom;
    public void Open(int curLevel, int needMaxLevel, System.Action act) {
        if (milkMachiemCom == null) {
            milkMachiemCom = transform.parent.GetComponent<MilkMachiemCom>();
        }
        Offset = new Vector3(1, 2.75f, 0);

        // Only a needMaxLevel higher than the stored one does anything; equal or lower values
        // leave all state unchanged.
        if (needLevel < needMaxLevel) {
            needLevel = needMaxLevel;
            CurLevel = curLevel + 1;
            MaxLevel = needMaxLevel;
            callBack = act;
            if (need.Count < 1) {

                target.Add(new List<int>() { 0, 0, 0 });

                target.Add(new List<int>() { 0, 0, 0 });

                target.Add(new List<int>() { 20, 10, 0 });

                target.Add(new List<int>() { 30, 20, 0 });

                // need is the table entry's own list object, so the subtractions below change that
                // entry too.
                need = target[CurLevel];

                for (int i = 0; i < need.Count; i++) {
                    if (need[i] > 0) {
                        forceShow[i] = true;
                    }
                    else {
                        forceShow[i] = false;
                    }

                }

                List<int> changeList = milkMachiemCom.milkMachiemModel.GetUnlockLevelLastUse();
                for (int i = 0; i < need.Count; i++) {
                    if (changeList.Count - 1 < i) {
                        break;
                    }

                    need[i] -= changeList[i];

                    if (need[i] < 0) {
                        need[i] = 0;
                    }

                }

                Init();
            }

            // After an earlier finish, the collider is re-enabled and the tier is reloaded from
            // the table before it is shown again.
            if (isOver) {
                isOver = false;
                GetComponent<BoxCollider>().enabled = true;

                need = target[CurLevel];

                for (int i = 0; i < need.Count; i++) {
                    if (need[i] > 0) {
                        forceShow[i] = true;
                    }
                    else {
                        forceShow[i] = false;
                    }

                }
                Init();
            }



        }
    }


    public override void Init() {
        // canWork becomes true five seconds after each Init and is never set back to false here.
        StartCoroutine(Wait());
        base.Init();
    }

    IEnumerator Wait() {
        yield return new WaitForSeconds(5);
        canWork = true;
    }

    public override void UseForWork(int index) {
        need[index] -= 1;
        milkMachiemCom.milkMachiemModel.ChangeUnlockLevelLastUse(index);
        FreshUI();
        if (IsAllNeedFull()) {

            CurLevel++;
            milkMachiemCom.milkMachiemModel.ResetUnlockLevelLastUse();
            if (DataStatic.player.GetLevel() > 2) {
                Mgr.adMgr.ForceShowInterstitialAD();
            }

            MachiemLevelUp();

            if (milkMachiemCom == null) {
                milkMachiemCom = transform.parent.GetComponent<MilkMachiemCom>();
            }
            milkMachiemCom.InitRoot();


            // Example: Open(1, 3, act) sets CurLevel 2 and needLevel 3; meeting {20,10,0} loads
            // {30,20,0}, and meeting that makes CurLevel 4, which finishes.
            if (CurLevel > needLevel) {
                OnFinish();
                return;
            }

            need = target[CurLevel];

            for (int i = 0; i < need.Count; i++) {
                if (need[i] > 0) {
                    forceShow[i] = true;
                }
                else {
                    forceShow[i] = false;
                }

            }

            FreshUI();
        }
    }


    public void MachiemLevelUp() {
        callBack?.Invoke();
        // CurLevel has already been increased, so CurLevel - 1 is the level just completed.
        EvtDispatcher.Trigger(Events.OnMilkMachiemLevelUp, CurLevel-1);
    }

    public override void OnFinish() {
        transform.parent.GetComponent<MilkMachiemCom>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI() {
        base.FreshUI();
    }
}
