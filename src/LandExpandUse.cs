/*
 * Runs a land unlock point paid in resources and coin, with an optional timed wait before the land
 * opens. Start, while need is empty, loads the row for LandExpandIndex and subtracts saved partial
 * use. If the cost is then met, it either opens a land already marked unlocked, resumes its
 * countdown, or calls UseForWork(4) to mark it; otherwise Init shows the point. UseForWork marks
 * the land once costs are full and starts a countdown when AppStatic.LandUnlockTimer has one.
 * UnlockLand stops any countdown and saves the land level and use level.
 */
using UnityEngine;
using System.Collections;

public class LandExpandUse : UseResourse {
    private System.Collections.Generic.List<System.Collections.Generic.List<int>> target = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();

    LandExpandModel landExpandModel;

    /// <summary>
    /// 要解锁哪一块地
    /// </summary>
    public int LandExpandIndex;

    Coroutine countDownCoroutine;

    void Start() {
        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;
        if (need.Count < 1)
        {
            #region 需要的资源数
            // Rows have five to eight slots; slot 4 is the coin cost, which UseForWork never
            // decrements.
            target.Add(new System.Collections.Generic.List<int>() { 10, 5, 0, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 65, 50, 0, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 50, 50, 0, 20, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 10, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 80, 45, 0, 20, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 80, 0, 20, 100, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 100, 0, 50, 200, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 50, 800, 0, 20 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 100, 0, 10 });
            target.Add(new System.Collections.Generic.List<int>() { 100, 0, 0, 0, 0, 0, 10, 10 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 800, 0, 0 });
            target.Add(new System.Collections.Generic.List<int>() { 0, 0, 0, 0, 2000, 0, 0, 50 });
            #endregion

            need = target[LandExpandIndex];

            for (int i = 0; i < need.Count; i++) {
                if (i < forceShow.Count) {
                    if (need[i] > 0) {
                        forceShow[i] = true;
                    }
                    else
                    {
                        forceShow[i] = false;
                    }
                }
            }

            #region
            // The guard skips saved entries past the row's length, and values clamp at zero, so a
            // need of 50 with 60 saved becomes 0.
            System.Collections.Generic.List<int> lastUse = landExpandModel.GetUnlockLevelLastUse(LandExpandIndex);
            for (int i = 0; i < lastUse.Count; i++) {
                if (need.Count > i)
                {
                    need[i] -= lastUse[i];
                    if (need[i] < 0)
                    {
                        need[i] = 0;
                    }
                }
            }
            #endregion

            if (IsAllNeedFull()) {
                //资源够解锁
                if (landExpandModel.GetLandUseUnlock(LandExpandIndex))
                {
                    //倒计时完
                    if (landExpandModel.GetLandCountDownTime(LandExpandIndex) <= System.DateTime.Now)
                    {
                        // A saved end time at or before now opens the land at once; a later one
                        // resumes the wait.
                        UnlockLand();
                    }
                    else {
                        OpenCountDown();
                    }
                }
                else
                {
                    //手动解锁
                    UseForWork(4);
                }
            }
            else {
                Init();
            }
        }
    }

    public override void Init() {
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
    /// Slot 4 is coin and is paid through UseForGiveMoney, so a call with 4 only rechecks
    /// completion; Start relies on this to finish a cost that is already met.
    /// </summary>
    public override void UseForWork(int index) {
        if (index != 4) {
            need[index]--;
            landExpandModel.ChangeUnlockLevelLastUse(LandExpandIndex, index);
        }
        FreshUI();
        if(IsAllNeedFull())
        {
            // This step runs once per land, because SetLandUnlock records it; a later full check
            // only calls OnFinish. The ad shows only for lands past index 2 when the player level
            // is above 3.
            if(!landExpandModel.GetLandUseUnlock(LandExpandIndex))
            {
                if (DataStatic.player.GetLevel() > 3 && LandExpandIndex > 2)
                {
                    Mgr.adMgr.ForceShowInterstitialAD();
                }
                landExpandModel.SetLandUnlock(LandExpandIndex, true);
                //初步解锁成功，倒计时开始
                if (AppStatic.LandUnlockTimer[LandExpandIndex] > 0)
                {
                    landExpandModel.OpenLandCountDownTime(LandExpandIndex);
                    OpenCountDown();
                }
                else
                {
                    UnlockLand();
                }
            }
            // OnFinish runs whenever costs are full, whether the land opens now or waits on its
            // countdown.
            OnFinish();
        }
    }

    public override void UseForGiveMoney(int index)
    {
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index);
        landExpandModel.ChangeUnlockLevelLastMoneyUse(LandExpandIndex, index);
    }

