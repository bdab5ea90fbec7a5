/*
 * Shows a pop-up pinned above a sales spot that sells five crates of one product for coins. It
 * stays over its target by projecting the target's world position through the main camera into the
 * UI camera every frame. SetProgress binds the widget to a bubble id, a target and a product type.
 * Global events that carry that id then grow or shrink the chosen button, refresh affordability,
 * or destroy the widget. A click sells when the player holds at least five crates, and otherwise
 * briefly fades in a canvas group. Prices shown and paid are ten times the goods model's price for
 * the product index.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LimitSaleResourcesShowCom : MonoBehaviour
{
    public Transform SaleTip;
    public Transform ResourcesTrans;
    public Transform CurButtonTrans;

    public LongPressButton MilkBtn;
    public LongPressButton PackageBtn;
    public LongPressButton FeedBtn;
    public LongPressButton CheeseBtn;
    public LongPressButton EggBtn;

    public LongPressButton CakeBtn;

    public CanvasGroup canvasGroup;
    public Text MilkPriceTxt;
    public Text PackagePriceTxt;

    public Text FeedPriceTxt;
    public Text CheesePriceTxt;
    public Text EggPriceTxt;

    public Text CakePriceTxt;

    public Vector3 realPos;
    Vector3 cameraPos;

    float startTime;

    public Transform targetTrans;

    public Vector3 offset;

    bool isFinish;

    Camera cameraMain;

    public int id;

    /// <summary>
    /// Affordability flags set by Refresh. Each click handler sells only when its flag is true, so
    /// the flags must be refreshed after any change in crate counts.
    /// </summary>
    private bool milkEnough = true;
    private bool packageEnough = true;
    private bool feedEnough = true;

    private bool cheeseEnough=true;

    private bool eggEnough=true;

    private bool cakeEnough=true;

    Coroutine enterCoroutine;


    float scaleIndex = 1;
    float originScaleIndex = 1;

    public bool changeScale = true;

    Coroutine exitCoroutine;

    float scaleSpeed = 5;

    /// <summary>
    /// Grow factor from 0 to 1, applied as the current button's local scale. The enter and exit
    /// coroutines move it, and ResetScale reads it.
    /// </summary>
    float scaleAddIndex;

    float maxCameraZoom = 30;

    float minCameraZoom = 8;
    BasePlayerCtrl playerCtrl;

    WorldGoodsModel goodsModel;

    /// <summary>
    /// True while OpenGroup runs, so repeated failed clicks do not restart the fade. OnPlayerExit
    /// also checks it to know the hint must be cancelled.
    /// </summary>
    bool openGroupCoroutine;

    /// <summary>
    /// Colour for a button's PriceTxt when at least five crates of that product are held;
    /// notEnoughColor is used otherwise.
    /// </summary>
    Color enoughColor = new Color(0.0f / 255, 78.0f / 255, 194.0f / 255);


    Color notEnoughColor = new Color(255.0f / 255, 60.0f / 255, 61.0f / 255);

    /// <summary>
    /// Needs a BasePlayerCtrl in the scene and a current world in DataStatic, because prices and
    /// crate counts come from them.
    /// </summary>
    public void Awake()
    {
        playerCtrl = FindObjectOfType<BasePlayerCtrl>();
        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
        // Every product button starts hidden at zero scale. SetType later activates exactly one,
        // and the grow coroutine scales it up.
        for (int i = 0; i < ResourcesTrans.childCount; i++)
        {
            ResourcesTrans.GetChild(i).localScale = Vector3.zero;
            ResourcesTrans.GetChild(i).gameObject.SetActive(false);

        }


        canvasGroup.alpha = 0;
        MilkPriceTxt = transform.Find("Root/ResourcesCount/Milk/ContentTxt").GetComponent<Text>();
        PackagePriceTxt = transform.Find("Root/ResourcesCount/Package/ContentTxt").GetComponent<Text>();

        FeedPriceTxt = transform.Find("Root/ResourcesCount/Feed/ContentTxt").GetComponent<Text>();
        CheesePriceTxt = transform.Find("Root/ResourcesCount/Cheese/ContentTxt").GetComponent<Text>();
        EggPriceTxt = transform.Find("Root/ResourcesCount/Egg/ContentTxt").GetComponent<Text>();
        CakePriceTxt = transform.Find("Root/ResourcesCount/Cake/ContentTxt").GetComponent<Text>();
        // Example: if GetGoodsPrice(0) returns 3, the milk label shows 30, the same 30 coins a
        // milk sale adds. Indices 0, 1, 2, 3, 5 and 6 are used for milk, package, feed, cheese,
        // egg and cake.
        MilkPriceTxt.text = (goodsModel.GetGoodsPrice(0) * 10).ToString();
        PackagePriceTxt.text = (goodsModel.GetGoodsPrice(1) * 10).ToString();


        FeedPriceTxt.text = (goodsModel.GetGoodsPrice(2) * 10).ToString();
        CheesePriceTxt.text = (goodsModel.GetGoodsPrice(3) * 10).ToString();
        EggPriceTxt.text = (goodsModel.GetGoodsPrice(5) * 10).ToString();
        CakePriceTxt.text = (goodsModel.GetGoodsPrice(6) * 10).ToString();

        MilkBtn.onClick.AddListener(OnClickMilk);
        PackageBtn.onClick.AddListener(OnClickPackage);
        FeedBtn.onClick.AddListener(OnClickFeed);
        CheeseBtn.onClick.AddListener(OnClickCheese);
        EggBtn.onClick.AddListener(OnClickEgg);
        CakeBtn.onClick.AddListener(OnClickCake);
        Refresh();
        // Every listener added here is removed in OnDestroy. The handlers ignore events whose
        // first argument differs from id.
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }

    /// <summary>
    /// Sells five crates through the player controller and plays the coin effect at the player. It
    /// then adds ten times the price to the coin total, passing the button position, and refreshes
    /// so the flag matches the new count. With too few crates it shows the fading hint, which
    /// cannot start again until OpenGroup clears the flag.
    /// </summary>
    void OnClickMilk()
    {
        if (milkEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Base , 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(0) * 10, false, MilkBtn.transform.position);
            Refresh();
        }
        else
        {
            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine= StartCoroutine(OpenGroup());
            }

        }
    }

    /// <summary>
    /// Same flow as milk, with BoxType.Package and price index 1.
    /// </summary>
    void OnClickPackage()
    {
        if (packageEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Package , 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(1)*10, false, PackageBtn.transform.position);
            Refresh();
        }
        else
        {
            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine=StartCoroutine(OpenGroup());
            }
        }
    }

    /// <summary>
    /// Same flow as milk, with BoxType.Feed and price index 2.
    /// </summary>
    void OnClickFeed()
    {
        if (feedEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Feed , 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(2) * 10, false, FeedBtn.transform.position);
            Refresh();
        }
        else
        {
            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine=StartCoroutine(OpenGroup());
            }
        }
    }

    /// <summary>
    /// Same flow as milk, with BoxType.Cheese and price index 3.
    /// </summary>
    void OnClickCheese()
    {
        if (cheeseEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Cheese , 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(3) * 10, false, CheeseBtn.transform.position);
            Refresh();
        }
        else
        {
            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine=StartCoroutine(OpenGroup());
            }
        }
    }

    /// <summary>
    /// Same flow as milk, with BoxType.Egg and price index 5.
    /// </summary>
    void OnClickEgg()
    {
        if (eggEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Egg, 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(5) * 10, false, EggBtn.transform.position);
            Refresh();
        }
        else
        {

            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine=StartCoroutine(OpenGroup());
            }
        }
    }

    /// <summary>
    /// Same flow as milk, with BoxType.Cake and price index 6.
    /// </summary>
    void OnClickCake()
    {
        if (cakeEnough)
        {
            playerCtrl.SaleResorucesForMoney(BoxType.Cake , 5);
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, playerCtrl.transform.position);
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(6) * 10, false, CakeBtn.transform.position);
            Refresh();
        }
        else
        {
            if (!openGroupCoroutine)
            {
                openGroupCoroutine = true;
                groupCoroutine=StartCoroutine(OpenGroup());
            }
        }
    }

    /// <summary>
    /// The threshold of five equals the batch each click sells, so a true flag means one full sale
    /// is possible. For example, 7 milk crates give true; after one sale 2 remain, and the next
    /// Refresh gives false.
    /// </summary>
    void Refresh()
    {
        milkEnough = playerCtrl.GetBoxCount(BoxType.Base) >= 5;
        packageEnough = playerCtrl.GetBoxCount(BoxType.Package) >= 5;

        feedEnough = playerCtrl.GetBoxCount(BoxType.Feed) >= 5;

        cheeseEnough = playerCtrl.GetBoxCount(BoxType.Cheese) >= 5;

        eggEnough = playerCtrl.GetBoxCount(BoxType.Egg) >= 5;

        cakeEnough = playerCtrl.GetBoxCount(BoxType.Cake) >= 5;

        MilkBtn.transform.Find("PriceTxt").GetComponent<Text>().color = milkEnough ? enoughColor : notEnoughColor;
        PackageBtn.transform.Find("PriceTxt").GetComponent<Text>().color = packageEnough ? enoughColor : notEnoughColor;

        FeedBtn.transform.Find("PriceTxt").GetComponent<Text>().color = feedEnough ? enoughColor : notEnoughColor;

        CheeseBtn.transform.Find("PriceTxt").GetComponent<Text>().color = cheeseEnough ? enoughColor : notEnoughColor;

        EggBtn.transform.Find("PriceTxt").GetComponent<Text>().color = eggEnough ? enoughColor : notEnoughColor;


        CakeBtn.transform.Find("PriceTxt").GetComponent<Text>().color = cakeEnough ? enoughColor : notEnoughColor;
    }

    Coroutine groupCoroutine;
    /// <summary>
    /// Fades the canvas group in over 0.3 s, waits 1.5 s counted from the start of that fade, then
    /// fades out. DOKill first stops any fade still running. The flag is cleared as the fade-out
    /// starts, so a new click may begin another run during it.
    /// </summary>
    IEnumerator OpenGroup()
    {
        canvasGroup.DOKill();
        canvasGroup.DOFade(1, 0.3f);
        yield return new WaitForSeconds(1.5f);
        canvasGroup.DOFade(0, 0.3f);
        openGroupCoroutine = false;
    }

    /// <summary>
    /// Destroys the widget when its bubble id is reported. isFinish stops further scale updates in
    /// Update while destruction completes.
    /// </summary>
    void OnDestroyInfluence(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (gameObject)
            {
                isFinish = true;
                if (gameObject)
                    Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// On arrival, refreshes colours and flags, cancels any shrink in progress and starts growing
    /// from the current scaleAddIndex. A quick exit and re-entry therefore continues from the
    /// partial scale.
    /// </summary>
    void OnPlayerEnter(object[] args)
    {
        if ((int)args[0] == id)
        {
            Refresh();
            if (exitCoroutine != null)
            {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());

        }
    }

    /// <summary>
    /// Mirror of OnPlayerEnter: stops the grow and shrinks from the current value.
    /// </summary>
    void OnPlayerExit(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }
            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());

            //失去焦点，对话框关闭
            if (openGroupCoroutine)
            {
                StopCoroutine(groupCoroutine);
                canvasGroup.DOKill();
                canvasGroup.alpha = 0;
                openGroupCoroutine = false;
            }
        }
    }


    /// <summary>
    /// Reloads the six price labels, since the goods model may report different prices after this
    /// event. The click handlers already read prices at click time.
    /// </summary>
    private void OnUnlockLevelUp(object[] args)
    {
        MilkPriceTxt.text = (goodsModel.GetGoodsPrice(0) * 10).ToString();
        PackagePriceTxt.text = (goodsModel.GetGoodsPrice(1) * 10).ToString();


        FeedPriceTxt.text = (goodsModel.GetGoodsPrice(2) * 10).ToString();
        CheesePriceTxt.text = (goodsModel.GetGoodsPrice(3) * 10).ToString();
        EggPriceTxt.text = (goodsModel.GetGoodsPrice(5) * 10).ToString();
        CakePriceTxt.text = (goodsModel.GetGoodsPrice(6) * 10).ToString();
    }

    /// <summary>
    /// Raises scaleAddIndex by scaleSpeed per second, clamped at 1. At 5 per second a full grow
    /// from 0 takes about 0.2 s, for example 0.08 per frame at 0.016 s frames.
    /// </summary>
    IEnumerator AddScaleAddIndex()
    {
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
    /// Same as AddScaleAddIndex in reverse, clamped at 0.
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
    /// Call order matters. id is set before any event can match it. SetPosAndDuration activates and
    /// places the widget and caches the camera, and SetType then chooses the button that ResetScale
    /// scales.
    /// </summary>
    public void SetProgress(Transform trans, Vector3 ost, int bubbleId, int type)
    {
        id = bubbleId;
        changeScale = true;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans, ost);
        SetType(type);
    }


    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        cameraMain = Camera.main;
        ResetScale();
    }


    /// <summary>
    /// type indexes the children of both SaleTip and ResourcesTrans, so it must be below both child
    /// counts. Afterwards only the matching child of each is active.
    /// </summary>
    void SetType(int type)
    {
        for (int i = 0; i < SaleTip.childCount; i++)
        {
            SaleTip.GetChild(i).gameObject.SetActive(false);
        }

        SaleTip.GetChild(type).gameObject.SetActive(true);

        CurButtonTrans = ResourcesTrans.GetChild(type);
        ResourcesTrans.GetChild(type).gameObject.SetActive(true);
    }


    /// <summary>
    /// Scale is driven while changeScale is set and the widget is not finishing. Position follows
    /// the target every frame once ResetPos has stored a nonzero realPos.
    /// </summary>
    void Update()
    {
        if (!isFinish)
        {
            if (changeScale)
            {
                ResetScale();
            }
        }

        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }
    /// <summary>
    /// Does nothing until Camera.main is cached and a button is chosen. The call made by
    /// SetPosAndDuration before SetType may therefore have no effect the first time.
    /// </summary>
    private void ResetScale()
    {
        if (gameObject && cameraMain && CurButtonTrans)
        {
            CurButtonTrans.localScale = Vector3.one * scaleAddIndex;

        }
    }
    /// <summary>
    /// Converts the anchor from world space to screen pixels with the main camera, then back to
    /// world space with the UI camera, so the widget sits over the target on the UI canvas. Without
    /// a targetTrans, the last realPos is reused.
    /// </summary>
    void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
