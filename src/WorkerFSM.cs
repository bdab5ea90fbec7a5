/*
 * Three worker states: walking to an item to clean it, carrying furniture to a recycle or
 * placement spot and putting it down, and idling before announcing the worker is free. The two
 * walking states share one pattern: the constructor picks a goal from worker.currentItem, Enter
 * snaps it to the NavMesh and starts the agent and run animation, and Execute finishes on arrival
 * or when progress stalls. Finishing hands control back through the worker's CleanWork or
 * WaitToClean.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkerGotoCleanItems : BaseState
{
    public NewWorkerCom worker;

    protected Vector3 goodsPos;
    private float distance = 0.0f;
    private float beforeTime = 0.0f;//计住上一帧时间
    private Vector3 targetPos = Vector3.zero;//寻路至最近的目标点

    public WorkerGotoCleanItems(NewWorkerCom w)
    {
        this.worker = w;
        // The default goal is the item itself; the branches below replace it for tiles, wallpaper
        // and furniture installs.
        this.goodsPos = worker.currentItem.transform.position;

        // The item is told work has started as soon as the state is built, before Enter runs.
        worker.currentItem.OnWork();
        // These are exact type checks, so subclasses of these item types fall through to the
        // default goal.
        if (worker.currentItem.GetType() == typeof(CeramicTileItemCom))
        {
            if (((CeramicTileItemCom)worker.currentItem).TileIndex == 2)
            {
                // Tile index 2 puts the goal 0.3 further along z; other tiles use the item's x and
                // z. Both use the worker's own height.
                this.goodsPos = new Vector3(worker.currentItem.transform.position.x, worker.transform.position.y,
                worker.currentItem.transform.position.z + 0.3f);
            }
            else
            {
                this.goodsPos = new Vector3(worker.currentItem.transform.position.x, worker.transform.position.y,
                worker.currentItem.transform.position.z);
            }
        }
        else if (worker.currentItem.GetType() == typeof(WallpaperItemCom))
        {
            // Wallpaper index 3 shifts the goal +0.4 in x and index 1 shifts it -0.6; other
            // indexes keep the item position at the item's height.
            if (((WallpaperItemCom)worker.currentItem).TileIndex == 3)
            {
                this.goodsPos = new Vector3(worker.currentItem.transform.position.x + 0.4f, worker.transform.position.y,
                worker.currentItem.transform.position.z);
            }
            else if (((WallpaperItemCom)worker.currentItem).TileIndex == 1)
            {
                this.goodsPos = new Vector3(worker.currentItem.transform.position.x - 0.6f, worker.transform.position.y,
                worker.currentItem.transform.position.z);
            }

        }
        else if (worker.currentItem.GetType() == typeof(FurnitureInstallItemCom))
        {
            // Without a prior install the worker heads to FurnitureInstallRoot and the item's
            // collider is turned off; otherwise the goal is the item's originPosition.
            if (!worker.haveFurnitureInstall)
            {
                goodsPos = worker.FurnitureInstallRoot.position;
                ((FurnitureInstallItemCom)worker.currentItem).boxCollider.enabled = false;
            }
            else
            {
                this.goodsPos = ((FurnitureInstallItemCom)worker.currentItem).originPosition;
            }
        }
    }

    public override void Enter()
    {
        // Starting at 100 ensures the first Execute sees progress and records a real distance and
        // time.
        distance = 100f;
        beforeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

        targetPos = goodsPos;
        UnityEngine.AI.NavMeshHit hit;
        // Snaps the goal to the nearest NavMesh point within 2 units; if none is found the raw
        // goal stays and the stall checks below end the walk.
        if (UnityEngine.AI.NavMesh.SamplePosition(goodsPos, out hit, 2f, UnityEngine.AI.NavMesh.AllAreas))
        {
            targetPos = hit.position;
        }

        worker.agent.SetDestination(targetPos);
        worker.anim.SetFloat(eAnimType.run.ToString(), 0.7f);
    }

    public override void Execute()
    {
        // Arrival within 0.5 calls CleanWork without returning, so the stall checks still run this
        // frame.
        if (Vector3.Distance(worker.transform.position, targetPos) < 0.5f)
        {
            worker.CleanWork();
        }
        float tmp = Vector3.Distance(worker.transform.position, targetPos);
        //对象位置停止变化一段时间内无法到达目标点，则认为寻路失败
        if (Mathf.Abs(distance - tmp) < 0.1f && Vector3.Distance(worker.transform.position, targetPos) <= 1f &&
            MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - beforeTime > 0.2f)
        {
            // Progress under 0.1 for over 0.2 game seconds while within 1 unit counts as arrived.
            worker.CleanWork();
            return;
        }
        if (Mathf.Abs(distance - tmp) < 0.1f && Vector3.Distance(worker.transform.position, targetPos) > 1f &&
            MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - beforeTime > 2f)
        {
            // Stuck farther than 1 unit for over 2 seconds, e.g. 3 units away after 2.1 s,
            // teleports the agent onto the goal before finishing.
            worker.agent.Warp(targetPos);
            worker.CleanWork();
            return;
        }

        if (Mathf.Abs(distance - tmp) >= 0.1f)
        {
            // Only real movement resets the stall timer: going from 4.0 to 3.95 keeps the old
            // time, so slow creeping still counts as stalled.
            distance = tmp;
            beforeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        }
    }

    public override void Exit()
    {
        worker.anim.SetFloat(eAnimType.run.ToString(), 0f);
    }
}

public class WorkerGotoFurnitureRecycleRoot : BaseState
{
    public NewWorkerCom worker;

    protected Vector3 goodsPos;
    private float distance = 0.0f;
    private float beforeTime = 0.0f;//计住上一帧时间
    private Vector3 targetPos = Vector3.zero;//寻路至最近的目标点

    private bool isReach = false;
    float downIndex = 0.2f;
    public WorkerGotoFurnitureRecycleRoot(NewWorkerCom w)
    {
        this.worker = w;
        // The default goal is a random spot near RecycleFurnitureRoot, x from -0.8 to 0 and z
        // within 0.6 either way, spreading drops around the root.
        goodsPos = worker.RecycleFurnitureRoot.position + new Vector3(Random.Range(-0.8f, 0f), 0f, Random.Range(-0.6f, 0.6f));

        if (worker.currentItem.GetType() == typeof(FurniturePlaceItemCom))
        {
            // Placed furniture goes to its own target instead, and is positioned later in the
            // put-down clip (0.4 of its length rather than 0.2).
            downIndex = 0.4f;
            goodsPos = ((FurniturePlaceItemCom)worker.currentItem).target.transform.position;
        }
    }

    public override void Enter()
    {
        distance = 100f;
        beforeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

        targetPos = goodsPos;
        UnityEngine.AI.NavMeshHit hit;
        if (UnityEngine.AI.NavMesh.SamplePosition(goodsPos, out hit, 2f, UnityEngine.AI.NavMesh.AllAreas))
        {
            targetPos = hit.position;
        }

        worker.agent.SetDestination(targetPos);
        worker.anim.SetFloat(eAnimType.run.ToString(), 0.7f);
    }

    public override void Execute()
    {
        // Same arrival and stall rules as WorkerGotoCleanItems, but each ends in OnFinish.
        if (Vector3.Distance(worker.transform.position, targetPos) < 0.5f)
        {
            OnFinish();
        }
        float tmp = Vector3.Distance(worker.transform.position, targetPos);
        //对象位置停止变化一段时间内无法到达目标点，则认为寻路失败
        if (Mathf.Abs(distance - tmp) < 0.1f && Vector3.Distance(worker.transform.position, targetPos) <= 1f &&
            MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - beforeTime > 0.2f)
        {
            OnFinish();
            return;
        }
        if (Mathf.Abs(distance - tmp) < 0.1f && Vector3.Distance(worker.transform.position, targetPos) > 1f &&
            MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - beforeTime > 2f)
        {
            worker.agent.Warp(targetPos);
            OnFinish();
            return;
        }

        if (Mathf.Abs(distance - tmp) >= 0.1f)
        {
            distance = tmp;
            beforeTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        }
    }

    private void OnFinish()
    {
        // Arrival and a stall check can both fire in one frame, and Execute keeps running until
        // the state changes, so only the first call proceeds.
        if (isReach)
        {
            return;
        }

        isReach = true;
        worker.anim.SetFloat(eAnimType.run.ToString(), 0f);
        worker.anim.SetTrigger(eAnimType.PutDown.ToString());

        // With a 1.5 s PutDown clip and downIndex 0.2, the item is positioned at 0.3 s and the
        // worker freed at 1.5 s.
        SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PutDown.ToString()) * downIndex, () =>
        {
            worker.currentItem.OnPosition();
        });

        SupportBehavior.inst.AddCbAfter(worker.anim.GetClipLength(eAnimType.PutDown.ToString()), () =>
        {
            // The carried item is cleared before WaitToClean so the next state starts
            // empty-handed.
            worker.currentItem = null;
            worker.carriedItems.Clear();
            worker.WaitToClean();
        });
    }

    public override void Exit()
    {
    }
}

public class WorkerWaitToClean : BaseState
{
    public NewWorkerCom worker;
    public WorkerWaitToClean(NewWorkerCom w)
    {
        this.worker = w;
    }

    public override void Enter()
    {
        // Waits a random 0.3 to 0.5 s before raising OnWorkerWait.
        SupportBehavior.inst.AddCbAfter(Random.Range(0.3f, 0.5f), OnWorkerWait);
    }

    private void OnWorkerWait()
    {
        EvtDispatcher.Trigger(Events.OnWorkerWait);
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
        // Leaving early cancels the pending callback so the event is not raised for a worker
        // already given new work; the null check covers SupportBehavior being gone.
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(OnWorkerWait);
        }
    }
}
