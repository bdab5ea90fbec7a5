/*
 * Spawns the dismantle workers and hands them work in response to dispatcher events. Init finds
 * two scene roots and loads one worker prefab, then subscribes three handlers, and OnDestroy
 * unsubscribes them. A dismantle-start event spawns GameCtrl.WorkerCount workers one second apart,
 * and an add-worker event spawns one more at once. A worker-wait event gives every spawned worker
 * the first unfinished group of items from GameCtrl. Spawned workers are kept in the workers list,
 * and the list's count at spawn time becomes each new worker's index.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BaseDismantleCtrl : BaseWorkFlowCtrl
{
    [HideInInspector]
    public List<NewWorkerCom> workers = new List<NewWorkerCom>();

    [HideInInspector]
    public List<NewWorkerCom> newWorkerPrefabs;

    [HideInInspector]
    public Transform RecycleFurnitureRoot;
    [HideInInspector]
    public Transform FurnitureInstallRoot;

    public override void Init(BaseGameController ctrl)
    {
        // FindPrefabs must run before AddListener, because the handlers spawn workers from
        // newWorkerPrefabs and the two roots it fills.
        base.Init(ctrl);
        FindPrefabs();
        AddListener();
        Debug.Log("Init DismantleCtrl");
    }

    private void FindPrefabs() {
        // GameObject.Find returns only active objects, so if either root is missing or inactive at
        // Init, reading transform throws.
        RecycleFurnitureRoot = GameObject.Find("RecycleFurnitureRoot").transform;
        FurnitureInstallRoot = GameObject.Find("FurnitureInstallRoot").transform;
        newWorkerPrefabs = new List<NewWorkerCom>();
        GameObject NewWorkerPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "NewWorker");
        newWorkerPrefabs.Add(NewWorkerPrefab.GetComponent<NewWorkerCom>());
    }

    /// <summary>
    /// Pairs with AddListener in Init, so the dispatcher keeps no handlers of a destroyed
    /// controller.
    /// </summary>
    private void OnDestroy() {
        RemoveListener();
    }

    private void AddListener() {
        EvtDispatcher.AddListener(Events.OnDismantleStart, OnDismantleStart);
        EvtDispatcher.AddListener(Events.OnWorkerWait, OnWorkerWait);
        EvtDispatcher.AddListener(Events.OnAddWorker, OnAddWorker);
    }

    private void RemoveListener() {
        EvtDispatcher.RemoveListener(Events.OnDismantleStart, OnDismantleStart);
        EvtDispatcher.RemoveListener(Events.OnWorkerWait, OnWorkerWait);
        EvtDispatcher.RemoveListener(Events.OnAddWorker, OnAddWorker);
    }

    private void OnDismantleStart(object[] args) {
        StartCoroutine(WorkerCourtinue());
    }

    /// <summary>
    /// Item groups are tried in a fixed order: recycle furniture, floors, ceramic tiles, smash,
    /// wallpaper, furniture install, furniture place. Each worker gets the first group whose finish
    /// flag is false, and once every flag is true no worker gets anything. Each worker receives its
    /// own new List, so changes to a worker's list leave GameCtrl's list as it is.
    /// </summary>
    private void OnWorkerWait(object[] args) {
        for (int i = 0; i < workers.Count; i++)
        {
            if (!GameCtrl.isFurnitureRecycleItemFinish) {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.furnitureRecycleItems);
                workers[i].TakeItems(items);
            }
            else if (!GameCtrl.isFloorItemFinish) {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.floors);
                workers[i].TakeItems(items);
            }
            else if(!GameCtrl.isCeramicTileItemFinish) {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.ceramicTileItems);
                workers[i].TakeItems(items);
            }
            else if (!GameCtrl.isFurnitureSmashItemFinish)
            {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.smashItems);
                workers[i].TakeItems(items);
            }
            else if (!GameCtrl.isWallpaperItemFinish)
            {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.wallpaperItems);
                workers[i].TakeItems(items);
            }
            else if (!GameCtrl.isFurnitureInstallItemFinish)
            {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.furnitureInstallItems);
                workers[i].TakeItems(items);
            }
            else if (!GameCtrl.isFurniturePlaceItemFinish)
            {
                List<NewBaseItemCom> items = new List<NewBaseItemCom>(GameCtrl.furniturePlaceItems);
                workers[i].TakeItems(items);
            }
        }
    }

    /// <summary>
    /// Spawns one worker and then waits a second before the next. With WorkerCount 3, the workers
    /// appear at about 0, 1 and 2 seconds, and a count of zero or less spawns none.
    /// </summary>
    IEnumerator WorkerCourtinue() {
        for (int i = 0; i < GameCtrl.WorkerCount; i++)
        {
            CreatWorker();
            yield return new WaitForSeconds(1.0f);
        }
        yield return null;
    }

    private void CreatWorker()
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count - 1.
        // With the single prefab FindPrefabs loads, it is always 0.
        int index = Random.Range(0, newWorkerPrefabs.Count);
        NewWorkerCom item = Instantiate(newWorkerPrefabs[index]).GetComponent<NewWorkerCom>();
        item.gameObject.SetActive(true);
        item.transform.rotation = Quaternion.identity;
        // workers.Count before the Add is the new worker's position in the list, so the first
        // worker gets 0 and the third gets 2.
        item.InitTrans(workers.Count, RecycleFurnitureRoot, FurnitureInstallRoot);
        workers.Add(item);
    }

    private void OnAddWorker(object[] args)
    {
        AddWorker();
    }

    /// <summary>
    /// Builds a worker the same way CreatWorker does, but immediately and one per event.
    /// </summary>
    private void AddWorker() {
        int index = Random.Range(0, newWorkerPrefabs.Count);
        NewWorkerCom item = Instantiate(newWorkerPrefabs[index]).GetComponent<NewWorkerCom>();
        item.gameObject.SetActive(true);
        item.transform.rotation = Quaternion.identity;
        item.InitTrans(workers.Count, RecycleFurnitureRoot, FurnitureInstallRoot);
        workers.Add(item);
    }
}
