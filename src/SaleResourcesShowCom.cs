/*
 * Drives a sale bubble on the UI that follows a world target and lets the player sell one unit of
 * milk, package or feed for coins. Player enter and exit events carrying this bubble's id run
 * coroutines that move scaleAddIndex between 0 and 1. Update then shrinks the small tip and grows
 * the sale buttons by that value. Clicking an item the player lacks fades in a hint group briefly
 * instead of selling, and a rewarded ad grants 150 coins. SetProgress or SetPosAndDuration must be
 * called after Awake before positioning and scaling start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 交易信息界面组件
/// </summary>
public class SaleResourcesShowCom : MonoBehaviour
{

    //交易气泡提示 包含物品提示和商品提示
    public Transform SaleTip;
    //商品列表
    public Transform ResourcesTrans;
    //喂养按钮
    public LongPressButton FeedBtn;
    //牛奶按钮
    public LongPressButton MilkBtn;

    //打包盒按钮
    public LongPressButton PackageBtn;

    //5倍奖励按钮
    public Button RewardBtn;
    /// <summary>
    /// Hint group shown when an item is lacking; its alpha stays 0 except while OpenGroup runs.
    /// </summary>
    public CanvasGroup canvasGroup;

    //牛奶售价
    public Text MilkPriceTxt;

    //胶带售价
    public Text PackagePriceTxt;
    //饲料售价
    public Text FeedPriceTxt;
    //视频图标
    public GameObject videoIcon;

    //物品是否足够
    private bool feedEnough = true;
    private bool milkEnough = true;
    private bool packageEnough = true;
    private bool cheeseEnough = true;
    private float scaleIndex = 1f;
    private float originScaleIndex = 1f;
    public bool changeScale = true;
    //实际位置
    public Vector3 realPos;
    //摄像机位置位置
    private Vector3 cameraPos;
    //启动时间
    private float startTime;
    //跟随的目标位置
    public Transform targetTrans;
    //目标位置偏移量
    public Vector3 offset;
    //是否完成
    private bool isFinish = false;
    //主摄像机
    private Camera cameraMain;
    //气泡ID
    public int id;
    //变大变小协程
    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;

    private BasePlayerCtrl playerCtrl;

    //缩放时间
    private float scaleSpeed = 5;
    //放大和缩小基础系数
    private float scaleAddIndex = 0;
    //摄像机缩放最大
    private float maxCameraZoom = 30;
    //摄像机缩放最小
    private float minCameraZoom = 8;

    /// <summary>
    /// Price text colour when the player holds at least one unit of the item, and when none.
    /// </summary>
    private Color enoughColor = new Color(0F / 255F, 78F / 255F, 194F / 255F, 1);
    private Color notEnoughColor = new Color(255F / 255F, 60F / 255F, 61F / 255F, 1);

    /// <summary>
    /// True while an OpenGroup run is in flight. It blocks overlapping hint fades and tells
    /// OnPlayerExit whether groupCoroutine needs stopping.
    /// </summary>
    bool openGroupCoroutine;

    Coroutine groupCoroutine;

    private WorldGoodsModel goodsModel;

    public void Awake()
    {
        playerCtrl = GameObject.FindObjectOfType<BasePlayerCtrl>();
        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
        //售卖面板缩放复原

        for (int i = 0; i < ResourcesTrans.childCount; i++)
        {
            // Buttons start at zero scale and scaleAddIndex starts at 0. ResetScale does nothing
            // until SetPosAndDuration caches the camera, so the sale controls stay hidden until
            // the player enters.
            ResourcesTrans.GetChild(i).localScale = Vector3.zero;
        }
        RewardBtn.transform.localScale = Vector3.zero;

        canvasGroup.alpha = 0;

        // Feed selling appears only when land 1 is unlocked, and this is checked here only.
        FeedBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));

        // These lookups overwrite whatever was assigned to the price text fields in the Inspector.
        MilkPriceTxt = transform.Find("Root/ResourcesCount/Milk/ContentTxt").GetComponent<Text>();
        PackagePriceTxt = transform.Find("Root/ResourcesCount/Package/ContentTxt").GetComponent<Text>();
        FeedPriceTxt = transform.Find("Root/ResourcesCount/Feed/ContentTxt").GetComponent<Text>();


        //售价
        MilkPriceTxt.text = goodsModel.GetGoodsPrice(0).ToString();
        // Price index 1 is the package price and 2 the feed price, after index 0 for milk; the
        // sell handlers and OnUnlockLevelUp use the same mapping.
        PackagePriceTxt.text = goodsModel.GetGoodsPrice(1).ToString();
        FeedPriceTxt.text = goodsModel.GetGoodsPrice(2).ToString();
        FeedBtn.onClick.AddListener(OnClickFeed);
        MilkBtn.onClick.AddListener(OnClickMilk);
        PackageBtn.onClick.AddListener(OnClickPackage);
        RewardBtn.onClick.AddListener(OnClickReward);
        Refresh();
        // Called once with null to set the video icon's initial state; the handler ignores its
        // arguments.
        OnNoAdStateChange(null);

        // Each listener added here is removed in OnDestroy, so the dispatcher stops calling into
        // this bubble after it is destroyed.
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.AddListener(Events.OnShowCheeseFull, OnShowCheeseFull);
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.RemoveListener(Events.OnShowCheeseFull, OnShowCheeseFull);
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }


    private void OnClickFeed() {

        if (feedEnough)
        {
            // Sells one feed unit and credits its price; for example, a feed price of 5 with 100
            // coins gives 105. Refresh then recomputes the flags, so after the last unit is sold
            // the next click takes the hint branch.
            playerCtrl.SaleResorucesForMoney(BoxType.Feed, 1);
            EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);

            DataStatic.player.SetCoin(DataStatic.player.GetCoin()+goodsModel.GetGoodsPrice(2), false, FeedBtn.transform.position);
            Refresh();
        }
        else {
            // The flag blocks a second hint fade while one is running; it is cleared at the end of
            // OpenGroup or on player exit.
            if (!openGroupCoroutine) {
                openGroupCoroutine = true;

                groupCoroutine = StartCoroutine(OpenGroup());
            }
            

        }
    }

    private void OnClickMilk()
    {
        if (milkEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Base, 1);
            EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);

            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(0), false, MilkBtn.transform.position);
            Refresh();

        }
        else {
            if (!openGroupCoroutine) {
                openGroupCoroutine = true;

                groupCoroutine =StartCoroutine(OpenGroup());
             }            
        }
    }

    private void OnClickPackage()
    {
        if (packageEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Package, 1);

            EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);

            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(1), false, PackageBtn.transform.position);
            Refresh();

        }
        else {
            if (!openGroupCoroutine) {
                openGroupCoroutine = true;

                groupCoroutine = StartCoroutine(OpenGroup());
            }            
        }
    }

    private void OnClickCheese()
    {      
    }

    //刷新售卖状态
    void Refresh()
    {

        // Each flag is true when the player holds at least one unit, and it decides whether a
        // click sells or shows the hint.
        feedEnough = playerCtrl.GetBoxCount(BoxType.Feed) >= 1;
        milkEnough = playerCtrl.GetBoxCount(BoxType.Base) >= 1;
        packageEnough = playerCtrl.GetBoxCount(BoxType.Package) >= 1;
        cheeseEnough = playerCtrl.GetBoxCount(BoxType.Cheese) >= 1;

        FeedBtn.transform.Find("PriceTxt").GetComponent<Text>().color = feedEnough ? enoughColor : notEnoughColor;
        MilkBtn.transform.Find("PriceTxt").GetComponent<Text>().color = milkEnough ? enoughColor : notEnoughColor;
        PackageBtn.transform.Find("PriceTxt").GetComponent<Text>().color = packageEnough ? enoughColor : notEnoughColor;
    }

    IEnumerator OpenGroup()
    {
        // Killing running tweens first lets a new fade-in replace a fade-out still in progress.
        // The hint stays up for 1.5 seconds, counted from the start of the 0.3 second fade-in. The
        // flag is cleared as soon as the fade-out starts.
        canvasGroup.DOKill();
        canvasGroup.DOFade(1, 0.3f);

        yield return new WaitForSeconds(1.5f);

        canvasGroup.DOFade(0, 0.3f);
        openGroupCoroutine = false;

    }

    private void OnClickReward() {

        // A watched ad adds 150 coins. When the player owns no-ad, the button is then hidden for
        // 180 seconds.
        Mgr.adMgr.ShowRewardAD("adsalemoney","get150money", (isWatched) => {

            if (isWatched) {
                DataStatic.player.SetCoin(DataStatic.player.GetCoin() + 150, true, RewardBtn.transform.position);

                if (DataStatic.shop.HasNoad())
                {
                    RewardBtn.gameObject.SetActive(false);
                    StartCoroutine(LateOpenRewardBtn());
                }
            }
        
        });
    }

    /// <summary>
    /// 延迟开启按钮
    /// </summary>
    /// <returns></returns>
    IEnumerator LateOpenRewardBtn() {

        yield return new WaitForSeconds(180);

        // Skips the reshow if the button has been destroyed in the meantime.
        if (RewardBtn)
        {
            RewardBtn.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// 气泡销毁事件
    /// </summary>
    /// <param name="args">Arguments.</param>
    void OnDestroyInfluence(params object[] args)
    {
        //消息为这个气泡的编号
        if ((int)args[0] == id && gameObject)
        {
            isFinish = true;

            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 玩家进入
    /// </summary>
    /// <param name="args">Arguments.</param>
    void OnPlayerEnter(params object[] args)
    {
        // Events carry a bubble id as their first argument, and only the matching bubble reacts. A
        // missing or non-int argument throws.
        if ((int)args[0] == id)
        {
            Refresh();

            // Stopping the shrink coroutine keeps the two coroutines from fighting over
            // scaleAddIndex. The grow coroutine continues from the current value, so a reversed
            // move stays smooth.
            if (exitCoroutine != null)
            {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }


    }

    /// <summary>
    /// 玩家离开
    /// </summary>
    /// <param name="args">Arguments.</param>
    void OnPlayerExit(params object[] args)
    {
        if ((int)args[0] == id)
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }


            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());

            // On exit the hint is hidden at once rather than faded, and resetting the flag lets
            // the next lacking click show it again.
            if (openGroupCoroutine) {

                StopCoroutine(groupCoroutine);
                canvasGroup.DOKill();
                canvasGroup.alpha = 0;
                openGroupCoroutine = false;

            }
        }
    }

    /// <summary>
    /// 奶酪和饲料仓库已满,播报气泡
    /// </summary>
    /// <param name="args">Arguments.</param>
    void OnShowCheeseFull(params object[] args) {
    }

    void OnUnlockLevelUp(params object[] args) {

        MilkPriceTxt.text = goodsModel.GetGoodsPrice(0).ToString();
        PackagePriceTxt.text = goodsModel.GetGoodsPrice(1).ToString();
        FeedPriceTxt.text = goodsModel.GetGoodsPrice(2).ToString();

    }

    private void OnNoAdStateChange(params object[] args)
    {

        // The video icon shows only while the player does not own no-ad.
        videoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
    }

    /// <summary>
    /// 增加放大系数的协程
    /// </summary>
    IEnumerator AddScaleAddIndex()
    {
        // scaleAddIndex rises by deltaTime times 5 each frame and is clamped at 1. At 60 fps that
        // is about 0.083 per frame, so a full grow from 0 takes about 12 frames, roughly 0.2
        // seconds.
        while (scaleAddIndex < 1)
        {
            scaleAddIndex += Time.deltaTime * scaleSpeed;
            if (scaleAddIndex > 1)
            {
                scaleAddIndex = 1;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 减少放大系数的协程
    /// </summary>
    IEnumerator RemoveScaleAddIndex()
    {
        while (scaleAddIndex > 0)
        {
            scaleAddIndex -= Time.deltaTime * scaleSpeed;
            if (scaleAddIndex < 0)
            {
                scaleAddIndex = 0;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 用所跟随目标的位置刷新
    /// </summary>
    /// <param name="trans">跟随物体的Transform.</param>
    /// <param name="ost">偏移位置</param>
    /// <param name="bubbleId">气泡ID</param>
    public void SetProgress(Transform trans, Vector3 ost, int bubbleId)
    {
        // Stores the id that the enter, exit and destroy events are matched against.
        id = bubbleId;
        changeScale = true;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans, ost);
    }

    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        // cameraMain must be set before ResetScale runs, because ResetScale skips all scaling
        // while it is null.
        cameraMain = Camera.main;
        ResetScale();
    }

    void Update()
    {
        if (!isFinish && changeScale)
        {
            ResetScale();
        }
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }

    /// <summary>
    /// 刷新信息面板的大小 
    /// </summary>
    private void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            // The tip and the sale controls scale inversely; for example, at scaleAddIndex 0.25
            // the tip is at 0.75 and each button at 0.25.
            SaleTip.localScale = Vector3.one*(1-scaleAddIndex);

            //在头顶上的时候是需要缩放的
            for (int i = 0; i < ResourcesTrans.childCount; i++)
            {
                ResourcesTrans.GetChild(i).localScale = Vector3.one * scaleAddIndex;
            }

            RewardBtn.transform.localScale = Vector3.one * scaleAddIndex;

        }
    }

    /// <summary>
    /// 刷新信息界面的坐标
    /// </summary>
    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        // Projects the world point to the screen with the main camera, then back into the UI
        // camera's world space, so the bubble sits over its target on the UI.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }

}