    /// <summary>
    /// Stops a running countdown and signals its end, updates the tip on the scene's
    /// LandExpandUseCom, and saves land level index plus one. For land 0, or once the truck flag is
    /// set, it also saves the use level.
    /// </summary>
    public void UnlockLand()
    {
        if (countDownCoroutine != null) {
            StopCoroutine(countDownCoroutine);
            EvtDispatcher.Trigger(Events.OnShowLandCountDownFinish, LandExpandIndex);
        }

        FindObjectOfType<LandExpandUseCom>().ChangeLandUnlockTip(LandExpandIndex);
        
        //解锁地块
        landExpandModel.SetLandExpandLevel(LandExpandIndex + 1);
        if (LandExpandIndex < 1 || landExpandModel.GetIsTruckOver())
        {
            Debug.Log("unlock:" + LandExpandIndex);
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
            else
            {
                int useLevel = LandExpandIndex + 1;
                // Above player level 4, the use level skips lands already unlocked: from land 7,
                // useLevel starts at 8, and if lands 9 and 10 are unlocked but 11 is not, it ends
                // at 10.
                if (DataStatic.player.GetLevel() > 4)
                {
                    while (landExpandModel.GetIsLandUnlock(useLevel + 1))
                    {
                        useLevel++;
                    }
                }
                landExpandModel.SetLandExpandUseLevel(useLevel);
            }
        }
    }

    /// <summary>
    /// Only a land marked unlocked gets a countdown; an earlier coroutine is stopped first, so at
    /// most one runs per point.
    /// </summary>
    public void OpenCountDown() {
        if (landExpandModel.GetLandUseUnlock(LandExpandIndex)) {
            if (countDownCoroutine != null)
            {
                StopCoroutine(countDownCoroutine);
            }
            countDownCoroutine = StartCoroutine(CheckCountDown());
            FindObjectOfType<LandExpandUseCom>().ChangeLandUnlockTip(LandExpandIndex);
        }
    }
    /// <summary>
    /// Reused so that the once-a-second poll does not allocate a new wait each time.
    /// </summary>
    WaitForSeconds waitForOneSeconds = new WaitForSeconds(1);
    /// <summary>
    /// Waits one frame and then until MainGamePanel exists, shows the countdown with a per-land
    /// offset (Vector3.zero past index 11), checks the saved end time every second and opens the
    /// land once it passes.
    /// </summary>
    IEnumerator CheckCountDown()
    {
        yield return 0;
        while (Mgr.uiMgr.Get<MainGamePanel>() == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        Vector3 pos = Vector3.zero;
        switch (LandExpandIndex)
        {
            case 0: pos = new Vector3(-5, 4, 0); break;
            case 1: pos = new Vector3(-5, 4, 0); break;
            case 2: pos = new Vector3(-4, 4, 0); break;
            case 3: pos = new Vector3(5, 7.5f, 0); break;
            case 4: pos = new Vector3(-6, 1, 0); break;
            case 5: pos = new Vector3(1, 2, 0); break;
            case 6: pos = new Vector3(1, 2, 0); break;
            case 7: pos = new Vector3(1, 2, 0); break;
            case 8: pos = new Vector3(2.5f, 7, 0); break;
            case 9: pos = new Vector3(1, 2, 0); break;
            case 10: pos = new Vector3(0, 10, 0); break;
            case 11: pos = new Vector3(0, 4, 0); break;
        }
        EvtDispatcher.Trigger(Events.OnShowLandCountDown, this.transform, pos, true, LandExpandIndex);
        while (landExpandModel.GetLandCountDownTime(LandExpandIndex) > System.DateTime.Now)
        {
            yield return waitForOneSeconds;
        }
        UnlockLand();
    }

    public override void OnFinish()
    {
        base.OnFinish();
    }

    public override void FreshUI() {
        base.FreshUI();
    }
}
