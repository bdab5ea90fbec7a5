/*
 * Caches references to the main game HUD's buttons, layout groups, resource counters, quest
 * widgets and floating popups, so other code can read them from these public fields. Awake looks
 * up each child by a fixed hierarchy path under this transform and overwrites whatever was
 * assigned in the Inspector. The paths follow the prefab's layout: Root/FloatLayer for transient
 * popups, Root/Top/Right/Boxs for resource counters, Root/Top/Left for settings and quests, and
 * Root/Bottom for the side buttons and drag guide. If any path is renamed or moved, Find returns
 * null, and the following .gameObject or GetComponent call throws, so Awake stops before the
 * remaining fields are filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGamePanelCom : MonoBehaviour{

    public LayoutGroup LeftLygp;
    public Button SettingBtn,NoAdBtn,NoInterAdBtn,RoleBtn;
    public GameObject RoleRedPoint;//角色按钮的红点
    public Button WorkerBtn;
    public LayoutGroup BoxsLygp;

    /// <summary>
    /// Each box here is paired by position with the Text of the same name in the next declaration,
    /// which Awake reads from that box's "Text" child.
    /// </summary>
    public GameObject BaseBox, PackageBox, CheeseBox, FeedBox, MoneyBox, EggBox, CakeBox,FishBox;//底层箱子
    public Text BaseBoxTxt, PackageTxt, CheeseTxt, FeedTxt, MoneyTxt, EggTxt, CakeTxt, FishTxt;//底层箱子

    public GameObject BoxNeed;//工人搬运的时候展示底部的底箱的需求
    public GameObject PackageMachiemNeed;//工人搬运的时候展示Package机器的需求
    public GameObject CheeseMachiemNeed;//工人搬运的时候展示奶酪机器的需求
    public GameObject CakeMachiemEggNeed, CakeMachiemMilkNeed;//工人搬运的时候展示蛋糕机器的需求

    public GameObject VideoBoxShow;//观看视频增加的底箱
    public GameObject FinishUnlock;//解锁了新内容的提示
    public GameObject FeedBoxShow;//+10
    public GameObject FeedAddShow;//喂鼠页面花掉的喂鼠粮
    public GameObject GarbageBoxShow;//垃圾桶销毁包裹
    public GameObject PackageFullShow,CheeseFullShow,BaseFullShow, CakeFullShow, FishFullShow;//底箱满了
    public GameObject SaleResourcesShow;//资源售卖弹窗显示的资源
    public GameObject SaleTwoResourcesShow;//两倍售卖显示资源
    public GameObject LimitSaleResourcesShow;//限时售卖弹窗显示的资源
    public GameObject DropResourcesShow;//随机掉落弹窗显示的资源
    public GameObject WatchVideoResShow;//观看视频获得资源的动画
    public GameObject FishTimeShow;//钓鱼时间到了
    public GameObject LandCountDownTimeShow;//截图balance的那个倒计时
    public GameObject StatueResourcesShow;//雕售卖弹窗显示的资源
    public GameObject DragGuideShow;//拖动引导

    /// <summary>
    /// A scene object under Root/Effect rather than a project asset, despite the field name.
    /// </summary>
    public GameObject MoneyPrefab;//加钱的

    public GameObject QuestRoot;//任务树
    public Text QuestTitleTxt;
    /// <summary>
    /// Like MoneyPrefab, this is a child inside the quest panel, Root/Top/Left/Quest/Bg/Item, not a
    /// separate asset.
    /// </summary>
    public GameObject QuestItemPrefab;

    /// <summary>
    /// QuestChangeShowBtn is the Button on the quest panel's background, so tapping anywhere on
    /// that background fires it. The gift button sits beside the quest panel rather than inside it.
    /// </summary>
    public Button QuestChangeShowBtn, QuestGiftBtn;//任务展开或收起的按钮
    public GameObject QuestUpArrow, QuestDownArrow; //任务展开或收起箭头

    public GameObject InterAdShow;//插屏广告界面

    public Button MoreGameBtn;
    /// <summary>
    /// Runs once when the object is first activated. Every reference is resolved here, so the
    /// prefab hierarchy must already match these paths by then.
    /// </summary>
    private void Awake()
    {
        BoxNeed = transform.Find("Root/FloatLayer/BoxNeed").gameObject;
        PackageMachiemNeed = transform.Find("Root/FloatLayer/PackageMachiemNeed").gameObject;
        CheeseMachiemNeed = transform.Find("Root/FloatLayer/CheeseMachiemNeed").gameObject;
        CakeMachiemEggNeed = transform.Find("Root/FloatLayer/CakeMachiemEggNeed").gameObject;
        CakeMachiemMilkNeed = transform.Find("Root/FloatLayer/CakeMachiemMilkNeed").gameObject;
        VideoBoxShow = transform.Find("Root/FloatLayer/VideoBoxShow").gameObject;
        FinishUnlock = transform.Find("Root/FloatLayer/FinishUnlock").gameObject;
        FeedBoxShow = transform.Find("Root/FloatLayer/FeedBoxShow").gameObject;
        FeedAddShow = transform.Find("Root/FloatLayer/FeedAddShow").gameObject;
        GarbageBoxShow = transform.Find("Root/FloatLayer/GarbageBoxShow").gameObject;
        PackageFullShow = transform.Find("Root/FloatLayer/PackageFullShow").gameObject;
        CheeseFullShow = transform.Find("Root/FloatLayer/CheeseFullShow").gameObject;
        BaseFullShow = transform.Find("Root/FloatLayer/BaseFullShow").gameObject;
        CakeFullShow = transform.Find("Root/FloatLayer/CakeFullShow").gameObject;
        FishFullShow = transform.Find("Root/FloatLayer/FishFullShow").gameObject;
        SaleResourcesShow = transform.Find("Root/FloatLayer/SaleResourcesShow").gameObject;
        SaleTwoResourcesShow = transform.Find("Root/FloatLayer/SaleTwoResourcesShow").gameObject;
        LimitSaleResourcesShow = transform.Find("Root/FloatLayer/LimitSaleResourcesShow").gameObject;
        DropResourcesShow = transform.Find("Root/FloatLayer/DropResourcesShow").gameObject;
        WatchVideoResShow = transform.Find("Root/FloatLayer/WatchVideoResShow").gameObject;
        FishTimeShow = transform.Find("Root/FloatLayer/FishTimeShow").gameObject;
        // The scene object is named CountDownContainer, even though the field is
        // LandCountDownTimeShow.
        LandCountDownTimeShow = transform.Find("Root/FloatLayer/CountDownContainer").gameObject;
        StatueResourcesShow = transform.Find("Root/FloatLayer/StatueResourcesShow").gameObject;
        // Unlike the other popups, the drag guide lives in the bottom bar, not in Root/FloatLayer.
        DragGuideShow = transform.Find("Root/Bottom/Middle/DragGuide").gameObject;

        // Root/Bottom/Left is the layout group that holds NoAdBtn, NoInterAdBtn, RoleBtn and
        // WorkerBtn. Hiding one of those buttons lets the layout close up the gap.
        LeftLygp = transform.Find("Root/Bottom/Left").GetComponent<LayoutGroup>();
        SettingBtn = transform.Find("Root/Top/Left/SettingBtn").GetComponent<Button>();
        NoAdBtn = transform.Find("Root/Bottom/Left/NoAdBtn").GetComponent<Button>();
        NoInterAdBtn = transform.Find("Root/Bottom/Left/NoInterAdBtn").GetComponent<Button>();
        RoleBtn = transform.Find("Root/Bottom/Left/RoleBtn").GetComponent<Button>();
        // The red dot is a child of RoleBtn, so it is also hidden in the hierarchy whenever the
        // role button is inactive.
        RoleRedPoint = transform.Find("Root/Bottom/Left/RoleBtn/redPoint").gameObject;
        WorkerBtn = transform.Find("Root/Bottom/Left/WorkerBtn").GetComponent<Button>();
        BoxsLygp = transform.Find("Root/Top/Right/Boxs").GetComponent<LayoutGroup>();
        BaseBox = transform.Find("Root/Top/Right/Boxs/BaseBox").gameObject;
        PackageBox = transform.Find("Root/Top/Right/Boxs/PackageBox").gameObject;
        CheeseBox = transform.Find("Root/Top/Right/Boxs/CheeseBox").gameObject;
        FeedBox = transform.Find("Root/Top/Right/Boxs/FeedBox").gameObject;
        MoneyBox = transform.Find("Root/Top/Right/Boxs/MoneyBox").gameObject;
        EggBox = transform.Find("Root/Top/Right/Boxs/EggBox").gameObject;
        CakeBox = transform.Find("Root/Top/Right/Boxs/CakeBox").gameObject;
        FishBox = transform.Find("Root/Top/Right/Boxs/FishBox").gameObject;
        // Every counter text is the child named "Text" under its box. A box without that child
        // makes GetComponent fail here.
        BaseBoxTxt = transform.Find("Root/Top/Right/Boxs/BaseBox/Text").GetComponent<Text>();
        PackageTxt = transform.Find("Root/Top/Right/Boxs/PackageBox/Text").GetComponent<Text>();
        CheeseTxt = transform.Find("Root/Top/Right/Boxs/CheeseBox/Text").GetComponent<Text>();
        FeedTxt = transform.Find("Root/Top/Right/Boxs/FeedBox/Text").GetComponent<Text>();
        MoneyTxt = transform.Find("Root/Top/Right/Boxs/MoneyBox/Text").GetComponent<Text>();
        EggTxt = transform.Find("Root/Top/Right/Boxs/EggBox/Text").GetComponent<Text>();
        CakeTxt = transform.Find("Root/Top/Right/Boxs/CakeBox/Text").GetComponent<Text>();
        FishTxt = transform.Find("Root/Top/Right/Boxs/FishBox/Text").GetComponent<Text>();
        MoneyPrefab = transform.Find("Root/Effect/Money").gameObject;

        QuestRoot = transform.Find("Root/Top/Left/Quest").gameObject;
        QuestTitleTxt = transform.Find("Root/Top/Left/Quest/Bg/Title/Txt").GetComponent<Text>();
        QuestItemPrefab = transform.Find("Root/Top/Left/Quest/Bg/Item").gameObject;
        // Both arrows are direct children of Quest rather than of Bg, so they stay in place when
        // the background changes.
        QuestChangeShowBtn = transform.Find("Root/Top/Left/Quest/Bg").GetComponent<Button>();
        QuestGiftBtn = transform.Find("Root/Top/Left/GiftBtn").GetComponent<Button>();
        QuestUpArrow = transform.Find("Root/Top/Left/Quest/upArrow").gameObject;
        QuestDownArrow = transform.Find("Root/Top/Left/Quest/downArrow").gameObject;
        // The interstitial ad view sits under Root/Middle, apart from the float layer popups.
        InterAdShow = transform.Find("Root/Middle/InterAdShow").gameObject;

        MoreGameBtn = transform.Find("Root/Top/Right/MoreGameBtn").GetComponent<Button>();
    }
}
