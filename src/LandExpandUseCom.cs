/*
 * Drives the expandable land plots of the current world: it shows or hides purchase points and
 * reveals the scenery of each plot as it unlocks. Start subscribes to three events, collects the
 * tip groups from the sibling LandExpandCom object and calls LandInit. LandInit replays every
 * saved unlock through OnUnlockLand in ascending order, then fires open or close events for the
 * purchase points up to a computed index. OnUnlockLand picks the OpenLand method for a plot; that
 * method toggles children by name and may run a one-time step guarded by a world flag. CloseExpand
 * removes the listeners on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class LandExpandUseCom : MonoBehaviour
{
    /// <summary>
    /// Tip groups, in the child order of the sibling LandExpandCom. Entry i belongs to purchase
    /// point i, and OnUnlockLand treats entry LandIndex - 1 as the plot being opened.
    /// </summary>
    public List<GameObject> LandExpandTips = new List<GameObject>();
    /// <summary>
    /// The open and close handlers accept only indices below MaxLandExpandLevel - 1, which means 0
    /// to 11.
    /// </summary>
    private int MaxLandExpandLevel = 13;
    /// <summary>
    /// Set by GameObjectInit. It lets OnUnlockLand build the tip list on demand if an unlock event
    /// arrives before Start.
    /// </summary>
    private bool IsInit;

    LandExpandModel landExpandModel;
    TrainModel trainModel;
    GameObject Train;
    /// <summary>
    /// The player level, captured once in Start. The open handler compares against this snapshot,
    /// not the live level.
    /// </summary>
    private int curLevel;

    // Start is called before the first frame update
    void Start()
    {
        // The listeners are added before LandInit, so the unlock, open and close events it fires
        // reach this object's own handlers.
        EvtDispatcher.AddListener(Events.OnOpenLandExpandUse, OnOpenLandExpandUse);
        EvtDispatcher.AddListener(Events.OnCloseLandExpandUse, OnCloseLandExpandUse);

        EvtDispatcher.AddListener(Events.OnUnlockLand, OnUnlockLand);
        curLevel =  DataStatic.player.GetLevel();
        // Found by name across the whole scene. The camera follows it during the first unlock of
        // plot 3.
        Train = GameObject.Find("Train");
        GameObjectInit();
        LandInit();
    }
    /// <summary>
    /// Collects every child of the sibling LandExpandCom object as a tip group and marks the list
    /// as ready.
    /// </summary>
    public void GameObjectInit()
    {
        IsInit = true;
        // The list is rebuilt from scratch on each call, so repeated calls do not append duplicate
        // entries.
        LandExpandTips = new List<GameObject>();
      
        GameObject LandExpand = transform.parent.Find("LandExpandCom").gameObject;
        for (int i = 0; i < LandExpand.transform.childCount; i++)
        {
            LandExpandTips.Add(LandExpand.transform.GetChild(i).gameObject);
        }

    }
    /// <summary>
    /// Needs GameObjectInit to run first, because the replayed unlocks index into LandExpandTips.
    /// It reads both models from the current world before firing anything.
    /// </summary>
    private void LandInit()
    {
        if (!IsInit)
        {
            GameObjectInit();
        }
        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;
        trainModel = DataStatic.player.GetCurrentWorld().trainModel;

        // The ids are copied into a new list before sorting. Sorting makes the plots replay from
        // the lowest id up, so each later plot opens after the neighbours it changes.
        List<int> UnlockList = new List<int>(landExpandModel.GetUnlockLevelId());
        UnlockList.Sort();
        for (int i = 0; i < UnlockList.Count; i++)
        {
            EvtDispatcher.Trigger(Events.OnUnlockLand, UnlockList[i]);
        }
        int level = -1;
        bool contineu = false;
        // Finds the first gap, where a sorted id differs from its position. For unlocked ids 0, 1,
        // 2, 5 the loop stops at i = 3, so level is 3.
        for (int i = 0; i < UnlockList.Count; i++)
        {
            if (UnlockList[i] != i)
            {
                level = i;
                contineu = true;
                break;
            }
        }
        // With no gap, level falls back to the model's use level. It is raised to the highest
        // unlocked id when that use level is itself unlocked and lower: ids 0, 1, 2 with use level
        // 1 give level 2. An empty list keeps the use level, and because Contains fails first,
        // UnlockList[Count - 1] is never read.
        if (!contineu)
        {
            level = landExpandModel.GetLandExpandUseLevel();
            if (UnlockList.Contains(landExpandModel.GetLandExpandUseLevel()) && UnlockList[UnlockList.Count - 1] > landExpandModel.GetLandExpandUseLevel())
            {
                level = UnlockList[UnlockList.Count - 1];
            }
        }
        // Inclusive loop: purchase point i stands for plot i + 1. The point is opened while that
        // plot is still locked and closed once it is unlocked. At a player level above 3 every
        // index is handled; at exactly 3, only while the use level is 2 or less; below 3, none.
        for (int i = 0; i <= level; i++)
        {
            if (landExpandModel.GetIsLandUnlock(i + 1) == false)
            {
                if (DataStatic.player.GetLevel() > 3)
                {
                    EvtDispatcher.Trigger(Events.OnOpenLandExpandUse, i);
                }
                else
                {
                    if (DataStatic.player.GetLevel() == 3 && landExpandModel.GetLandExpandUseLevel() <= 2)
                    {
                        EvtDispatcher.Trigger(Events.OnOpenLandExpandUse, i);
                    }
                }

            }
            else
            {
                if (DataStatic.player.GetLevel() > 3)
                {
                    EvtDispatcher.Trigger(Events.OnCloseLandExpandUse, i);
                }
                else
                {
                    if (DataStatic.player.GetLevel() == 3 && landExpandModel.GetLandExpandUseLevel() <= 2)
                    {
                        EvtDispatcher.Trigger(Events.OnCloseLandExpandUse, i);
                    }
                }
            }
        }
    }
    public void OnOpenLandExpandUse(object[] args)
    {
        int LandExpandIndex = (int)args[0];
        // Indices 0 to 3 show at any curLevel: through the first branch at 4 or less and through
        // the second above 4. Indices 4 to 11 show only when curLevel exceeds 4, and 7 and 8 also
        // need plot 7 unlocked.
        if (LandExpandIndex < MaxLandExpandLevel - 1)
        {
            if (LandExpandIndex < 4 && curLevel <= 4)
            {
                // Showing a point activates child LandExpandIndex of this transform, tells its
                // LandExpandUse which index it has, and turns on the tip children whose names
                // start with Land.
                transform.GetChild(LandExpandIndex).gameObject.SetActive(true);
                transform.GetChild(LandExpandIndex).gameObject.GetComponent<LandExpandUse>().LandExpandIndex = LandExpandIndex;
                for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
                {
                    if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
                        LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            else
            {
                if (LandExpandIndex != 6 && LandExpandIndex != 7 && LandExpandIndex != 8 && curLevel > 4)
                {
                    transform.GetChild(LandExpandIndex).gameObject.SetActive(true);
                    transform.GetChild(LandExpandIndex).gameObject.GetComponent<LandExpandUse>().LandExpandIndex = LandExpandIndex;
                    for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
                    {
                        if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
                            LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
                else if (LandExpandIndex == 6 && curLevel > 4)
                {
                    transform.GetChild(LandExpandIndex).gameObject.SetActive(true);
                    transform.GetChild(LandExpandIndex).gameObject.GetComponent<LandExpandUse>().LandExpandIndex = LandExpandIndex;
                    for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
                    {
                        if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
                            LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
                else if (LandExpandIndex == 7 || LandExpandIndex == 8)
                {
                    // OnUnlockLand opens plot 7 only after plot 6, so points 7 and 8 stay hidden
                    // until plot 7 is unlocked.
                    if (landExpandModel.GetIsLandUnlock(7) && curLevel > 4)
                    {

                        transform.GetChild(LandExpandIndex).gameObject.SetActive(true);
                        transform.GetChild(LandExpandIndex).gameObject.GetComponent<LandExpandUse>().LandExpandIndex = LandExpandIndex;
                        for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
                        {
                            if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
                                LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }


    }
    public void OnCloseLandExpandUse(object[] args)
    {
        int LandExpandIndex = (int)args[0];
        // Unlike opening, closing also rejects negative indices. It hides the point and its
        // Land-prefixed tips without touching its LandExpandUse.
        if (LandExpandIndex < MaxLandExpandLevel - 1 && LandExpandIndex >= 0)
        {
            transform.GetChild(LandExpandIndex).gameObject.SetActive(false);
            for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
            {
                if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
                    LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Maps a plot id from 1 to 12 to its OpenLand method. It passes the new plot's tip group at
    /// LandIndex - 1, plus any neighbour groups that must change, then fires the level-up effect at
    /// the new plot at triple scale. Any other id does nothing.
    /// </summary>
    public void OnUnlockLand(object[] args)
    {
        int LandIndex = (int)args[0];
        if (!IsInit)
        {
            GameObjectInit();
        }
        if (LandIndex == 1)//01-04
        {
            OpenLand01(LandExpandTips[0]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[0].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 2)//01-10
        {
            OpenLand02(LandExpandTips[0],LandExpandTips[1]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[1].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 3)//01-09
        {
            OpenLand03(LandExpandTips[0],LandExpandTips[2]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[2].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 4)//04-07
        {
            OpenLand04(LandExpandTips[3]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[3].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 5)//00-02
        {
            OpenLand05(LandExpandTips[1], LandExpandTips[4]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[4].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 6)//00-03
        {
            OpenLand06(LandExpandTips[4], LandExpandTips[5]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[5].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 7 && landExpandModel.GetIsLandUnlock(6))//03-05
        {
            OpenLand07(LandExpandTips[6]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[6].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 8)//00-05
        {
            OpenLand08(LandExpandTips[5],LandExpandTips[6],LandExpandTips[7]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[7].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 9)//04-09
        {
            OpenLand09(LandExpandTips[3],LandExpandTips[8]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[8].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 10)//05-08
        {
            OpenLand10(LandExpandTips[6], LandExpandTips[9]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[9].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 11)//09-08
        {
            OpenLand11(LandExpandTips[8],LandExpandTips[10]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[10].transform.position, new Vector3(3f, 3f, 3f));
        }
        else if (LandIndex == 12)//09-07
        {
            OpenLand12(LandExpandTips[11]);
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, LandExpandTips[11].transform.position, new Vector3(3f, 3f, 3f));
        }
    }
    public void OpenLand01(GameObject land01)
    {

            // Also makes the first feed worker follow once the unlock level reaches 6, unless the
            // player's follow flag for feed is already set.
            if (DataStatic.player.GetUnlockLevel() >= 6 && !DataStatic.player.GetFollowWorker(PlayerChangeItemCom._State.feed))
            {
                BaseIncGameController.ins.feedWorkerOne.GetComponent<FeedWorkerCom>().Follow();
            }
            for (int i = 0; i < land01.transform.childCount; i++)
            {
                // Children are tested in order. A name ending in temp is shown even when it starts
                // with wall, because the show test runs first; other wall, poly and Land children
                // are hidden.
                if (land01.transform.GetChild(i).name.StartsWith("zhalan") || land01.transform.GetChild(i).name.EndsWith("temp") || land01.transform.GetChild(i).name.StartsWith("nongtian"))
                {
                    land01.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land01.transform.GetChild(i).name.StartsWith("Land") || land01.transform.GetChild(i).name.StartsWith("poly") || land01.transform.GetChild(i).name.StartsWith("wall"))
                {
                    land01.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        
    }
    public void OpenLand02(GameObject land01, GameObject land02)
    {
        //关闭land01的右侧栅栏和下面的墙
            for (int i = 0; i < land01.transform.childCount; i++)
            {
                // Only these two exact names are hidden on the first plot's group when plot 2
                // opens; its other children keep their state.
                if (land01.transform.GetChild(i).name.Equals("zhalan_Width (1)") || land01.transform.GetChild(i).name.Equals("wall_down_temp"))
                {
                    land01.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
           
        
        // The second plot's own group follows the same show and hide rule as plot 1.
        for (int i = 0; i < land02.transform.childCount; i++)
        {
            if (land02.transform.GetChild(i).name.StartsWith("zhalan") || land02.transform.GetChild(i).name.EndsWith("temp") || land02.transform.GetChild(i).name.StartsWith("nongtian"))
            {
                land02.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (land02.transform.GetChild(i).name.StartsWith("Land") || land02.transform.GetChild(i).name.StartsWith("poly") || land02.transform.GetChild(i).name.StartsWith("wall"))
            {
                land02.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
       
    }
    public void OpenLand03(GameObject land01, GameObject land03)
    {
        for (int i = 0; i < land01.transform.childCount; i++)
        {
            if (land01.transform.GetChild(i).name.Equals("zhalan_Width") || land01.transform.GetChild(i).name.Equals("wall_up_temp"))
            {
                land01.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < land03.transform.childCount; i++)
        {
            // Only the exact name zhalan_Height is shown among the fences here, unlike the prefix
            // match used for other plots.
            if (land03.transform.GetChild(i).name.Equals("zhalan_Height") || land03.transform.GetChild(i).name.EndsWith("temp"))
            {
                land03.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (land03.transform.GetChild(i).name.StartsWith("Land") || land03.transform.GetChild(i).name.StartsWith("poly") || land03.transform.GetChild(i).name.StartsWith("wall"))
            {
                land03.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // The flag is saved before the sequence starts, so replaying plot 3 at load skips the
        // sequence once it has run. During the sequence the joystick is hidden, the camera follows
        // the train, and CameraBack restores both after five seconds.
        if (!landExpandModel.GetIsTrainUnlock())
        {
            landExpandModel.SetIsTrainUnlock(true);

            trainModel.SetState(true, false);

            // Looks up the player controller in the scene on each run. Its joystick object stays
            // deactivated until CameraBack turns it on again.
            BasePlayerCtrl BaseCtrl = GameObject.FindObjectOfType<BasePlayerCtrl>();
            BaseCtrl.joyStick.gameObject.SetActive(false);
            CameraFollow.Get().follow_target = Train;
           
            StartCoroutine(CameraBack(CameraFollow.Get(), BaseCtrl));

            EvtDispatcher.Trigger(Events.OnTrainMoveIn);
        }
    }
    public void OpenLand04(GameObject land04)
    {

            for (int i = 0; i < land04.transform.childCount; i++)
            {
                // Besides fences and temp pieces, children ending in ShipUse or starting with
                // matou are shown.
                if (land04.transform.GetChild(i).name.StartsWith("zhalan") || land04.transform.GetChild(i).name.EndsWith("temp") || land04.transform.GetChild(i).name.EndsWith("ShipUse") || land04.transform.GetChild(i).name.StartsWith("matou"))
                {
                    land04.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land04.transform.GetChild(i).name.StartsWith("Land") || land04.transform.GetChild(i).name.StartsWith("poly") || land04.transform.GetChild(i).name.StartsWith("wall"))
                {
                    land04.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            // Fired on every call, including replays from LandInit at load.
            EvtDispatcher.Trigger(Events.OnShipLandUnlock);
     
    }
    public void OpenShipWorker()
    {
        // The worker and the use point are found by name under the sibling ShipWorkerCom object.
        GameObject ShipWorker = transform.parent.Find("ShipWorkerCom").Find("ShopWom").gameObject;
        GameObject ShipWorkerUse = transform.parent.Find("ShipWorkerCom").Find("ShipWorkerUse").gameObject;
        ShipWorker.SetActive(true);
        GameObject Pos = ShipWorker.transform.Find("Pos").gameObject;
        // The waypoints are copied out before the tween, so the path stays fixed even though Pos
        // is a child of the worker that moves.
        Vector3[] pos = new Vector3[Pos.transform.childCount];
        for (int i = 0; i < Pos.transform.childCount; i++)
        {
            pos[i] = Pos.transform.GetChild(i).position;
        }
        ShipWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        // Walks the worker through the waypoints on a Catmull-Rom curve over 2 seconds. It then
        // turns the worker to zero local rotation only when the player level is exactly 6, stops
        // the run animation and activates ShipWorkerUse.
        ShipWorker.transform.DOPath(pos, 2, PathType.CatmullRom, PathMode.Full3D, 10, null).SetLookAt(0).OnComplete(() =>
        {if (DataStatic.player.GetLevel() == 6) {
                ShipWorker.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f);
        }
            ShipWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
            ShipWorkerUse.SetActive(true);
        });
    }
    public void OpenLand05(GameObject land02, GameObject land05)
    {

            for (int i = 0; i < land02.transform.childCount; i++)
            {
                // Opening plot 5 hides wall_down_temp and zhalan_Width on plot 2's group.
                if (land02.transform.GetChild(i).name.Equals("wall_down_temp")|| land02.transform.GetChild(i).name.Equals("zhalan_Width"))
                {
                    land02.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land05.transform.childCount; i++)
            {
                // Poly children are shown here, and hidden again when plot 6 opens.
                if (land05.transform.GetChild(i).name.StartsWith("wall") || land05.transform.GetChild(i).name.StartsWith("zhalan")
                    || land05.transform.GetChild(i).name.StartsWith("nongtian") || land05.transform.GetChild(i).name.StartsWith("poly"))
                {
                    land05.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land05.transform.GetChild(i).name.StartsWith("Land"))
                {
                    land05.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

    }
    public void OpenLand06(GameObject land05, GameObject land06)
    {
            for (int i = 0; i < land05.transform.childCount; i++)
            {
                if (land05.transform.GetChild(i).name.StartsWith("poly"))
                {
                    land05.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land06.transform.childCount; i++)
            {
                // Chick-prefixed pieces are shown; Land tips and the child named up are hidden.
                if (land06.transform.GetChild(i).name.StartsWith("chick"))
                {
                    land06.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land06.transform.GetChild(i).name.StartsWith("Land") || land06.transform.GetChild(i).name.Equals("up"))
                {
                    land06.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

    }
    public void OpenLand07(GameObject land07)
    {

            
            // On the first unlock only, this shows panel 4 of MachineDirection and saves the cake
            // flag, so later replays at load do not show the panel again.
            if (!DataStatic.player.GetCurrentWorld().GetCakeUnlock())
            {
                Mgr.uiMgr.Add<MachineDirection>().ChangePanel(4);
                DataStatic.player.GetCurrentWorld().SetCakeUnlock(true);
            }
            for (int i = 0; i < land07.transform.childCount; i++)
            {
                if (land07.transform.GetChild(i).name.StartsWith("chick"))
                {
                    land07.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land07.transform.GetChild(i).name.StartsWith("Land") || land07.transform.GetChild(i).name.Equals("up"))
                {
                    land07.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
       
    }
    public void OpenLand08(GameObject land06, GameObject land07, GameObject land08)
    {

            for (int i = 0; i < land06.transform.childCount; i++)
            {
                // Opening plot 8 hides one exact-named chick piece on each of plots 6 and 7 before
                // revealing its own.
                if (land06.transform.GetChild(i).name.Equals("chick_right"))
                {
                    land06.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land07.transform.childCount; i++)
            {
                if (land07.transform.GetChild(i).name.Equals("chick_right (1)"))
                {
                    land07.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land08.transform.childCount; i++)
            {
                if (land08.transform.GetChild(i).name.StartsWith("chick"))
                {
                    land08.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (land08.transform.GetChild(i).name.StartsWith("Land") || land08.transform.GetChild(i).name.Equals("up"))
                {
                    land08.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

    }
    public void OpenLand09(GameObject land04, GameObject land09)
    {

            for (int i = 0; i < land04.transform.childCount; i++)
            {
                if (land04.transform.GetChild(i).name.Equals("zhalan_Width (1)") || land04.transform.GetChild(i).name.Equals("wall_down_temp"))
                {
                    land04.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land09.transform.childCount; i++)
            {
                // Land tips and the child named left are hidden; fish-prefixed children are shown.
                if (land09.transform.GetChild(i).name.Equals("left") || land09.transform.GetChild(i).name.StartsWith("Land"))
                {
                    land09.transform.GetChild(i).gameObject.SetActive(false);
                }
                else if (land09.transform.GetChild(i).name.StartsWith("fish"))
                {
                    land09.transform.GetChild(i).gameObject.SetActive(true);
                }


            }

       
    }
    public void OpenLand10(GameObject land07, GameObject land10)
    {
            // The same one-time pattern as the cake unlock, using panel 5 and the factory flag.
            if (!DataStatic.player.GetCurrentWorld().GetFactoryUnlock())
            {
                Mgr.uiMgr.Add<MachineDirection>().ChangePanel(5);
                DataStatic.player.GetCurrentWorld().SetFactoryUnlock(true);
            }
            for (int i = 0; i < land07.transform.childCount; i++)
            {
                // This uses StartsWith rather than Equals, so any plot 7 child whose name begins
                // with chick_right (2) is hidden.
                if (land07.transform.GetChild(i).name.StartsWith("chick_right (2)"))
                {
                    land07.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land10.transform.childCount; i++)
            {
                if (land10.transform.GetChild(i).name.Equals("up") || land10.transform.GetChild(i).name.StartsWith("Land"))
                {
                    land10.transform.GetChild(i).gameObject.SetActive(false);
                }
                else if (land10.transform.GetChild(i).name.StartsWith("Factory") || land10.transform.GetChild(i).name.StartsWith("chick"))
                {
                    land10.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

    }
    public void OpenLand11(GameObject land09, GameObject land11)
    {

            for (int i = 0; i < land09.transform.childCount; i++)
            {
                // Opening plot 11 hides only fish_up on plot 9's group, then treats plot 11 the
                // same way as plot 9.
                if (land09.transform.GetChild(i).name.Equals("fish_up"))
                {
                    land09.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < land11.transform.childCount; i++)
            {
                if (land11.transform.GetChild(i).name.Equals("left") || land11.transform.GetChild(i).name.StartsWith("Land"))
                {
                    land11.transform.GetChild(i).gameObject.SetActive(false);
                }
                else if (land11.transform.GetChild(i).name.StartsWith("fish"))
                {
                    land11.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

    }
    /// <summary>
    /// Hides the last plot's Land tips and shows its nongtian children; no neighbour group changes.
    /// </summary>
    public void OpenLand12(GameObject land12)
    {
            for (int i = 0; i < land12.transform.childCount; i++)
            {
                if (land12.transform.GetChild(i).name.StartsWith("Land"))
                {
                    land12.transform.GetChild(i).gameObject.SetActive(false);
                }
                else if (land12.transform.GetChild(i).name.StartsWith("nongtian"))
                {
                    land12.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

    }
    /// <summary>
    /// Refreshes one tip group. Land children are shown while that index is not yet unlocked for
    /// use, and CountDown children while the stored countdown time is later than the local
    /// DateTime.Now.
    /// </summary>
    public void ChangeLandUnlockTip(int LandExpandIndex)
    {
        for (int i = 0; i < LandExpandTips[LandExpandIndex].transform.childCount; i++)
        {
            if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("Land"))
            {
                if (landExpandModel.GetLandUseUnlock(LandExpandIndex) == false)
                {
                    LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (LandExpandTips[LandExpandIndex].transform.GetChild(i).name.StartsWith("CountDown"))
            {
                if (landExpandModel.GetLandCountDownTime(LandExpandIndex) > DateTime.Now)
                {
                    LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    LandExpandTips[LandExpandIndex].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Waits five seconds of scaled game time, then points the camera back at the player and shows
    /// the joystick again.
    /// </summary>
    IEnumerator CameraBack(CameraFollow camera, BasePlayerCtrl target)
    {
        yield return new WaitForSeconds(5);
        camera.follow_target = target.gameObject;
        target.joyStick.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        CloseExpand();
    }

    /// <summary>
    /// Removes all three listeners that Start added.
    /// </summary>
    public void CloseExpand()
    {
        EvtDispatcher.RemoveListener(Events.OnOpenLandExpandUse, OnOpenLandExpandUse);
        EvtDispatcher.RemoveListener(Events.OnCloseLandExpandUse, OnCloseLandExpandUse);
        EvtDispatcher.RemoveListener(Events.OnUnlockLand, OnUnlockLand);
    }

}
