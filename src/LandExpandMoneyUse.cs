/*
 * Runs a coin-only land unlock point. Start, while need is still empty, picks the cost row for
 * LandExpandIndex, marks the slots that have a positive cost in forceShow, subtracts saved partial
 * use and calls Init. UseForWork takes coin; once need[4] reaches zero it saves the land level,
 * unlocks use points when allowed, resets saved partial use and calls OnFinish.
 */
using UnityEngine;

public class LandExpandMoneyUse : UseResourse {
    private System.Collections.Generic.List<System.Collections.Generic.List<int>> target = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();

    LandExpandModel landExpandModel;

    /// <summary>
    /// 要解锁哪一块地
    /// </summary>
    public int LandExpandIndex;

    void Start() {
        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;
        // Setup runs only while need has no entries, so a need that is already filled leaves the
        // point as it is.
        if (need.Count < 1)
        {
            #region 需要的资源数
            target.Add(new System.Collections.Generic.List<int>() { 10, 5, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 60, 40, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 60, 40, 0, 20 });
            target.Add(new System.Collections.Generic.List<int>() { 10, 5, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 40, 40, 0, 20 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 100, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 100, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 100, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 500, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 1000, 0, 0 });
            #endregion

            need = target[LandExpandIndex];

            for (int i = 0; i < need.Count; i++) {
                // forceShow is written only at indexes it already has.
                if (i < forceShow.Count)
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
            }

            #region
            // Saved amounts are subtracted per slot and clamped at zero; for example, row 5 needs
            // 100 coin, and with 30 saved it needs 70.
            System.Collections.Generic.List<int> lastUse = landExpandModel.GetUnlockLevelLastUse(LandExpandIndex);
            for (int i = 0; i < lastUse.Count; i++) {
                need[i] -= lastUse[i];
                if (need[i] < 0) {
                    need[i] = 0;
                }
            }
            #endregion

            Init();
        }
    }

    public override void Init() {
        // Land 3 gets a positive x offset; every other land gets a negative one.
        if (LandExpandIndex != 3)
        {
            Offset = new Vector3(-2, 0.5f, 0);
        }
        else {
            Offset = new Vector3(1, 0.5f, 0);
        }
        base.Init();
    }

    /// <summary>
    /// index is a coin amount taken from need[4] and from the player's coin; the unlock fires once
    /// the remaining coin is zero or below.
    /// </summary>
    public override void UseForWork(int index)
    {
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index);
        FreshUI();
        if (need[4] <= 0) {
            //解锁地块
            landExpandModel.SetLandExpandLevel(LandExpandIndex + 1);
            // Use points open only for land 0 or once the truck flag is set. Lands 3 and 6 open
            // two use levels each, land 5 opens level 6, and any other land opens its index plus
            // one.
            if (LandExpandIndex < 1 || landExpandModel.GetIsTruckOver())
            {
                //解锁如何使用的使用点
                if (LandExpandIndex == 3)
                {
                    landExpandModel.SetLandExpandUseLevel(4);
                    landExpandModel.SetLandExpandUseLevel(5);
                }
                else if (LandExpandIndex == 5)
                {
                    landExpandModel.SetLandExpandUseLevel(6);
                }
                else if (LandExpandIndex == 6)
                {
                    landExpandModel.SetLandExpandUseLevel(7);
                    landExpandModel.SetLandExpandUseLevel(8);
                }
                else {
                    landExpandModel.SetLandExpandUseLevel(LandExpandIndex + 1);
                }
            }
            DataStatic.player.GetCurrentWorld().landExpandModel.ResetUnlockLevelLastUse();
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }

    public override void FreshUI() {
        base.FreshUI();
    }
}
