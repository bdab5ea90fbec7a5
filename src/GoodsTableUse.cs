/*
 * Runs a goods-table unlock point with fifteen cost rows of seven slots, where slot 4 is coin, and
 * keeps need as what is still owed on row curIndex. During game initialisation, Start closes the
 * point at once if the saved unlock level has already reached the maximum. Otherwise it loads the
 * current row, subtracts partial use that goodsModel has saved, and calls Init. UseForWork and
 * UseForGiveMoney take payments. Once IsAllNeedFull holds, BagLevelUp raises one goods level and
 * saves the player, and then the next row loads or OnFinish closes the point.
 */
using UnityEngine;

public class GoodsTableUse : UseResourse {
	/// <summary>
	/// Rows are indexed by curIndex; each tier pairs a cost of 50, 150 or 350 in one of five
	/// non-coin slots with a coin cost of 500, 2500 or 8000.
	/// </summary>
	System.Collections.Generic.List<System.Collections.Generic.List<int>> target;
    /// <summary>
    /// Set only when Start finds everything already unlocked, so that OnFinish skips base.OnFinish.
    /// </summary>
    bool isOpenFinish = false;

    GameObject Use;

    WorldGoodsModel goodsModel;

    public GameObject saleMan;

    void Start() {
        target = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
        AddEvents();

        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
        Use = this.transform.Find("yuanjiao").gameObject;
        //如果玩家已经全部解锁，不可用
        //进来是初始化的时候调用，初始化的时候，玩家已经全部解锁了
        if (Mgr.inst.isInitGame)
        {
            maxIndex = AppStatic.GoodsLevelUnlockMaxIndex;
            curIndex = goodsModel.GetUnlockLevel();
            // curIndex is the saved unlock level, so a level at or above maxIndex has no row left
            // to pay.
            if (curIndex >= maxIndex)
            {
                isOpenFinish = true;
                need = new System.Collections.Generic.List<int>() { 0, 0, 0 };
                Use.SetActive(false);
                OnFinish();
                return;
            }
        }
        Offset = new Vector3(0.9f, 3, 0);
        target.Add(new System.Collections.Generic.List<int>() { 50, 0, 0, 0, 500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 50, 0, 0, 500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 50, 500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 500, 50, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 500, 0, 50 });
        target.Add(new System.Collections.Generic.List<int>() { 150, 0, 0, 0, 2500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 150, 0, 0, 2500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 150, 2500, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 2500, 150, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 2500, 0, 150 });
        target.Add(new System.Collections.Generic.List<int>() { 350, 0, 0, 0, 8000, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 350, 0, 0, 8000, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 350, 8000, 0, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 8000, 350, 0 });
        target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 8000, 0, 350 });
        // need is the same list object as the table row, so later decrements change the row
        // itself.
        need = target[curIndex];
        // forceShow is built from the full row before saved use is subtracted, so a slot that is
        // already paid off still stays shown.
        for (int i = 0; i < need.Count; i++) {
            if (need[i] > 0) {
                forceShow[i] = true;
            }
            else {
                forceShow[i] = false;
            }
        }
        // Amounts already used are subtracted and clamped at zero; for example, row 0 with saved
        // use {20,0,0,0,600} leaves 30 in slot 0 and 0 coin.
        System.Collections.Generic.List<int> lastUse = goodsModel.GetUnlockLevelLastUse();
        for (int i = 0; i < need.Count; i++) {
            if (lastUse.Count > i) {
                need[i] -= lastUse[i];
                if (need[i] < 0) {
                    need[i] = 0;
                }
            }
        }
        MachiemIndex = GetMachiemIndex();

        Init();
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    void AddEvents()
    {
    }

    void RemoveEvents()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// index is a slot; coin (slot 4) is paid through UseForGiveMoney, so a call with 4 only
    /// refreshes and rechecks completion.
    /// </summary>
    public override void UseForWork(int index) {
        //不是金钱类型
        if (index != 4) {
            need[index]--;
            goodsModel.ChangeUnlockLevelLastUse(index);
        }
        FreshUI();
        if (IsAllNeedFull()) {
            //升级
            curIndex++;
            //重置前面不是满级的解锁材料
            goodsModel.ResetUnlockLevelLastUse();
            // BagLevelUp reads the unlock level before raising it, so it must run exactly once for
            // each completed row.
            BagLevelUp();
            Mgr.adMgr.ForceShowInterstitialAD();
            // Reaching maxIndex closes the point; otherwise the next row loads and forceShow is
            // rebuilt, with no subtraction because saved use was just reset.
            if (curIndex == maxIndex)
            {
                OnFinish();
            }
            else {
                //进行下一个需求
                need = target[curIndex];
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
    }

    /// <summary>
    /// Here index is a coin amount: it is taken from need[4] and from the player's coin, and
    /// recorded as partial money use.
    /// </summary>
    public override void UseForGiveMoney(int index)
    {
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index);
        goodsModel.ChangeUnlockLevelLastMoneyUse(index);
    }

    /// <summary>
    /// Raises the unlock level by one and, keyed on that new level, one goods type in a cycle of
    /// five: levels 1, 6 and 11 raise JINWAN, 2, 7 and 12 raise YINWAN, so level 8 raises ZUOXUAN.
    /// Afterwards it recomputes MachiemIndex and saves the player.
    /// </summary>
    public void BagLevelUp()
    {
        //背包升级
        int level = goodsModel.GetUnlockLevel() + 1;
        //金碗升级
        if (level == 1 || level == 6 || level == 11)
        {
            goodsModel.SetGoodsLevel((int)SO.Type.JINWAN, goodsModel.GetGoodsLevel((int)SO.Type.JINWAN) + 1);
        }
        //银碗升级
        if (level == 2 || level == 7 || level == 12)
        {
            goodsModel.SetGoodsLevel((int)SO.Type.YINWAN, goodsModel.GetGoodsLevel((int)SO.Type.YINWAN) + 1);
        }
        //左旋升级
        if (level == 3 || level == 8 || level == 13)
        {
            goodsModel.SetGoodsLevel((int)SO.Type.ZUOXUAN, goodsModel.GetGoodsLevel((int)SO.Type.ZUOXUAN) + 1);
        }
        //生死刻升级
        if (level == 4 || level == 9 || level == 14)
        {
            goodsModel.SetGoodsLevel((int)SO.Type.SHENGSIKE, goodsModel.GetGoodsLevel((int)SO.Type.SHENGSIKE) + 1);
        }
        //琼华浆升级
        if (level == 5 || level == 10 || level == 15)
        {
            goodsModel.SetGoodsLevel((int)SO.Type.QIONGHUAJIANG, goodsModel.GetGoodsLevel((int)SO.Type.QIONGHUAJIANG) + 1);
        }
        goodsModel.SetUnlockLevel(level);
        MachiemIndex = GetMachiemIndex();
        DataStatic.player.Save();
    }

    /// <summary>
    /// Maps unlock levels 0–14 onto MACHINE_5–MACHINE_9 in a repeating cycle, so levels 7 and 12
    /// both give MACHINE_7; any other level returns 0.
    /// </summary>
    public int GetMachiemIndex()
    {
        int index = 0;
        switch (goodsModel.GetUnlockLevel())
        {
            case 0:
                index = (int)SO.Type.MACHINE_5;
                break;
            case 1:
                index = (int)SO.Type.MACHINE_6;
                break;
            case 2:
                index = (int)SO.Type.MACHINE_7;
                break;
            case 3:
                index = (int)SO.Type.MACHINE_8;
                break;
            case 4:
                index = (int)SO.Type.MACHINE_9;
                break;
            case 5:
                index = (int)SO.Type.MACHINE_5;
                break;
            case 6:
                index = (int)SO.Type.MACHINE_6;
                break;
            case 7:
                index = (int)SO.Type.MACHINE_7;
                break;
            case 8:
                index = (int)SO.Type.MACHINE_8;
                break;
            case 9:
                index = (int)SO.Type.MACHINE_9;
                break;
            case 10:
                index = (int)SO.Type.MACHINE_5;
                break;
            case 11:
                index = (int)SO.Type.MACHINE_6;
                break;
            case 12:
                index = (int)SO.Type.MACHINE_7;
                break;
            case 13:
                index = (int)SO.Type.MACHINE_8;
                break;
            case 14:
                index = (int)SO.Type.MACHINE_9;
                break;
        }
        return index;
    }

    /// <summary>
    /// Hides saleMan and Use, disables the BoxCollider that this object must carry, and sets
    /// isOver.
    /// </summary>
    public override void OnFinish()
    {
        if (!isOpenFinish) {
            base.OnFinish();
        }
        if (saleMan.activeSelf) {
            saleMan.SetActive(false);
        }
        this.GetComponent<BoxCollider>().enabled = false;
        isOver = true;
        Use.SetActive(false);
    }

    public override void FreshUI() {
        base.FreshUI();
    }
}
