/*
 * Runs the package machine's level-up bubble with a six-tier table, and the last two tiers also
 * ask for coins in slot 4. Open loads the next tier minus saved progress. UseForWork takes units
 * outside slot 4, and UseForGiveMoney takes coins. Each met tier raises the level, fires the
 * callback and event, rebuilds the machine and loads the next tier, until needLevel is passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PackageMachiemLevelUpUse : UseResourse {
    public int needLevel;
    /// <summary>
    /// Tiers 0 and 1 ask for nothing, tiers 2 and 3 for units in slots 0 and 1, tier 4 for 200 in
    /// slot 1 plus 1000 coins, and tier 5 for 500 plus 3000 coins; CurLevel must be 0 to 5 when
    /// read.
    /// </summary>
    List<List<int>> target = new List<List<int>>();
    System.Action callBack;
    public PackageMachiemCom packageMachiemCom;

    public void Open(int curLevel, int needMaxLevel, System.Action act) {
        Offset = new Vector3(0.4f,4,0);
        Debug.Log("PackageMachiemLevelUp Open!");
        // Only a higher needMaxLevel reopens the bubble; equal or lower values change nothing.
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

                target.Add(new List<int>() { 0, 200, 0, 0, 1000 });

                target.Add(new List<int>() { 0, 500, 0, 0, 3000 });

                // need is the table's own list, so the subtractions below change that entry too.
                need = target[CurLevel];

                for (int i = 0; i < need.Count; i++) {
                    if (need[i] > 0) {
                        forceShow[i] = true;
                    }
                    else {
                        forceShow[i] = false;
                    }

                }

                List<int> changeList = DataStatic.player.GetCurrentWorld().packageMachiemModel.GetUnlockLevelLastUse();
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
        base.Init();
    }

    public override void UseForWork(int index) {
        // Slot 4 is paid only through UseForGiveMoney; for index 4 only the refresh and the
        // completion check run.
        if (index != 4) {
            need[index] -= 1;
            DataStatic.player.GetCurrentWorld().packageMachiemModel.ChangeUnlockLevelLastUse(index);
        }
        FreshUI();
        if (IsAllNeedFull()) {

            CurLevel++;
            DataStatic.player.GetCurrentWorld().packageMachiemModel.ResetUnlockLevelLastUse();
            if (DataStatic.player.GetLevel() > 2) {
                Mgr.adMgr.ForceShowInterstitialAD();
            }
            MachiemLevelUp();

            // Falls back to a scene-wide search when no component is assigned.
            if (!packageMachiemCom) {
                packageMachiemCom = FindObjectOfType<PackageMachiemCom>();
            }
            packageMachiemCom.InitRoot();


            // Example: Open(3, 5, act) gives CurLevel 4 and needLevel 5; meeting tier 4 loads tier
            // 5, and meeting that makes CurLevel 6, which finishes.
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

    /// <summary>
    /// index is a coin amount, and it is saved separately from unit progress.
    /// </summary>
    public override void UseForGiveMoney(int index) {
            need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero);
        DataStatic.player.GetCurrentWorld().packageMachiemModel.ChangeUnlockLevelMoneyUse(index);
    }

    public void MachiemLevelUp() {
        callBack?.Invoke();
        EvtDispatcher.Trigger(Events.OnPackageMachiemLevelUp, CurLevel-1);
    }

    public override void OnFinish() {
        FindObjectOfType<PackageMachiemCom>().canLevelUp = true;
        base.OnFinish();
    }

    public override void FreshUI() {
        base.FreshUI();
    }
}
