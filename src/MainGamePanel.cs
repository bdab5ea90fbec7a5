/*
 * Drives the main in-game HUD: it wires the buttons on the MainGamePanelCom view, keeps the coin,
 * storage-count, quest and ad-button widgets in step with player data, and spawns floating
 * overlays when game events ask for them. Init must run first: it caches the view component,
 * InitData reads the current world's land model and builds the quest list, AddEvts subscribes the
 * handlers to EvtDispatcher plus a late-update tick, and OnUnlockLevelUp applies the unlock-driven
 * visibility. Most event handlers unpack a positional object[] payload and clone a template from
 * the view under the template's own parent. Quest rows are pooled in questItems and reused on each
 * refresh, and RefreshQuestGift decides whether the quest list or the gift button is shown. Close
 * unsubscribes everything through RemoveEvts.
 */
using UnityEngine;
using PririTo;
using DG.Tweening;
using zaldevex.feed;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainGamePanel : PririTo.UIObject
{
	/// <summary>
	/// View component taken from m_go in Init; every other method reads widgets through it, so none
	/// of them may run before Init.
	/// </summary>
	public MainGamePanelCom m_panel;
	/// <summary>
	/// Handle of the running ShowFeedAdd coroutine, or null once it has finished; used with
	/// isFeedAddEnd to decide whether a new feed burst starts a coroutine or extends the running
	/// one.
	/// </summary>
	Coroutine removeCoroutine;
	/// <summary>
	/// Number of feed popups still queued for ShowFeedAdd; each loop pass spawns one and decrements
	/// it.
	/// </summary>
	int feedAddCount;
	LandExpandModel landExpandModel;
	bool isFeedAddEnd = true;
    /// <summary>
    /// Pool of quest row components, grown by ShowQuest and never shrunk; surplus rows are hidden
    /// and marked not open instead of destroyed.
    /// </summary>
    public List<QuestItemCom> questItems;
    /// <summary>
    /// Set on the first toggle of the quest list, manual or automatic, so the delayed auto-collapse
    /// in ChangeQuestShow runs at most once and never overrides a player click made before it.
    /// </summary>
    private bool isClickQuest;
    /// <summary>
    /// Whether the quest list is expanded; starts true, so the first toggle collapses it.
    /// </summary>
    private bool isOpenQuestItems = true;
    private const string RewardAdUnitId = Const.RV_ID;
    #region ł¨║»Źż
    /// <summary>
    /// Order matters here: InitData needs m_panel, and the final OnUnlockLevelUp needs the
    /// landExpandModel that InitData assigns.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<MainGamePanelCom>();
        InitData();
        AddEvts();

        // Called with a null payload only to apply the unlock-level visibility at startup; the
        // handler ignores its args.
        OnUnlockLevelUp(null);
    }

    void InitData()
    {
        // Cached once for the world current at init, so OnUnlockLevelUp checks land unlocks
        // against this model, while other checks re-read GetCurrentWorld each time.
        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;

        m_panel.SettingBtn.onClick.AddListener(OnClickSetting);
        m_panel.NoAdBtn.onClick.AddListener(OnClickNoAd);
        m_panel.NoInterAdBtn.onClick.AddListener(OnClickNoInterAd);
        m_panel.RoleBtn.onClick.AddListener(OnClickRole);
        m_panel.WorkerBtn.onClick.AddListener(OnClickWorker);
        m_panel.QuestChangeShowBtn.onClick.AddListener(OnClickQuestChangeShow);
        m_panel.QuestGiftBtn.onClick.AddListener(OnClickQuestGift);
        m_panel.MoreGameBtn.onClick.AddListener(OnClickMoreGame);
        OnNoAdStateChange(null);
        // The drag guide is shown at startup only on level 1; later it is toggled by the
        // player-move, still-stand and truck events.
        if (DataStatic.player.GetLevel() == 1)
        {
            m_panel.DragGuideShow.SetActive(true);
        }

        // Below level 4 the quest list cannot be collapsed, and the arrows are hidden further down
        // in this method.
        m_panel.QuestChangeShowBtn.interactable = DataStatic.player.GetLevel() > 3;
      
        // Role and worker buttons share one rule: unlock level 6 or more and land 1 unlocked. The
        // same expression is re-evaluated in OnUnlockLevelUp and OnUnlockLand.
        m_panel.RoleBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        m_panel.WorkerBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        m_panel.EggBox.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(6));
        m_panel.CakeBox.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(7));
        questItems = new List<QuestItemCom>();
        // QuestHandler is initialised and its current quests refreshed before ShowQuest, which
        // reads them, and before RefreshQuestGift, which may hide the quest root that ShowQuest
        // just showed.
        QuestHandler.Init();

        QuestHandler.RefreshCurrentQuests();
        ShowQuest();
        RefreshQuestGift();
        if (DataStatic.player.GetLevel() > 3)
        {
            // The coroutine runs on SupportBehavior rather than on this panel, so it fires even
            // though this class is not a MonoBehaviour.
            SupportBehavior.inst.StartCoroutine(ChangeQuestShow());

        }
        else
        {
            m_panel.QuestDownArrow.SetActive(false);
            m_panel.QuestUpArrow.SetActive(false);
        }
    }

    void AddEvts()
    {
        // Every subscription here has a matching removal in RemoveEvts; adding a handler in one
        // list without the other leaves a stale listener after Close.
        EvtDispatcher.AddListener(Events.OnTruckUseFinish, OnTruckUseFinish);
        EvtDispatcher.AddListener(Events.OnPlayerStillStand, OnPlayerStillStand);
        EvtDispatcher.AddListener(Events.OnPlayerMove, OnPlayerMove);
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnBoxCountChange, OnBoxCountChange);
        EvtDispatcher.AddListener(Events.OnShowBoxNeed, OnShowBoxNeed);
        EvtDispatcher.AddListener(Events.OnShowPackageMachiemNeed, OnShowPackageMachiemNeed);
        EvtDispatcher.AddListener(Events.OnShowCheeseMachiemNeed, OnShowCheeseMachiemNeed);
        EvtDispatcher.AddListener(Events.OnShowCakeMachiemEggNeed, OnShowCakeMachiemEggNeed);
        EvtDispatcher.AddListener(Events.OnShowCakeMachiemMilkNeed, OnShowCakeMachiemMilkNeed);
        EvtDispatcher.AddListener(Events.OnShowVideoBoxShow, OnShowVideoBoxShow);
        EvtDispatcher.AddListener(Events.OnShowFinishBoxNeed, OnShowFinishBoxNeed);
        EvtDispatcher.AddListener(Events.OnShowFeedBoxNeed, OnShowFeedBoxNeed);
        EvtDispatcher.AddListener(Events.OnShowFeedAdd, OnShowFeedAdd);
        EvtDispatcher.AddListener(Events.OnShowGarbageBoxNeed, OnShowGarbageBoxNeed);
        EvtDispatcher.AddListener(Events.OnShowPackageFull, OnShowPackageFull);
        EvtDispatcher.AddListener(Events.OnShowCheeseFull, OnShowCheeseFull);
        EvtDispatcher.AddListener(Events.OnShowBaseFull, OnShowBaseFull);
        EvtDispatcher.AddListener(Events.OnShowCakeFull, OnShowCakeFull);
        EvtDispatcher.AddListener(Events.OnShowFishFull, OnShowFishFull);
        EvtDispatcher.AddListener(Events.OnShowSaleResources, OnShowSaleResources);
        EvtDispatcher.AddListener(Events.OnShowSaleTwoResources, OnShowSaleTwoResources);
        EvtDispatcher.AddListener(Events.OnShowLimitSaleResources, OnShowLimitSaleResources);
        EvtDispatcher.AddListener(Events.OnShowDropResources, OnShowDropResources);
        EvtDispatcher.AddListener(Events.OnShowVideoResources, OnShowVideoResources);
        EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
        EvtDispatcher.AddListener(Events.OnCoinChangeMore, OnCoinChangeMore);
        EvtDispatcher.AddListener(Events.OnCoinChangeLess, OnCoinChangeLess);
        EvtDispatcher.AddListener(Events.OnCoinEffect, OnCoinEffect);        
        EvtDispatcher.AddListener(Events.OnOpenCoin, OnOpenCoin);
        EvtDispatcher.AddListener(Events.OnShowFishTime, OnShowFishTime);
        EvtDispatcher.AddListener(Events.OnShowLandCountDown, OnShowLandCountDown);
        EvtDispatcher.AddListener(Events.OnShowStatueResources, OnShowStatueResources);
        EvtDispatcher.AddListener(Events.OnRefreshQuestUI, OnRefreshQuestUI);
        EvtDispatcher.AddListener(Events.OnUnlockLand, OnUnlockLand);
        EvtDispatcher.AddListener(Events.OnAddQuestTitle, OnAddQuestTitle);
        EvtDispatcher.AddListener(Events.OnChangeInterAd, OnChangeInterAd);
        // Registers OnUpdate to run in SupportBehavior's late update; RemoveEvts takes it out
        // again.
        SupportBehavior.inst.m_onLateUpdate.Add(OnUpdate);
    }

    void RemoveEvts()
    {
        EvtDispatcher.RemoveListener(Events.OnTruckUseFinish, OnTruckUseFinish);
        EvtDispatcher.RemoveListener(Events.OnPlayerStillStand, OnPlayerStillStand);
        EvtDispatcher.RemoveListener(Events.OnPlayerMove, OnPlayerMove);
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnBoxCountChange, OnBoxCountChange);
        EvtDispatcher.RemoveListener(Events.OnShowBoxNeed, OnShowBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnShowPackageMachiemNeed, OnShowPackageMachiemNeed);
        EvtDispatcher.RemoveListener(Events.OnShowCheeseMachiemNeed, OnShowCheeseMachiemNeed);
        EvtDispatcher.RemoveListener(Events.OnShowCakeMachiemEggNeed, OnShowCakeMachiemEggNeed);
        EvtDispatcher.RemoveListener(Events.OnShowCakeMachiemMilkNeed, OnShowCakeMachiemMilkNeed);
        EvtDispatcher.RemoveListener(Events.OnShowVideoBoxShow, OnShowVideoBoxShow);
        EvtDispatcher.RemoveListener(Events.OnShowFinishBoxNeed, OnShowFinishBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnShowFeedBoxNeed, OnShowFeedBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnShowFeedAdd, OnShowFeedAdd);
        EvtDispatcher.RemoveListener(Events.OnShowGarbageBoxNeed, OnShowGarbageBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnShowPackageFull, OnShowPackageFull);
        EvtDispatcher.RemoveListener(Events.OnShowCheeseFull, OnShowCheeseFull);
        EvtDispatcher.RemoveListener(Events.OnShowBaseFull, OnShowBaseFull);
        EvtDispatcher.RemoveListener(Events.OnShowCakeFull, OnShowCakeFull);
        EvtDispatcher.RemoveListener(Events.OnShowFishFull, OnShowFishFull);
        EvtDispatcher.RemoveListener(Events.OnShowSaleResources, OnShowSaleResources);
        EvtDispatcher.RemoveListener(Events.OnShowSaleTwoResources, OnShowSaleTwoResources);
        EvtDispatcher.RemoveListener(Events.OnShowLimitSaleResources, OnShowLimitSaleResources);
        EvtDispatcher.RemoveListener(Events.OnShowDropResources, OnShowDropResources);
        EvtDispatcher.RemoveListener(Events.OnShowVideoResources, OnShowVideoResources);
        EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
        EvtDispatcher.RemoveListener(Events.OnCoinChangeMore, OnCoinChangeMore);
        EvtDispatcher.RemoveListener(Events.OnCoinChangeLess, OnCoinChangeLess);
        EvtDispatcher.RemoveListener(Events.OnCoinEffect, OnCoinEffect);
        EvtDispatcher.RemoveListener(Events.OnOpenCoin, OnOpenCoin);
        EvtDispatcher.RemoveListener(Events.OnShowFishTime, OnShowFishTime);
        EvtDispatcher.RemoveListener(Events.OnShowLandCountDown, OnShowLandCountDown);
        EvtDispatcher.RemoveListener(Events.OnShowStatueResources, OnShowStatueResources);
        EvtDispatcher.RemoveListener(Events.OnRefreshQuestUI, OnRefreshQuestUI);
        EvtDispatcher.RemoveListener(Events.OnUnlockLand, OnUnlockLand);
        EvtDispatcher.RemoveListener(Events.OnAddQuestTitle, OnAddQuestTitle);
        EvtDispatcher.RemoveListener(Events.OnChangeInterAd, OnChangeInterAd);
        SupportBehavior.inst.m_onLateUpdate.Remove(OnUpdate);
    }

    private float lastCheckTime;
    float checkGap = 1;
    /// <summary>
    /// Throttles the red-point check to about once per checkGap seconds: with checkGap 1 and
    /// lastCheckTime 10.0, the check runs once Time.time passes 11.0.
    /// </summary>
    void OnUpdate()
    {
        if (Time.time-checkGap> lastCheckTime)
        {
            lastCheckTime = Time.time;
            RefreshRoleRedPoint();

        }

    }
    /// <summary>
    /// Runs only while the role button is visible. If a rewarded ad is not ready, the red point is
    /// hidden; if one is ready, it shows only when the next allowed watch time has passed and fewer
    /// than 10 watches are recorded.
    /// </summary>
    void RefreshRoleRedPoint()
    {
        if (m_panel.RoleBtn.gameObject.activeSelf)
        {
            if (Mgr.adMgr.IsRewardADReady(RewardAdUnitId))
            {

                System.DateTime t1 = DataStatic.shop.GetPlayerWatchTime();


                // Seconds left until the stored watch time, clamped at zero: a watch time 30 s
                // ahead gives 30 and keeps the red point hidden, while any past time gives 0.
                float curT = Mathf.Max(0, (float)(t1 - System.DateTime.Now).TotalSeconds);

                m_panel.RoleRedPoint.SetActive(curT <= 0 && DataStatic.shop.GetPlayerTimes() < 10);



            }
            else
            {
                if (m_panel.RoleRedPoint.activeSelf)
                {
                    m_panel.RoleRedPoint.SetActive(false);
                }
            }
        }

    }
    #endregion

    #region UI°ŽÅ„
    void OnClickSetting()
    {
        Mgr.uiMgr.Add<SettingPanel>();
    }

    void OnClickNoAd()
    {
        Mgr.uiMgr.Add<NoADPanel>();
    }
    void OnClickNoInterAd()
    {
        Mgr.uiMgr.Add<NoInterADPanel>();
    }
    void OnClickRole()
    {
        Mgr.uiMgr.Add<PlayerChangePanel>();
    }

    void OnClickWorker()
    {
        Mgr.uiMgr.Add<RoleAssignmentPanel>();
    }
    /// <summary>
    /// Five seconds after startup, collapses the quest list once unless the player has already used
    /// the toggle.
    /// </summary>
    IEnumerator ChangeQuestShow()
    {
        yield return new WaitForSeconds(5);
        if (!isClickQuest)
        {
            OnClickQuestChangeShow();
        }
    }
    /// <summary>
    /// Flips the expanded state and the arrow icons, then shows or hides only the rows whose
    /// GetOpen is true, so rows that ShowQuest closed as surplus stay hidden when the list is
    /// expanded.
    /// </summary>
    void OnClickQuestChangeShow()
    {
        isClickQuest = true;
        isOpenQuestItems = !isOpenQuestItems;
        // Unity's overloaded bool test is false for a destroyed component, so the toggle does
        // nothing if the view is gone by the time the delayed coroutine calls it.
        if (m_panel)
        {
            m_panel.QuestUpArrow.SetActive(isOpenQuestItems);
            m_panel.QuestDownArrow.SetActive(!isOpenQuestItems);
            for (int i = 0; i < questItems.Count; i++)
            {
                if (questItems[i].GetOpen())
                {
                    questItems[i].gameObject.SetActive(isOpenQuestItems);
                }
            }
        }
    }
    /// <summary>
    /// Chooses between the quest list and the gift button by unlock-quest stage. At stage 0 the
    /// gift shows from level 4 when CurQuestTitle is above 8; at stage 1 it shows from level 5 when
    /// the title is above 10; at later stages it never shows. When the gift is hidden, the quest
    /// root is shown unless every task is finished.
    /// </summary>
    void RefreshQuestGift()
    {
        if (DataStatic.player.GetUnlockQuestPlayerIndex() < 1)
        {
            // At stage 0 below level 4 neither the gift button nor the quest root is touched, so
            // they keep their current state.
            if (DataStatic.player.GetLevel() < 4)
            {
                return;
            }
            if (DataStatic.player.GetQuestInfo().CurQuestTitle > 8)
            {
                m_panel.QuestGiftBtn.gameObject.SetActive(true);
                m_panel.QuestRoot.SetActive(false);
                
            }
            else
            {
                m_panel.QuestGiftBtn.gameObject.SetActive(false);
                m_panel.QuestRoot.SetActive(true);
                if (QuestHandler.GetAllTaskFinish())
                {
                    m_panel.QuestRoot.SetActive(false);
                    return;
                }
            }

        }
        else if (DataStatic.player.GetUnlockQuestPlayerIndex() == 1)
        {

            if (DataStatic.player.GetLevel() >= 5 && DataStatic.player.GetQuestInfo().CurQuestTitle > 10)
            {
                m_panel.QuestGiftBtn.gameObject.SetActive(true);
                m_panel.QuestRoot.SetActive(false);
                
            }
            else
            {
                m_panel.QuestGiftBtn.gameObject.SetActive(false);
                m_panel.QuestRoot.SetActive(true);
                if (QuestHandler.GetAllTaskFinish())
                {
                    m_panel.QuestRoot.SetActive(false);
                    return;
                }
            }

        }
        else
        {

            m_panel.QuestGiftBtn.gameObject.SetActive(false);
            m_panel.QuestRoot.SetActive(true);
            if (QuestHandler.GetAllTaskFinish())
            {
                m_panel.QuestRoot.SetActive(false);
                return;
            }
        }
    }
    /// <summary>
    /// Claims the stage reward: stage 0 with a title above 8 unlocks role 18, and stage 1 with a
    /// title above 10 unlocks role 19. Each claim advances the stage by one and then re-runs
    /// RefreshQuestGift and ShowQuest, so the next stage's rule applies at once.
    /// </summary>
    void OnClickQuestGift()
    {
        if (DataStatic.player.GetUnlockQuestPlayerIndex() < 1)
        {
            if (DataStatic.player.GetQuestInfo().CurQuestTitle > 8)
            {
                DataStatic.player.AddUnlockRoleList(18);
                // The character panel is fetched from the UI manager and given z -700 right after
                // the role is added.
                Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                DataStatic.player.SetUnlockQuestPlayerIndex(DataStatic.player.GetUnlockQuestPlayerIndex() + 1);
                RefreshQuestGift();
                ShowQuest();
            }

        }
        else if (DataStatic.player.GetUnlockQuestPlayerIndex() == 1)
        {
            if (DataStatic.player.GetQuestInfo().CurQuestTitle > 10)
            {
                DataStatic.player.AddUnlockRoleList(19);
                Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                DataStatic.player.SetUnlockQuestPlayerIndex(DataStatic.player.GetUnlockQuestPlayerIndex() + 1);
                RefreshQuestGift();
                ShowQuest();
            }
            else
            {
                RefreshQuestGift();
            }
        }
        else
        {
            // RefreshQuestGift runs first, so the activation on the next line wins even if it had
            // just hidden the quest root.
            RefreshQuestGift();
            m_panel.QuestRoot.SetActive(true);
        }
    }
    void OnClickMoreGame()
    {
        // Searches the scene for the message receiver on each click; if none exists the click does
        // nothing, otherwise it sends "ShowMoreGame" to the Android side.
        var receiver = GameObject.FindObjectOfType<OppoMessageReceiverCom>();
        if (receiver != null)
        {
            receiver.SendMessageToAndroid("ShowMoreGame", "");
        }
    }
    #endregion

    #region ĘÂŔý
    void OnTruckUseFinish(params object[] args)
    {
        if (m_panel.DragGuideShow.activeSelf)
        {
            m_panel.DragGuideShow.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the drag guide whenever the player stands still, at any level, and not only on level 1
    /// as at startup.
    /// </summary>
    void OnPlayerStillStand(params object[] args)
    {
        if (!m_panel.DragGuideShow.activeSelf)
        {
            m_panel.DragGuideShow.SetActive(true);
        }
    }
    void OnPlayerMove(params object[] args)
    {
        if (m_panel.DragGuideShow.activeSelf)
        {
            m_panel.DragGuideShow.SetActive(false);
        }
    }

    /// <summary>
    /// Package, feed and cheese boxes are only ever switched on here, at unlock level 2, land 1
    /// unlocked and unlock level 9 respectively. Worker and role buttons are recomputed both ways,
    /// and the ad buttons are refreshed last.
    /// </summary>
    void OnUnlockLevelUp(params object[] args)
	{
        var ulevel = DataStatic.player.GetUnlockLevel();
        if (ulevel >=2)
        {
            if (!m_panel.PackageBox.activeSelf)
            {
				m_panel.PackageBox.SetActive(true);
			}
		}
        if (landExpandModel.GetIsLandUnlock(1))
        {
            if (!m_panel.FeedBox.activeSelf)
            {
				m_panel.FeedBox.SetActive(true);
			}
		}
        if (ulevel >= 9)
        {
            if (!m_panel.CheeseBox.activeSelf)
            {
                m_panel.CheeseBox.SetActive(true);
            }
        }
		m_panel.WorkerBtn.gameObject.SetActive(ulevel >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
		m_panel.RoleBtn.gameObject.SetActive(ulevel >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
		OnNoAdStateChange (null);
	}

    /// <summary>
    /// The payload is a List&lt;int&gt; with at least seven counts in fixed order: base, package,
    /// feed, cheese, egg, cake, fish. A positive count also reveals the matching box, which is
    /// never hidden again here. The base box text is updated but its visibility is not managed.
    /// </summary>
    void OnBoxCountChange(params object[] args)
    {
        List<int> counts = (List<int>)args[0];
        m_panel.BaseBoxTxt.text = counts[0].ToString();
        m_panel.PackageTxt.text = counts[1].ToString();
        m_panel.FeedTxt.text = counts[2].ToString();
        m_panel.CheeseTxt.text = counts[3].ToString();
        m_panel.EggTxt.text = counts[4].ToString();
        m_panel.CakeTxt.text = counts[5].ToString();
        m_panel.FishTxt.text = counts[6].ToString();

        if (counts[1] > 0)
        {
            if (!m_panel.PackageBox.activeSelf)
            {
                m_panel.PackageBox.SetActive(true);
            }
        }
        if (counts[2] > 0)
        {
            if (!m_panel.FeedBox.activeSelf)
            {
                m_panel.FeedBox.SetActive(true);
            }
        }
        if (counts[3] > 0)
        {
            if (!m_panel.CheeseBox.activeSelf)
            {
                m_panel.CheeseBox.SetActive(true);
            }
        }
        if (counts[4] > 0)
        {
            if (!m_panel.EggBox.activeSelf)
            {
                m_panel.EggBox.SetActive(true);
            }
        }
        if (counts[5] > 0)
        {
            if (!m_panel.CakeBox.activeSelf)
            {
                m_panel.CakeBox.SetActive(true);
            }
        }

        if (counts[6] > 0)
        {
            if (!m_panel.FishBox.activeSelf)
            {
                m_panel.FishBox.SetActive(true);
            }
        }

    }



    /// <summary>
    /// Each "Show" handler from here on follows one pattern: it casts the positional payload,
    /// clones the view's template under the template's parent and passes the values to the clone's
    /// component. Payload order and types must match what the event raiser sends, or the casts
    /// throw.
    /// </summary>
    void OnShowBoxNeed(params object[] args)
    {
        BoxNeedInfo info = (BoxNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.BoxNeed, m_panel.BoxNeed.transform.parent);
        g.GetComponent<BoxNeedCom>().SetProgress(info);
    }

    void OnShowPackageMachiemNeed(params object[] args)
    {
        PackageMachiemNeedInfo info = (PackageMachiemNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.PackageMachiemNeed, m_panel.PackageMachiemNeed.transform.parent);
        g.GetComponent<PackageMachiemNeedCom>().SetProgress(info);

    }

    void OnShowCheeseMachiemNeed(params object[] args)
    {
        CheeseMachiemNeedInfo info = (CheeseMachiemNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.CheeseMachiemNeed, m_panel.CheeseMachiemNeed.transform.parent);
        g.GetComponent<CheeseMachiemNeedCom>().SetProgress(info);

    }

    void OnShowFishTime(params object[] args)
    {
        FishTimeShowInfo info = (FishTimeShowInfo)args[0];
        // args[1] must be a boxed bool; it is copied onto the component before SetProgress, so
        // SetProgress can read it.
        bool isPlayer = (bool)args[1];
        var g = GameObject.Instantiate<GameObject>(m_panel.FishTimeShow, m_panel.FishTimeShow.transform.parent);
        var com = g.GetComponent<FishTimeShowCom>();
        com.isPlayer = isPlayer;
        com.SetProgress(info);
    }

    /// <summary>
    /// Payload order is parent transform, offset, first-time flag and total time as a boxed int.
    /// </summary>
    void OnShowLandCountDown(params object[] args)
    {
        Transform landParent= (Transform)args[0];
        Vector3 offset = (Vector3)args[1];
        bool isFirst = (bool)args[2];
        int totalTime= (int)args[3];
        var g = GameObject.Instantiate<GameObject>(m_panel.LandCountDownTimeShow, m_panel.LandCountDownTimeShow.transform.parent);
        var com = g.GetComponent<CountDownContainerCom>();

        com.SetProgress(offset, landParent, isFirst, totalTime);
    }

    void OnShowStatueResources(params object[] args)
    {
        int count = (int)args[0];
        BoxNeedInfo info = (BoxNeedInfo)args[1];
        var g = GameObject.Instantiate<GameObject>(m_panel.StatueResourcesShow, m_panel.StatueResourcesShow.transform.parent);
        var com = g.GetComponent<StatueResourcesShowCom>();
        com.SetProgress(count, info);
    }

    void OnShowCakeMachiemEggNeed(params object[] args)
    {
        CakeMachiemEggNeedInfo info = (CakeMachiemEggNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.CakeMachiemEggNeed, m_panel.CakeMachiemEggNeed.transform.parent);
        g.GetComponent<CakeMachiemEggNeedCom>().SetProgress(info);
	}

    void OnShowCakeMachiemMilkNeed(params object[] args)
	{
        CakeMachiemMilkNeedInfo info = (CakeMachiemMilkNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.CakeMachiemMilkNeed, m_panel.CakeMachiemMilkNeed.transform.parent);
        g.GetComponent<CakeMachiemMilkNeedCom>().SetProgress(info);
    }

	void OnShowVideoBoxShow(params object[] args)
	{
        int index = (int)args[0];
		Transform target = (Transform)args[1];
		Vector3 offset = (Vector3)args[2];
		int itemType = (int)args[3];
		int itemId = (int)args[4];
		int itemCount = (int)args[5];
		// A null seventh argument falls back to a 1-second delay; otherwise it must be a boxed
		// float, because unboxing a double or int as float throws InvalidCastException.
		float delay = (args[6] == null) ? 1.0f : (float)args[6];

		var g = GameObject.Instantiate<GameObject>(m_panel.VideoBoxShow, m_panel.VideoBoxShow.transform.parent);
		var com = g.GetComponent<VideoBoxShowCom>();
        com.SetProgress(index, target, offset, itemType, itemId, itemCount, delay);
	}

	void OnShowFinishBoxNeed(params object[] args)
	{
		BoxNeedInfo info = (BoxNeedInfo)args[0];
        var g = GameObject.Instantiate<GameObject>(m_panel.FinishUnlock, m_panel.FinishUnlock.transform.parent);
        g.GetComponent<FinishBoxShowCom>().SetProgress(info);
    }

	void OnShowFeedBoxNeed(params object[] args)
	{
		BoxNeedInfo info = (BoxNeedInfo)args[0];
		var g = GameObject.Instantiate<GameObject>(m_panel.FeedBoxShow, m_panel.FeedBoxShow.transform.parent);
        g.GetComponent<FeedBoxShowCom>().SetProgress(info);
    }

	/// <summary>
	/// Batches feed popups: the first call sets the queue to 4 and starts ShowFeedAdd, and calls
	/// made while it runs add 4 more. A call is ignored once the queue is above 10, and the check
	/// happens before the add, so the queue can reach 14. Example: 4, then 3 after the first spawn,
	/// then 7, then 11, and the next call is dropped.
	/// </summary>
	void OnShowFeedAdd(params object[] args)
	{
        if (feedAddCount > 10)
        {
            return;
        }
		Vector3 offset = (Vector3)args[0];
		Transform target = (Transform)args[1];

        if (removeCoroutine != null&&!isFeedAddEnd)
        {
            feedAddCount += 4;
        }
        else
        {
            isFeedAddEnd = false;
            feedAddCount = 4;
            // StartCoroutine runs the coroutine up to its first yield, so one popup is created and
            // the count drops to 3 before this call returns.
            removeCoroutine = SupportBehavior.inst.StartCoroutine(ShowFeedAdd(offset, target));
        }
    }

    /// <summary>
    /// Spawns one popup every 0.1 s while the queue is non-zero, jittering x by up to ±0.7 and y by
    /// up to ±0.1 around the offset. When the queue empties it clears removeCoroutine and marks the
    /// burst ended, so the next OnShowFeedAdd starts a fresh coroutine.
    /// </summary>
    IEnumerator ShowFeedAdd(Vector3 offset, Transform target)
    {
        while (feedAddCount>0)
        {
            feedAddCount--;
            CreatFeedAddShow(new Vector3(offset.x+Random.Range(-0.7f,0.7f),offset.y+Random.Range(-0.1f,0.1f),offset.z), target);
            yield return new WaitForSeconds(0.1f);
        }
        isFeedAddEnd = true;
        removeCoroutine = null;
    }

    void CreatFeedAddShow(Vector3 offset, Transform target)
	{
		// Unity's bool test skips spawning when the template is missing or destroyed.
		if (m_panel.FeedAddShow)
        {
			var g = GameObject.Instantiate<GameObject>(m_panel.FeedAddShow, m_panel.FeedAddShow.transform.parent);
			g.GetComponent<FeedAddShowCom>().SetProgress(offset, target, 1f);
		}
	}

	void OnShowGarbageBoxNeed(params object[] args)
	{
		BoxNeedInfo info = (BoxNeedInfo)args[0];
		var g = GameObject.Instantiate<GameObject>(m_panel.GarbageBoxShow, m_panel.GarbageBoxShow.transform.parent);
		g.GetComponent<GarbageBoxShowCom>().SetProgress(info);
	}

	void OnShowPackageFull(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offset = (Vector3)args[1];
		var g = GameObject.Instantiate<GameObject>(m_panel.PackageFullShow, m_panel.PackageFullShow.transform.parent);
		g.GetComponent<PackageFullShowCom>().SetProgress(target, offset);
	}

	void OnShowCheeseFull(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offset = (Vector3)args[1];
		var g = GameObject.Instantiate<GameObject>(m_panel.CheeseFullShow, m_panel.CheeseFullShow.transform.parent);
		g.GetComponent<CheeseFullShowCom>().SetProgress(target, offset);
	}

	void OnShowBaseFull(params object[] args)
	{
		int baseIndex = (int)args[0];
		Transform target = (Transform)args[1];
		Vector3 offset = (Vector3)args[2];
		var g = GameObject.Instantiate<GameObject>(m_panel.BaseFullShow, m_panel.BaseFullShow.transform.parent);
		g.GetComponent<BaseFullShowCom>().SetProgress(baseIndex, target, offset);
	}

	void OnShowCakeFull(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offset = (Vector3)args[1];
		var g = GameObject.Instantiate<GameObject>(m_panel.CakeFullShow, m_panel.CakeFullShow.transform.parent);
		g.GetComponent<CakeFullShowCom>().SetProgress(target, offset);
	}

	void OnShowFishFull(params object[] args)
	{
        int fishIncome = (int)args[0];
		Transform target = (Transform)args[1];
		Vector3 offset = (Vector3)args[2];
		var g = GameObject.Instantiate<GameObject>(m_panel.FishFullShow, m_panel.FishFullShow.transform.parent);
		g.GetComponent<FishFullShowCom>().SetProgress(fishIncome, target, offset);
	}

	void OnShowSaleResources(params object[] args)
	{
		Transform target=(Transform)args[0];
		Vector3 offest = (Vector3)args[1];
		int saleId = (int)args[2];
		var g = GameObject.Instantiate<GameObject>(m_panel.SaleResourcesShow, m_panel.SaleResourcesShow.transform.parent);
		g.GetComponent<SaleResourcesShowCom>().SetProgress(target, offest, saleId);
	}

	void OnShowSaleTwoResources(params object[] args)
    {
        Transform target = (Transform)args[0];
        Vector3 offest = (Vector3)args[1];
        int saleId = (int)args[2];
        var g = GameObject.Instantiate<GameObject>(m_panel.SaleTwoResourcesShow, m_panel.SaleTwoResourcesShow.transform.parent);
        g.GetComponent<SaleTwoResourcesShowCom>().SetProgress(target, offest, saleId);
    }

    void OnShowLimitSaleResources(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offest = (Vector3)args[1];
		int id= (int)args[2];
		int index = (int)args[3];
		var g = GameObject.Instantiate<GameObject>(m_panel.LimitSaleResourcesShow, m_panel.LimitSaleResourcesShow.transform.parent);
		g.GetComponent<LimitSaleResourcesShowCom>().SetProgress(target, offest, id, index);
	}

	void OnShowDropResources(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offest = (Vector3)args[1];
		int id = (int)args[2];
		int index = (int)args[3];
		var g = GameObject.Instantiate<GameObject>(m_panel.DropResourcesShow, m_panel.DropResourcesShow.transform.parent);
		g.GetComponent<DropResourcesShowCom>().SetProgress(target, offest, id, index);
	}

	void OnShowVideoResources(params object[] args)
	{
		Transform target = (Transform)args[0];
		Vector3 offset = (Vector3)args[1];
		int id = (int)args[2];
		var g = GameObject.Instantiate<GameObject>(m_panel.WatchVideoResShow, m_panel.WatchVideoResShow.transform.parent);
		g.GetComponent<WatchVideoResShowCom>().SetProgress(target, offset, id);
		// The clone takes the template's active state, so it is switched on explicitly after
		// SetProgress.
		g.SetActive(true);

	}

	/// <summary>
	/// Does nothing when payment is off, leaving both buttons as they are. Otherwise each
	/// ad-removal button shows only if its purchase is not owned and the same level-6 and land-1
	/// rule as the role button holds. The interstitial button is then forced off when interstitials
	/// are disabled, whatever the earlier checks decided.
	/// </summary>
	void OnNoAdStateChange(params object[] args)
	{
		if (!AppStatic.isOpenPay) {
			return;
		}
		if (DataStatic.shop.HasNoad())
		{
			m_panel.NoAdBtn.gameObject.SetActive(false);
		}
		else
		{
			m_panel.NoAdBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
		}
        if (DataStatic.shop.HasNoInterad())
        {
            m_panel.NoInterAdBtn.gameObject.SetActive(false);
        }
        else
        {
            m_panel.NoInterAdBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        }
        if (!AppStatic.Interstitial_Open)
        {
            m_panel.NoInterAdBtn.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// args[0] is not read; args[1] is the effect flag and args[2] the world start position. The
	/// coins fly toward the "icon" child of the money box. When the flag is false nothing here
	/// updates the coin text.
	/// </summary>
	void OnCoinChangeMore(params object[] args)
	{
		if (args.Length == 0)return;
		bool isEffect = (bool)args[1];
		Vector3 srcPos = (Vector3)args[2];
		Vector3 destPos = m_panel.MoneyBox.transform.Find("icon").position;



		if (isEffect)
            ResourceAnimEffCom.CreateResourceEffect(RefreshMoneyData, OnCoinEffCallback, m_panel.MoneyPrefab, srcPos, destPos, 15);


    }

    /// <summary>
    /// DOComplete first finishes any running tween on the money box, so repeated punches start from
    /// the box's resting scale instead of stacking. The punch then scales by 0.1 over 0.5 s with
    /// vibrato 10 and elasticity 1.
    /// </summary>
    void OnCoinEffCallback()
    {
        m_panel.MoneyBox.transform.DOComplete(false);
        m_panel.MoneyBox.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1f);
    }

    /// <summary>
    /// Formats the coin total: below 1000 it is shown as is, below one million as thousands rounded
    /// to one decimal, and above that as millions. Examples: 950 gives "950", 12345 gives "12.3K",
    /// 2500000 gives "2.5M". The decimal division keeps the rounding exact before the result is
    /// converted to float.
    /// </summary>
    void RefreshMoneyData()
    {
        int money = DataStatic.player.GetCoin();

        if (money < 1000)
        {
            m_panel.MoneyTxt.text = money.ToString();
        }
        else if (money >= 1000 && money < 1000000)
        {
            float ret = (float)System.Math.Round(money / (decimal)1000, 1);
            m_panel.MoneyTxt.text = ret.ToString() + "K";
        }
        else if (money >= 1000000)
		{
			float ret = (float)System.Math.Round(money / (decimal)1000000, 1);
			m_panel.MoneyTxt.text = ret.ToString() + "M";
        }
        
    }

    void OnCoinChangeLess(params object[] args)
    {

        RefreshMoneyData();


    }

    /// <summary>
    /// Plays the punch and refreshes the text directly, without the flying-coin effect.
    /// </summary>
    void OnCoinEffect(params object[] args)
    {
       
        OnCoinEffCallback();

        RefreshMoneyData();

    }

	/// <summary>
	/// The money box appears only from level 3; earlier calls leave it as it is.
	/// </summary>
	void OnOpenCoin(params object[] args)
	{
		if (DataStatic.player.GetLevel() >= 3)
		{
            m_panel.MoneyBox.SetActive(true);
			RefreshMoneyData();
		}
	}

    private void OnRefreshQuestUI(params object[] args)
    {
        ShowQuest();
    }
    /// <summary>
    /// Syncs the pooled quest rows with QuestHandler's current quests. It hides the quest root and
    /// stops when all tasks are done, and re-checks that after GetCurAllQuestFinish. The root is
    /// re-shown only if the gift button is hidden, which keeps the two exclusive.
    /// </summary>
    public void ShowQuest()
    {
        if (QuestHandler.GetAllTaskFinish())
        {
            m_panel.QuestRoot.SetActive(false);
            return;
        }
        if (QuestHandler.GetCurrentQuest() != null)
        {
            QuestHandler.GetCurAllQuestFinish();
            if (QuestHandler.GetAllTaskFinish())
            {
                m_panel.QuestRoot.SetActive(false);
                return;
            }
            if (!m_panel.QuestRoot.activeSelf && !m_panel.QuestGiftBtn.gameObject.activeSelf)
            {
                m_panel.QuestRoot.SetActive(true);
            }
            m_panel.QuestTitleTxt.text = QuestHandler.GetQuestTitleText();
            // Copy of the current quests, so the counts below are computed from one list.
            List<BaseQuest> list = new List<BaseQuest>();
            for (int i = 0; i < QuestHandler.GetCurrentQuest().Count; i++)
            {
                list.Add(QuestHandler.GetCurrentQuest()[i]);
            }
            // Positive means more quests than pooled rows: with 4 quests and 2 rows, 2 rows are
            // cloned. Negative means surplus rows: with 3 quests and 5 rows, rows 4 and 3 are
            // closed and hidden below.
            int value = list.Count - questItems.Count;
            if (value > 0)
            {
                for (int i = 0; i < value; i++)
                {
                    GameObject go = GameObject.Instantiate(m_panel.QuestItemPrefab, m_panel.QuestItemPrefab.transform.parent);
                    go.SetActive(true);
                    questItems.Add(go.GetComponent<QuestItemCom>());
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                // Each row is activated before Init runs, then set to match the expanded state, so
                // rows in use are hidden while the list is collapsed.
                questItems[i].gameObject.SetActive(true);
                questItems[i].Init(list[i]);
                questItems[i].gameObject.SetActive(isOpenQuestItems);
            }
            if (value < 0)
            {
                for (int i = 0; i < -value; i++)
                {
                    // Marks trailing rows as not open so OnClickQuestChangeShow will not re-show
                    // them on expand.
                    questItems[questItems.Count - 1 - i].SetOpen(false);
                    questItems[questItems.Count - 1 - i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Re-applies the worker and role rule and refreshes the ad buttons, since both depend on land
    /// 1 being unlocked.
    /// </summary>
    private void OnUnlockLand(params object[] args)
    {
        m_panel.WorkerBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        m_panel.RoleBtn.gameObject.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        OnNoAdStateChange(null);
    }
    private void OnAddQuestTitle(params object[] args)
    {
        RefreshQuestGift();
    }

    /// <summary>
    /// args[0] must be a boxed bool: true opens the interstitial panel and shows the InterAdShow
    /// marker, and false only hides the marker.
    /// </summary>
    private void OnChangeInterAd(params object[] args)
    {
        bool isGetWatchAd = (bool)args[0];
        if (isGetWatchAd)
        {
            Mgr.uiMgr.Add<PlayInterAdPanel>();
        }
        m_panel.InterAdShow.SetActive(isGetWatchAd);
    }
    /// <summary>
    /// Listeners are removed before the base close, so no dispatcher event or late-update tick
    /// reaches this panel afterwards.
    /// </summary>
    public override void Close()
    {
        RemoveEvts();
        base.Close();
    }

    #endregion
}
