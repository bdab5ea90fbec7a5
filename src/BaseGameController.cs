/*
 * Drives one renovation level. On Awake it finds the player, the joystick and the active work
 * items of each type, builds the UI, attaches a dismantle workflow, advances the stored scene name
 * and raises the dismantle start event. After that, Update polls each item group about once a
 * second. A group is done when none of its items is unfinished; its flag then stays true, and some
 * groups raise an event that starts the next stage: finishing recycling starts the floor stage,
 * and finishing floors starts the smash stage. Buy and sell events show or hide the player and
 * joystick, and some keys load scenes or add a worker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseGameController : BaseFSMCom
{
    /// <summary>
    /// Holds the workflow components made by OnLoadDismantleCtrl; each one sits on this GameObject
    /// and gets this controller through Init.
    /// </summary>
    public List<BaseWorkFlowCtrl> workflowCtrl = new List<BaseWorkFlowCtrl>();

    /// <summary>
    /// FindItem refills these lists during Init, so inspector values are replaced by the active
    /// scene objects of each type.
    /// </summary>
    public List<FurnitureRecycleItemCom> furnitureRecycleItems = new List<FurnitureRecycleItemCom>();
    public List<FloorItemCom> floors = new List<FloorItemCom>();
    public List<CeramicTileItemCom> ceramicTileItems = new List<CeramicTileItemCom>();
    public List<FurnitureSmashItemCom> smashItems = new List<FurnitureSmashItemCom>();
    public List<WallpaperItemCom> wallpaperItems = new List<WallpaperItemCom>();
    public List<FurnitureInstallItemCom> furnitureInstallItems = new List<FurnitureInstallItemCom>();
    public List<FurniturePlaceItemCom> furniturePlaceItems = new List<FurniturePlaceItemCom>();
    public List<GrassItemCom> grassItems = new List<GrassItemCom>();

    /// <summary>
    /// Shown in the inspector; nothing in this class reads it.
    /// </summary>
    [Header("工人数量")]
    public int WorkerCount = 2;
    /// <summary>
    /// Minimum number of seconds between two rounds of completion checks in Update.
    /// </summary>
    protected float oneSecCheckGap = 1f;        //每秒检查一次
    /// <summary>
    /// Set as the last step of Init; until then Update skips everything, including the base state
    /// machine update.
    /// </summary>
    protected bool isInit;

    protected PlayerCtrl player;
    protected ETCJoystick joyStick;

    protected float lastOneSecCheckTime;

    /// <summary>
    /// These completion flags stay set once a Check method sets them, and that group is never
    /// scanned again.
    /// </summary>
    public bool isFurnitureRecycleItemFinish;
    public bool isFloorItemFinish;
    public bool isCeramicTileItemFinish;
    public bool isFurnitureSmashItemFinish;
    public bool isWallpaperItemFinish;
    public bool isFurnitureInstallItemFinish;
    public bool isFurniturePlaceItemFinish;
    protected bool isGrassItemFinish;
    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected override void Update()
    {
        // Skips all work until Init has completed.
        if (!isInit)
            return;
        base.Update();
        // lastOneSecCheckTime starts at 0, so the first round runs once Time.time passes 1 s.
        // After that a round runs on the first frame more than a second after the previous one.
        if (Time.time - lastOneSecCheckTime > oneSecCheckGap)
        {
            lastOneSecCheckTime = Time.time;
            // Every group is checked in the same round, so a group with an empty list finishes on
            // its first check and raises its event at once.
            CheckFurnitureRecycleItem();
            CheckFloorItem();
            CheckCeramicTileItemItem();
            CheckFurnitureSmashItemItem();
            CheckWallpaperItem();
            CheckFurnitureInstallItemItem();
            CheckFurniturePlaceItemItem();
            CheckGrassItem();
        }
        // Shortcut keys: Space loads S11, S raises OnAddWorker, and 1 loads S17.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("S11");
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            EvtDispatcher.Trigger(Events.OnAddWorker);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("S17");
        }
    }
    protected virtual void Init()
    {
        // FindObjectOfType finds only active objects, so the player and joystick must be active at
        // Awake, because InitUI and the buy/sell handlers use them directly.
        player = FindObjectOfType<PlayerCtrl>();
        joyStick = FindObjectOfType<ETCJoystick>();
        // Listeners are added before InitUI opens any buttons, and OnDestroy removes them.
        AddListener();
        FindItem();
        InitUI();
        // Called directly with null args, so the dismantle workflow exists before the start event
        // fires.
        OnLoadDismantleCtrl(null);
        // Every "S" is stripped and one is added. For example, S12 gives 13 and becomes S13, while
        // S20 gives 21, which wraps to 11, so the name cycles through S11 to S20. InitUI above has
        // already read the name as it was on entry.
        int curLevel = Convert.ToInt32(AppStatic.SceneName.Replace("S", ""))+1;
        if (curLevel > 20)
        {
            curLevel = 11;
        }
        AppStatic.SceneName = "S" + curLevel;
        // Raised after the UI, the workflow and the new scene name are in place; isInit then lets
        // Update start polling.
        EvtDispatcher.Trigger(Events.OnDismantleStart);
        isInit = true;
    }

    protected void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnClickBuy, OnClickBuy);
        EvtDispatcher.AddListener(Events.OnClickSell, OnClickSell);

    }

    protected void FindItem()
    {
        // Each list is rebuilt from the active objects of its type; nothing here depends on the
        // order FindObjectsOfType returns them in.
        floors = new List<FloorItemCom>(FindObjectsOfType<FloorItemCom>());
        furnitureRecycleItems = new List<FurnitureRecycleItemCom>(FindObjectsOfType<FurnitureRecycleItemCom>());
        ceramicTileItems = new List<CeramicTileItemCom>(FindObjectsOfType<CeramicTileItemCom>());
        smashItems = new List<FurnitureSmashItemCom>(FindObjectsOfType<FurnitureSmashItemCom>());
        wallpaperItems = new List<WallpaperItemCom>(FindObjectsOfType<WallpaperItemCom>());
        furnitureInstallItems = new List<FurnitureInstallItemCom>(FindObjectsOfType<FurnitureInstallItemCom>());
        furniturePlaceItems = new List<FurniturePlaceItemCom>(FindObjectsOfType<FurniturePlaceItemCom>());
        grassItems = new List<GrassItemCom>(FindObjectsOfType<GrassItemCom>());
    }
    protected virtual void InitUI()
    {
        // On S11 the player is hidden and the joystick disabled until OnClickBuy turns them back
        // on, and the buy button is shown. On S20 only the sell button is opened.
        Mgr.uiMgr.Add<TestMainGamePanel>(true);
        if (AppStatic.SceneName == "S11")
        {
            player.gameObject.SetActive(false);
            joyStick.enabled = false;
            Mgr.uiMgr.Get<TestMainGamePanel>().OpenBuyBtn();
        }
        else if (AppStatic.SceneName == "S20")
        {
            Mgr.uiMgr.Get<TestMainGamePanel>().OpenSellBtn();
        }
    }

    protected void CheckFurnitureRecycleItem()
    {
        // Every Check method works the same way: scan until the first unfinished item. If there is
        // none, including when the list is empty, set the flag and react once.
        if (!isFurnitureRecycleItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < furnitureRecycleItems.Count; i++)
            {
                if (!furnitureRecycleItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isFurnitureRecycleItemFinish = true;
                // Hides the whole recycle root when all furniture is placed, then hands over to
                // the floor stage.
                GameObject.Find("RecycleFurnitureRoot").SetActive(false);
                EvtDispatcher.Trigger(Events.OnTriggerFloorCtrl);
                Debug.LogError("搬运阶段结束");
            }
        }
    }
    protected void CheckFloorItem()
    {
        if (!isFloorItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < floors.Count; i++)
            {
                if (!floors[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isFloorItemFinish = true;

                // Finishing the floor stage starts the smash stage.
                EvtDispatcher.Trigger(Events.OnTriggerSmashCtrl);
                Debug.LogError("地板阶段结束");
            }
        }
    }

    protected void CheckCeramicTileItemItem()
    {
        if (!isCeramicTileItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < ceramicTileItems.Count; i++)
            {
                if (!ceramicTileItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isCeramicTileItemFinish = true;

                EvtDispatcher.Trigger(Events.OnTriggerCeramicTileCtrl);
                Debug.LogError("铲瓷砖阶段结束");
            }
        }
    }

    protected void CheckFurnitureSmashItemItem()
    {
        if (!isFurnitureSmashItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < smashItems.Count; i++)
            {
                if (!smashItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isFurnitureSmashItemFinish = true;

                Debug.LogError("砸家具阶段结束");
            }
        }
    }
    protected void CheckWallpaperItem()
    {
        if (!isWallpaperItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < wallpaperItems.Count; i++)
            {
                if (!wallpaperItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isWallpaperItemFinish = true;

                Debug.LogError("墙纸阶段结束");
            }
        }
    }

    protected void CheckFurnitureInstallItemItem()
    {
        if (!isFurnitureInstallItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < furnitureInstallItems.Count; i++)
            {
                if (!furnitureInstallItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isFurnitureInstallItemFinish = true;

                Debug.LogError("安装阶段结束");
            }
        }
    }
    protected void CheckFurniturePlaceItemItem()
    {
        if (!isFurniturePlaceItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < furniturePlaceItems.Count; i++)
            {
                if (!furniturePlaceItems[i].GetFinish())
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                // Finishing placement only sets the flag; no event is raised.
                isFurniturePlaceItemFinish = true;
            }
        }
    }

    protected void CheckGrassItem()
    {
        if (!isGrassItemFinish)
        {
            bool isOk = true;
            for (int i = 0; i < grassItems.Count; i++)
            {
                // GrassItemCom does not derive from NewBaseItemCom, so its public isFinish field
                // is read instead of GetFinish.
                if (!grassItems[i].isFinish)
                {
                    isOk = false;
                    break;
                }
            }
            if (isOk)
            {
                isGrassItemFinish = true;
                EvtDispatcher.Trigger(Events.OnGrassFinish);
            }
        }
    }
    protected void OnLoadDismantleCtrl(object[] args)
    {
        // AddComponent attaches a new controller on every call, so two calls would give two
        // dismantle controllers in workflowCtrl.
        BaseDismantleCtrl baseWorkFlowCtrl = gameObject.AddComponent<BaseDismantleCtrl>();
        baseWorkFlowCtrl.Init(this);
        workflowCtrl.Add(baseWorkFlowCtrl);
    }

    protected void OnClickBuy(object[] args)
    {
        // Turns movement back on after the S11 setup or a sell has turned it off.
        joyStick.enabled = true;
        player.gameObject.SetActive(true);
    }

    protected void OnClickSell(object[] args)
    {
        // The reverse of OnClickBuy: hides the player and stops joystick input.
        joyStick.enabled = false;
        player.gameObject.SetActive(false);
    }
    protected void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnClickBuy, OnClickBuy);
        EvtDispatcher.RemoveListener(Events.OnClickSell, OnClickSell);
    }
    private void OnDestroy()
    {
        // Unregisters both handlers so the dispatcher stops calling into a destroyed controller.
        RemoveListener();
    }

}
