/*
 * Runs the delivery truck that ends a level. Once the game is initialised, Init either loads this
 * level's required box counts or, if the land model marks the truck as done, shows the money,
 * walks the shop worker in and disables the trigger. It then subtracts the saved deliveries and
 * rebuilds those boxes inside the truck. Each UseForPase spends and saves one box, and when all
 * slots reach zero OnFinish reports completion, advances the level up to a cap of 6, walks the
 * player into the truck, drives it away and changes world three seconds later.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TruckUse : UseResourse
{
    GameObject player;
    public Transform truck;
    LandExpandModel landExpandModel;
    public GameObject ShopWorker;
    public GameObject ShopWorkerUse;

    /// <summary>
    /// Bubble offset used while nothing is delivered; changeVec is used once any box is saved or
    /// delivered.
    /// </summary>
    Vector3 originVec = new Vector3(0, 1, 0);
    Vector3 changeVec = new Vector3(-2.3f, 9, 0);

    GameObject Use;
    GameObject Money;

    GameObject ArrowGo;

    void Start()
    {
        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;
        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
        Use = transform.Find("yuanjiao (1)").gameObject;
        if (transform.Find("jiantou"))
        { 
            ArrowGo = transform.Find("jiantou").gameObject;
        }
       
        // MaxLevel 0 makes the bubble show no level, since HaveLevel is MaxLevel != 0.
        MaxLevel = 0;
        Init();
    }

    public override void Init()
    {
        // While isInitGame is false nothing is set up here, and need stays empty.
        if (Mgr.inst.isInitGame)
        { 
            if (!landExpandModel.GetIsTruckOver())
            { 
                // Level 1 reads entry 0 of the table.
                need = AppStatic.ReachLevelCount[DataStatic.player.GetLevel() - 1];
                for (int i = 0; i < need.Count; i++)
                {
                    // A slot this level asks for keeps its icon visible even after its count
                    // reaches zero.
                    forceShow[i] = need[i] > 0;
                }
            }
            else
            {
                // A finished truck needs nothing; three zero entries keep the loops below and
                // FreshUI, which reads need[2], within range.
                need.Add(0);
                need.Add(0);
                need.Add(0);
                EvtDispatcher.Trigger(Events.OnOpenCoin);
                Use.SetActive(false);
                Money = truck.transform.Find("MoneyRoot").gameObject;
                Money.SetActive(true);
                ShopWorkerArrive();
                GetComponent<BoxCollider>().enabled = false;
            }
            // temp holds the boxes already delivered per slot and must be at least as long as
            // need. Example: need {10,5,0} and temp {3,7,0} give {7,0,0}, and any non-zero entry
            // marks saved progress.
            List<int> temp = DataStatic.player.GetCurrentWorld().GetTruckUseList();
            bool noSave = true;
            for (int i = 0; i < need.Count; i++)
            {
                need[i] -= temp[i];
                if (temp[i] > 0)
                {
                    noSave = false;
                }
                need[i] = need[i] < 0 ? 0 : need[i];
            }

            BasePlayerCtrl trans = player.GetComponent<BasePlayerCtrl>();
            // One box is rebuilt in the truck for each saved delivery. The slot index is cast to
            // BoxType; Base, Package and Feed each get their own box, and other types get none.
            for (int i = 0; i < temp.Count; i++)
            {
                for (int j = 0; j < temp[i]; j++)
                {
                    switch ((BoxType)i)
                    {
                        case BoxType.Base:
                            CreatBaseBoxToTruck(trans);
                            break;
                        case BoxType.Package:
                            CreatPackageBoxToTruck(trans);
                            break;
                        case BoxType.Feed:
                            CreatFeedBoxToTruck(trans);
                            break;
                        default:
                            break;
                    }
                }
            }
            Offset = noSave ? originVec : changeVec;
            // With nothing left to deliver, the truck part is turned 120 degrees about X and no
            // bubble is shown; otherwise base.Init shows the bubble.
            if (IsAllNeedFull())
            {
                truck.Find("polySurface9056").Rotate(new Vector3(120, 0, 0));
            }
            else
            {
                base.Init();
            }
            // Opens the after-truck panel once, at level 4, and saves that it has been shown.
            if (DataStatic.player.GetLevel() == 4 && DataStatic.player.GetOpenAfterTruckDirectionPanel()==false)
            {
                DataStatic.player.SetOpenAfterTruckDirectionPanel(true);
                Mgr.uiMgr.Add<AfterTruckDirectionPanel>();
                Mgr.uiMgr.Get<AfterTruckDirectionPanel>().Open();
            }
        }
    }

    private void CreatBaseBoxToTruck(BasePlayerCtrl player)
    {
        var obj = GameObject.Instantiate(BaseIncGameController.ins.BaseBox);
        obj.transform.position = transform.position;
        obj.SetActive(true);
        // Only the base box is mirrored on X and fixed through MilkBoxCom before it is placed.
        obj.transform.localScale = new Vector3(-obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        obj.GetComponent<MilkBoxCom>().OnFix();
        CreatLastSaveBoxToTruck(player, obj.GetComponent<BaseBoxCom>(), player.truck);
    }

    private void CreatPackageBoxToTruck(BasePlayerCtrl player)
    {
        var obj = GameObject.Instantiate(BaseIncGameController.ins.PackageBox);
        obj.transform.position = transform.position;
        obj.SetActive(true);
        CreatLastSaveBoxToTruck(player, obj.GetComponent<BaseBoxCom>(), player.truck);
    }

    private void CreatFeedBoxToTruck(BasePlayerCtrl player)
    {
        var obj = GameObject.Instantiate(BaseIncGameController.ins.FeedBox);
        obj.transform.position = transform.position;
        obj.SetActive(true);
        CreatLastSaveBoxToTruck(player, obj.GetComponent<BaseBoxCom>(), player.truck);
    }

    /// <summary>
    /// Places a box in the next truck slot. The collider is removed and the box is parented to the
    /// truck. player.index picks the truck child to move to, and player.curLayer lifts the box 0.6
    /// per layer. After index 44 the index is set to -1, so the next increment starts the next
    /// layer at child 0. Example: index 43 becomes 44, the box moves to child 44 at height
    /// curLayer*0.6, then curLayer rises by one and index becomes -1.
    /// </summary>
    public void CreatLastSaveBoxToTruck(BasePlayerCtrl player, BaseBoxCom box, Transform truck)
    {
        player.index++;
        Destroy(box.GetComponent<BoxCollider>());
        box.transform.SetParent(truck);
        // Base boxes turn 180 degrees about X and the other types 90 degrees about Y, both over
        // 0.2 s.
        if (box.GetBoxType() == BoxType.Base)
        { 
            box.transform.DOLocalRotate(new Vector3(180, 0, 0), 0.2f);
        }
        else
        {
            box.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.2f);
        }
        // The target is the world position of the chosen child, raised by the layer height,
        // reached in 0.2 s.
        box.transform.DOMove(new Vector3(truck.GetChild(player.index).position.x, truck.GetChild(player.index).position.y + player.curLayer * 0.6f, truck.GetChild(player.index).position.z), 0.2f);
        if (player.index >= 44)
        {
            player.curLayer++;
            player.index = -1;
        }
    }


    /// <summary>
    /// Looks up the worker and its use object under the parent when the fields are unset. It then
    /// runs the worker through the world positions of its Pos children on a 2-second Catmull-Rom
    /// path with the run animation. On arrival the run animation stops and the ShopWorkerUse object
    /// is activated.
    /// </summary>
    private void ShopWorkerArrive()
    {
        if (ShopWorker == null)
        {
           ShopWorker = transform.parent.Find("ShopWorkerCom/ShopWom").gameObject;
        }
        if (ShopWorkerUse==null)
        {
            ShopWorkerUse = transform.parent.Find("ShopWorkerCom/ShopWorkerUse").gameObject;
        }
        
        ShopWorker.gameObject.SetActive(true);
       
        GameObject moveTarget = ShopWorker.transform.Find("Pos").gameObject;
        Vector3[] points = new Vector3[moveTarget.transform.childCount];
        for (int i = 0; i < moveTarget.transform.childCount; i++)
        {
            points[i] = moveTarget.transform.GetChild(i).position;
        }

        ShopWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        ShopWorker.transform.DOPath(
                    points, 2, PathType.CatmullRom)
                    .SetEase(Ease.Linear)
                    .SetLookAt(0)
                    .OnComplete(() =>
                    {
                        ShopWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                        
                        // Only at level 6 does the worker also turn back to a local rotation of
                        // zero.
                        if (DataStatic.player.GetLevel() == 6)
                        { 
                            ShopWorker.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
                        }
                        ShopWorkerUse.SetActive(true);

                    });
    }

    private void ShopWorkerLeave()
    {

    }

    /// <summary>
    /// Each delivery switches to the raised bubble offset, spends one of the slot, saves it in the
    /// world and raises the put event. OnFinish runs only when no slot is above zero.
    /// </summary>
    public override void UseForPase(int index)
    {
        Offset = changeVec;
        need[index]--;
        DataStatic.player.GetCurrentWorld().ChangeTruckUseList(index);
        EvtDispatcher.Trigger(Events.OnPutResourcesToTruck);

        FreshUI();
        foreach (var item in need)
        {
            if (item > 0)
            {
                return;
            }
        }
        OnFinish();
    }

    public override void FreshUI()
    {
        
        base.FreshUI();
    }

    public override void OnFinish()
    {
        // The level is read before it is advanced below, so the level-3 branch and the analytics
        // use the level just finished.
        int curLevel = DataStatic.player.GetLevel();
        base.OnFinish();
        EvtDispatcher.Trigger(Events.OnTruckUseFinish);

        if (ArrowGo)
        { 
            ArrowGo.SetActive(false);
        }

        // Saved deliveries are cleared, so the next Init starts from the full requirement.
        DataStatic.player.GetCurrentWorld().ResetTruckUseList();
        QuestHandler.ChangeSceneRefreshQuest();
        // Finishing level 3 marks the truck as done, so later Init calls take the money-and-worker
        // branch, and copies the land expand level into the expand-use level.
        if (curLevel == 3)
        { 
            landExpandModel.SetIsTruckOver(true);
            EvtDispatcher.Trigger(Events.OnOpenCoin);
            Use.SetActive(false);

            landExpandModel.SetLandExpandUseLevel(landExpandModel.GetLandExpandLevel());
        }

        // Levels below 6 report a single completion. At level 6 the saved repeat count is reported
        // and then increased, because the level stays capped at 6.
        int times = DataStatic.player.GetLastFinishLevelTimes();
        if (curLevel < 6)
        {
            Mgr.analyMgr.LevelComplete(curLevel, 1);

        }
        else
        {
            Mgr.analyMgr.LevelComplete(curLevel,times);
            DataStatic.player.AddLastFinishLevelTimes();
        }

        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
        // The character controller and player script are turned off so the scripted walk below
        // moves the player alone.
        player.GetComponent<CharacterController>().enabled = false;
        player.GetComponent<BasePlayerCtrl>().OnSceneOver();
        player.GetComponent<BasePlayerCtrl>().enabled = false;
        int nextLevel = DataStatic.player.GetLevel() + 1;
        // Example: level 6 gives 7, which is clamped back to 6.
        if (nextLevel > 6)
        {
            nextLevel = 6;
        }
        DataStatic.player.SetLevel(nextLevel);
        player.GetComponent<BasePlayerCtrl>().anim.SetFloat(eAnimType.run.ToString(), 1);
        // The truck part turned in Init closes to zero over 1 s while the player walks through the
        // two truck points in 2 s.
        truck.Find("polySurface9056").DOLocalRotateQuaternion(Quaternion.Euler(Vector3.zero), 1f);
        player.transform.DOPath(
            new Vector3[]{player.transform.position,
                truck.Find("MoveMiddlePos").position,
                truck.Find("MovePos").position
            }, 2, PathType.Linear)
            .SetLookAt(0)
            .OnComplete(() =>
            {
                player.GetComponent<BasePlayerCtrl>().anim.SetFloat(eAnimType.run.ToString(), 0);
                // On arrival the player is parented to the truck, shrunk to 0.1 and placed at
                // local (0,0,2), so it rides along. The camera stops following while the truck
                // moves 15 units along local Z over 3 s.
                player.transform.SetParent(truck);
                player.transform.localPosition = new Vector3(0, 0, 2);
                player.transform.localScale = Vector3.one * 0.1f;
                player.transform.localRotation = Quaternion.Euler(Vector3.zero);
                CameraFollow.Get().SetCanFollow(false);
                truck.DOLocalMoveZ(truck.localPosition.z + 15, 3).SetEase(Ease.InSine);


                // The 3-second delay matches the drive; afterwards the world changes and the
                // default scene loads.
                SupportBehavior.inst.AddCbAfter(3f, () =>
                {
                    DataStatic.player.ChangeWorld();
                    SceneStatic.ChangeToDefaultScene();
                });
            });
    }
}
