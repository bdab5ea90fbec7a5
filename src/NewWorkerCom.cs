/*
 * Drives a worker through batches of item jobs with a state machine. TakeItems receives a batch,
 * orders it by position according to the item type and the parity of the worker's id, and sends
 * the worker to the first workable item. WorkerCleanWork then plays the animation for the item's
 * exact type and schedules timed callbacks through SupportBehavior. Those callbacks end in
 * CheckCurrentItem, which either moves to the next workable item or clears the batch and returns
 * to WaitToClean. WorkerGotoCleanCar idles and, after a short random delay, broadcasts
 * OnCallForTakeItem. All states share the worker's currentItem and carriedItems, and each callback
 * reads them when it fires, not when it was scheduled.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using System.Collections.Generic;

public class NewWorkerCom : BaseFSMCom
{
    public NavMeshAgent agent;
    public Transform RightHand;
    public GameObject Spade, SmallShovel, Hammer, Brush;
    public PlayerAnimCom anim;


    public Transform handBone;   //帶包包骨骼
    public Transform backBone;   //背部背包骨骼

    public Transform RecycleFurnitureRoot;
    public Transform FurnitureInstallRoot;
    private float agentSpeed;
    /// <summary>
    /// Holds the last trigger sent through SetAnimAndMoveSpeed; WorkerCleanWork fires its triggers
    /// directly, so they are not recorded here.
    /// </summary>
    private eAnimType currentAnim;
    private float currentAnimSpeed;

    /// <summary>
    /// This is the item being worked on. TakeItems only chooses a new one while this is null,
    /// CheckCurrentItem replaces it, and OnFinish clears it.
    /// </summary>
    public NewBaseItemCom currentItem;
    public Vector3 goodsPos;
    /// <summary>
    /// InitTrans sets this id, and its parity chooses the sort direction in TakeItems.
    /// </summary>
    public int WorkerId;
    /// <summary>
    /// Each of these flags marks that a batch of that item type has been sorted. Nothing in this
    /// class resets them, so each type is sorted at most once per worker, and later batches keep
    /// the caller's order.
    /// </summary>
    private bool isChangeFloorList;     //地板是否变动（Z轴）

    private bool isChangeCeramicTileList;     //地砖是否变动（Z轴）

    private bool isChangeWallpaperList;       //背景墙是否变动（Z轴）

    private bool isChangeFurnInstallList;     //家具轴是否变动（X轴）
    private bool isChangeFurnPlaceList;       //家具轴是否变动（X轴）
    /// <summary>
    /// Switches between the pick-up half and the put-down half of a FurnitureInstallItemCom job in
    /// WorkerCleanWork.Enter.
    /// </summary>
    public bool haveFurnitureInstall = false;

    /// <summary>
    /// Holds the batch the worker is working through. TakeItems copies into it only when it is
    /// empty, and CheckCurrentItem drops destroyed entries and finished items from it.
    /// </summary>
    public List<NewBaseItemCom> carriedItems = new List<NewBaseItemCom>();

    protected override void Awake()
    {
        base.Awake();
        InitComponents();
    }

    void Start()
    {
        // Every worker begins in the waiting state until TakeItems gives it work.
        WaitToClean();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected void OnDestroy()
    {
        StopCurrentState();
    }

    private void InitComponents()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<PlayerAnimCom>();

    }

    /// <summary>
    /// Call this before TakeItems, because the index stored here sets the sort direction; the two
    /// roots are stored on the worker.
    /// </summary>
    public void InitTrans(int index, Transform RecycleFurnitureRootTrans, Transform FurnitureInstallRootTrans)
    {
        WorkerId = index;
        RecycleFurnitureRoot = RecycleFurnitureRootTrans;
        FurnitureInstallRoot = FurnitureInstallRootTrans;
    }

    public virtual void TakeItems(List<NewBaseItemCom> items)
    {

        // A null or empty batch is ignored, and the running state is left as it is.
        if (items == null || items.Count == 0) return;

        // Items are copied only into an empty list, so a batch passed while earlier items remain
        // is dropped. Because the list is copied, later changes to the caller's list do not reach
        // carriedItems.
        if (carriedItems.Count == 0) carriedItems.AddRange(new List<NewBaseItemCom>(items));


        // Only the first item's exact runtime type is tested, so subclasses are not matched. Even
        // ids sort floors by ascending x then z, and odd ids by descending x then z. For x values
        // 1, 3 and 2, an even worker gets the order 1, 2, 3 and an odd worker gets 3, 2, 1.
        if (!isChangeFloorList && carriedItems.Count > 0 && carriedItems[0].GetType() == typeof(FloorItemCom))
        {
            isChangeFloorList = true;
            if (WorkerId % 2 == 0)
            {
                carriedItems.Sort(CompFloor);
            }
            else
            {
                carriedItems.Sort(CompFloorZ);
            }

        }

        if (!isChangeCeramicTileList && carriedItems.Count > 0 && carriedItems[0].GetType() == typeof(CeramicTileItemCom))
        {
            isChangeCeramicTileList = true;
            // Tiles are ordered by ascending z alone. List.Sort is not stable, so tiles that share
            // a z value may come out in any order.
            carriedItems.Sort(CompCeramicTileItem);

        }

        if (!isChangeWallpaperList && carriedItems.Count > 0 && carriedItems[0].GetType() == typeof(WallpaperItemCom))
        {
            isChangeWallpaperList = true;
            // Wallpaper uses the same z-only ordering as tiles.
            carriedItems.Sort(CompCeramicTileItem);

        }

        if (!isChangeFurnInstallList && carriedItems.Count > 0 && carriedItems[0].GetType() == typeof(FurnitureInstallItemCom))
        {
            isChangeFurnInstallList = true;
            // Furniture installs use the opposite direction to floors: even ids sort by descending
            // x, and odd ids by ascending x.
            if (WorkerId % 2 == 0)
            {
                carriedItems.Sort(CompFloorZ);
            }
            else
            {
                carriedItems.Sort(CompFloor);
            }

        }

        if (!isChangeFurnPlaceList && carriedItems.Count > 0 && carriedItems[0].GetType() == typeof(FurniturePlaceItemCom))
        {
            isChangeFurnPlaceList = true;
            // Only even ids reorder placed furniture, by descending x then z; odd ids keep the
            // batch order.
            if (WorkerId % 2 == 0)
            {
                carriedItems.Sort(CompFloorZ);
            }
        }

        // Takes the first live, workable item, marks it with OnWork and starts walking to it.
        // Because of the currentItem == null test, nothing new is chosen when an item is already
        // current, and the running state is kept.
        for (int i = 0; i < carriedItems.Count; i++)
        {
            if (carriedItems[i] != null && carriedItems[i].gameObject != null && currentItem == null && carriedItems[i].CanWork())
            {
                currentItem = carriedItems[i];
                currentItem.OnWork();
                GotoCleanItems();
                break;
            }
        }

        // With no workable item chosen, the batch is discarded and the worker goes back to
        // waiting.
        if (currentItem == null)
        {
            Debug.LogError("Worker Have None Item!");
            carriedItems.Clear();
            WaitToClean();
        }
    }

    // Change the animation state
    public void SetAnimAndMoveSpeed(eAnimType anim, float speed)
    {
        // The trigger name is the enum value's name, so eAnimType.Idle fires "Idle". Without a
        // PlayerAnimCom, nothing is fired or recorded.
        if (this.anim != null)
        {
            this.anim.SetTrigger(anim.ToString());
            currentAnim = anim;
        }
    }

    /// <summary>
    /// Orders by ascending world x, breaking ties by ascending z.
    /// </summary>
    private int CompFloor(NewBaseItemCom a, NewBaseItemCom b)
    {
        if (a.transform.position.x.CompareTo(b.transform.position.x) != 0) return a.transform.position.x.CompareTo(b.transform.position.x);
        else return a.transform.position.z.CompareTo(b.transform.position.z);
    }

    /// <summary>
    /// Mirrors CompFloor by swapping the arguments, which gives descending x, then descending z.
    /// </summary>
    private int CompFloorZ(NewBaseItemCom a, NewBaseItemCom b)
    {
        if (b.transform.position.x.CompareTo(a.transform.position.x) != 0) return b.transform.position.x.CompareTo(a.transform.position.x);
        else return b.transform.position.z.CompareTo(a.transform.position.z);
    }

    /// <summary>
    /// Orders by ascending world z alone; items with equal z compare as equal.
    /// </summary>
    private int CompCeramicTileItem(NewBaseItemCom a, NewBaseItemCom b)
    {
        if (a.transform.position.z.CompareTo(b.transform.position.z) != 0) return a.transform.position.z.CompareTo(b.transform.position.z);
        else return 0;
    }

    private int CompCeramicTileItemZ(NewBaseItemCom a, NewBaseItemCom b)
    {
        if (a.transform.position.x.CompareTo(b.transform.position.x) != 0) return a.transform.position.x.CompareTo(b.transform.position.x);
        else return a.transform.position.z.CompareTo(a.transform.position.z);
    }
    /// <summary>
    /// Each state change builds a new state object bound to this worker.
    /// </summary>
    public virtual void GotoCleanItems() { ChangeState(new WorkerGotoCleanItems(this)); }
    public virtual void CleanWork() { ChangeState(new WorkerCleanWork(this)); }
    public virtual void GotoFurnitureRecycleRoot()
    {
        ChangeState(new WorkerGotoFurnitureRecycleRoot(this));
    }
    public virtual void WaitToClean()
    {
        ChangeState(new WorkerWaitToClean(this));
    }

    //返回垃圾车
    public virtual void GotoCleanCar()
    {
        ChangeState(new WorkerGotoCleanCar(this));
    }

    public void CreatMoneyEffect()
    {
        // Coins appear only once the game is initialised, one unit above the worker.
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("MoneyCoin", this.transform.position + Vector3.up, true, 2f);
        }
    }
}
/// <summary>
/// Performs the job on currentItem. Enter picks a branch by the item's exact type and schedules
/// timed callbacks. Those callbacks, not Execute, finish the job by calling CheckCurrentItem or
/// moving to another state.
/// </summary>
public class WorkerCleanWork : BaseState
{
    public NewWorkerCom worker;
    protected float startTime;
    protected float workDuration;

    public WorkerCleanWork(NewWorkerCom w)
    {
        worker = w;
    }

    public override void Enter()
    {
        startTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        // With no current item, Enter does nothing and the worker stays in this state.
        if (worker.currentItem != null)
        {
            // Recycled furniture plays PickUp, is attached to the right hand halfway through the
            // clip, and the worker leaves for the recycle root when the clip ends.
            // CheckCurrentItem is not called on this path.
            if (worker.currentItem.GetType() == typeof(FurnitureRecycleItemCom))
            {
                worker.anim.SetTrigger(eAnimType.PickUp.ToString());
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()) * 1 / 2, () =>
                {
                    worker.currentItem.transform.SetParent(worker.RightHand);
                    worker.currentItem.transform.localPosition = new Vector3(0.20f, 0, -0.2f);
                }, false);
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()), () => { worker.GotoFurnitureRecycleRoot(); }, false);

            }
            else if (worker.currentItem.GetType() == typeof(FloorItemCom))
            {
                // For a floor, the item is given the worker's transform and is marked placed at
                // once. The next item is checked after one PryFloor clip length.
                worker.Spade.SetActive(true);
                worker.anim.SetTrigger(eAnimType.PryFloor.ToString());
                (worker.currentItem as FloorItemCom).SetAnim(worker.transform, 0.2F);
                worker.currentItem.OnPosition();
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PryFloor.ToString()), () =>
                {
                    CheckCurrentItem();
                }, false);
            }
            else if (worker.currentItem.GetType() == typeof(CeramicTileItemCom))
            {
                worker.SmallShovel.SetActive(true);
                worker.anim.SetTrigger(eAnimType.ShovelCeramic.ToString());

                // Turns the worker to face the tile. TileIndex 1 faces 90 degrees, 2 faces 180, 3
                // faces -90, and 0 or any other value faces 0. The tile animation and the wait of
                // one ShovelCeramic clip start only after the 0.5 s turn finishes.
                Vector3 rotateVec3 = Vector3.zero;

                switch ((worker.currentItem as CeramicTileItemCom).TileIndex)
                {
                    case 1:
                        rotateVec3 = new Vector3(0, 90, 0);
                        break;
                    case 2:
                        rotateVec3 = new Vector3(0, 180, 0);
                        break;
                    case 3:
                        rotateVec3 = new Vector3(0, -90, 0);
                        break;
                    default:
                        break;
                }
                worker.transform.DOLocalRotate(rotateVec3, 0.5f, RotateMode.Fast).OnComplete(() =>
                {
                    (worker.currentItem as CeramicTileItemCom).ShowAnim();
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.ShovelCeramic.ToString()), () =>
                    {
                        worker.currentItem.OnPosition();
                        CheckCurrentItem();
                    }, false);
                });
            }
            else if (worker.currentItem.GetType() == typeof(FurnitureSmashItemCom))
            {

                // Smash hits land at 0.5, 1.5 and 2.5 clip lengths, and the job ends at 3. With a
                // 0.8 s clip, that is 0.4 s, 1.2 s and 2.0 s, then 2.4 s.
                worker.Hammer.SetActive(true);
                worker.anim.SetTrigger(eAnimType.Smash.ToString());
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.Smash.ToString()) * 1 / 2, () =>
                {
                    (worker.currentItem as FurnitureSmashItemCom).OnSmash(1);
                }, false);
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.Smash.ToString()) * 3 / 2, () =>
                {
                    (worker.currentItem as FurnitureSmashItemCom).OnSmash(2);
                }, false);
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.Smash.ToString()) * 5 / 2, () =>
                {
                    (worker.currentItem as FurnitureSmashItemCom).OnSmash(3);
                }, false);
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.Smash.ToString()) * 3, () =>
                {
                    worker.anim.SetTrigger(eAnimType.Idle.ToString());
                    // The Unity null test skips OnPosition if the item's object was destroyed
                    // during the hits.
                    if (worker.currentItem)
                    {
                        worker.currentItem.OnPosition();
                    }

                    CheckCurrentItem();
                }, false);

            }
            else if (worker.currentItem.GetType() == typeof(WallpaperItemCom))
            {
                worker.Brush.SetActive(true);
                worker.anim.SetTrigger(eAnimType.Brush.ToString());

                // Uses the same facing rule as tiles, with index 0 listed explicitly. The Brush
                // clip length is passed to ShowAnim and is also the wait before the next item.
                Vector3 rotateVec3 = Vector3.zero;

                switch ((worker.currentItem as WallpaperItemCom).TileIndex)
                {
                    case 0:
                        rotateVec3 = new Vector3(0, 0, 0);
                        break;
                    case 1:
                        rotateVec3 = new Vector3(0, 90, 0);
                        break;
                    case 2:
                        rotateVec3 = new Vector3(0, 180, 0);
                        break;
                    case 3:
                        rotateVec3 = new Vector3(0, -90, 0);
                        break;
                    default:
                        break;
                }

                worker.transform.DOLocalRotate(rotateVec3, 0.5f, RotateMode.Fast).OnComplete(() =>
                {
                    (worker.currentItem as WallpaperItemCom).ShowAnim(worker.anim.GetClipLength(eAnimType.Brush.ToString()));
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.Brush.ToString()), () =>
                    {
                        worker.currentItem.OnPosition();
                        CheckCurrentItem();
                    }, false);
                });
            }
            else if (worker.currentItem.GetType() == typeof(FurnitureInstallItemCom))
            {
                // An install takes two entries into this state. On the first, with
                // haveFurnitureInstall false, the worker picks the item up, shows it in the right
                // hand and walks again through GotoCleanItems. On the next entry, the else branch
                // puts the item down, places it halfway through PutDown and then checks for the
                // next item.
                if (!worker.haveFurnitureInstall)
                {
                    worker.haveFurnitureInstall = true;
                    worker.anim.SetTrigger(eAnimType.PickUp.ToString());
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()) * 1 / 2, () =>
                    {
                        worker.currentItem.transform.SetParent(worker.RightHand);
                        worker.currentItem.transform.localPosition = new Vector3(0.29f, -0.286f, -0.187f);
                        worker.currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-25.81f, 2.64f, 147.48f));
                        // The item needs a MeshRenderer on its own GameObject for this line to
                        // run.
                        worker.currentItem.GetComponent<MeshRenderer>().enabled = true;
                    }, false);
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()), () => { worker.GotoCleanItems(); }, false);
                }
                else
                {
                    worker.haveFurnitureInstall = false;
                    worker.anim.SetTrigger(eAnimType.PutDown.ToString());
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PutDown.ToString()) * 1 / 2, () =>
                    {
                        worker.currentItem.OnPosition();
                    }, false);
                    SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PutDown.ToString()), () =>
                    {
                        CheckCurrentItem();
                    }, false);
                }
            }
            else if (worker.currentItem.GetType() == typeof(FurniturePlaceItemCom))
            {
                // Placed furniture is picked up like recycled furniture, with the same hand
                // offset, and is also taken to the recycle root.
                worker.anim.SetTrigger(eAnimType.PickUp.ToString());
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()) * 1 / 2, () =>
                {
                    worker.currentItem.transform.SetParent(worker.RightHand);
                    worker.currentItem.transform.localPosition = new Vector3(0.20f, 0, -0.2f);
                }, false);
                SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PickUp.ToString()), () => { worker.GotoFurnitureRecycleRoot(); }, false);
            }
        }
    }

    public override void Execute()
    {
    }

    protected void JudgePlayPutEffect()
    {
    }
    public void CheckCurrentItem()
    {
        // Removes null or destroyed entries and steps i back so that the element shifted into slot
        // i is not skipped. The first workable entry becomes currentItem once the finished item is
        // removed, and the worker walks to it. If no entry is workable, OnFinish ends the batch.
        for (int i = 0; i < worker.carriedItems.Count; i++)
        {
            if (worker.carriedItems[i] == null || worker.carriedItems[i].gameObject == null)
            {
                worker.carriedItems.Remove(worker.carriedItems[i]);
                i--;
            }
            else
            {
                if (worker.carriedItems[i] != null && worker.carriedItems[i].CanWork())
                {
                    NewBaseItemCom next = worker.carriedItems[i];   // read before the removal below shifts the list
                    // If the workable entry is currentItem itself, it is removed from the list and
                    // then chosen again.
                    if (worker.currentItem)
                    {
                        worker.carriedItems.Remove(worker.currentItem);
                    }
                    worker.currentItem = next;
                    worker.GotoCleanItems();
                    return;
                }
            }
        }
        OnFinish();
    }
    private void OnFinish()
    {
        // Forgets the current item, empties the list and returns to waiting, ready for another
        // TakeItems.
        worker.currentItem = null;
        worker.carriedItems.Clear();
        worker.WaitToClean();
    }

    public override void Exit() { }
}

//回收车状态
public class WorkerGotoCleanCar : BaseState
{
    public NewWorkerCom worker;
    public WorkerGotoCleanCar(NewWorkerCom w) { worker = w; }

    /// <summary>
    /// Idles, then broadcasts OnCallForTakeItem once after a random 0.3 to 0.5 seconds.
    /// </summary>
    public override void Enter()
    {
        worker.SetAnimAndMoveSpeed(eAnimType.Idle, 1f);
        SupportBehavior.inst.AddCbAfter(UnityEngine.Random.Range(0.3f, 0.5f), CallForTakeItem, false);
    }

    private void CallForTakeItem()
    {
        EvtDispatcher.Trigger(Events.OnCallForTakeItem);
    }

    public override void Execute() { }


    public override void Exit()
    {
        // Passes RemoveCb the same method that Enter scheduled, and skips the call when
        // SupportBehavior.inst is null.
        if (SupportBehavior.inst != null) SupportBehavior.inst.RemoveCb(CallForTakeItem);
    }

}
