/*
 * Collects the speed boost panel's widgets by child path in Awake and initialises the eight tier
 * components it finds. Four SpeedBoostsItemCom rows live under the InActive branch and four
 * SpeedBoostsActiveItemCom timers under BoosterActive. Each gets its Init call here, which sets up
 * its own text fields and listeners. SpeedBoostsPanel then relies on those fields when it calls
 * ChangeState, GetActive and GetLastSec on them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedBoostsPanelCom : MonoBehaviour
{
    public Image RootImg;
    public Button CloseBtn;
    public Image ClickAreaImg;
    public Text TitleTxt;
    public Image InActiveImg;
    public Image BoosterActiveImg;
    public Image VerticalRootImg;
    public Image BgImg;
    public Image SeperatorImg;
    public Text BoosterCountTxt;
    public Text BoosterTimeTxt;
    public LayoutGroup VerticalContainerLygp;
    public Image IconImg;
    
    /// <summary>
    /// ItemVerticalRect scrolls the boost rows, and BoosterHorizontalRect scrolls the active
    /// timers, even though the timers' node is named VerticalRoot.
    /// </summary>
    public ScrollRect ItemVerticalRect;
    public ScrollRect BoosterHorizontalRect;

    #region ItemCounts
    public SpeedBoostsItemCom EpicItem;
    public SpeedBoostsItemCom GoldItem;
    public SpeedBoostsItemCom SilverItem;
    public SpeedBoostsItemCom BronzeItem;
    #endregion
    #region ActiveBoost
    public SpeedBoostsActiveItemCom EpicActiveItem;
    public SpeedBoostsActiveItemCom GoldActiveItem;
    public SpeedBoostsActiveItemCom SilverActiveItem;
    public SpeedBoostsActiveItemCom BronzeActiveItem;
    #endregion
    
    private void Awake()
    {
        // Lookups are relative to this transform. CloseBtn sits beside Root rather than inside it,
        // and its ClickArea is a child of CloseBtn.
        RootImg = transform.Find("Root").GetComponent<Image>();
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        TitleTxt = transform.Find("Root/TitleTxt").GetComponent<Text>();
        InActiveImg = transform.Find("Root/InActive").GetComponent<Image>();
        BoosterActiveImg = transform.Find("Root/BoosterActive").GetComponent<Image>();
        ClickAreaImg = transform.Find("CloseBtn/ClickArea").GetComponent<Image>();
        
        VerticalRootImg = transform.Find("Root/BoosterActive/VerticalRoot").GetComponent<Image>();
        BgImg = transform.Find("Root/BoosterActive/Top/Bg").GetComponent<Image>();
        SeperatorImg = transform.Find("Root/BoosterActive/Top/Seperator").GetComponent<Image>();
        BoosterCountTxt = transform.Find("Root/BoosterActive/Top/BoosterCountTxt").GetComponent<Text>();
        BoosterTimeTxt = transform.Find("Root/BoosterActive/Top/BoosterTimeTxt").GetComponent<Text>();
        VerticalContainerLygp = transform.Find("Root/BoosterActive/VerticalRoot/VerticalContainer").GetComponent<LayoutGroup>();
        IconImg = transform.Find("Root/BoosterActive/Top/Bg/Icon").GetComponent<Image>();

        ItemVerticalRect = transform.Find("Root/InActive/VerticalRoot").GetComponent<ScrollRect>();
        // Uses the same VerticalRoot path as VerticalRootImg, so that node must carry both an
        // Image and the ScrollRect.
        BoosterHorizontalRect = transform.Find("Root/BoosterActive/VerticalRoot").GetComponent<ScrollRect>();

        EpicItem = transform.Find("Root/InActive/VerticalRoot/VerticalContainer/EpicItem").GetComponent<SpeedBoostsItemCom>();
        GoldItem = transform.Find("Root/InActive/VerticalRoot/VerticalContainer/GoldItem").GetComponent<SpeedBoostsItemCom>();
        SilverItem = transform.Find("Root/InActive/VerticalRoot/VerticalContainer/SilverItem").GetComponent<SpeedBoostsItemCom>();
        BronzeItem = transform.Find("Root/InActive/VerticalRoot/VerticalContainer/BronzeItem").GetComponent<SpeedBoostsItemCom>();
        // Init runs only after all four lookups succeed. Each row's own lookups inside Init are
        // relative to its node, so the row prefabs must contain CountBg/CountTxt and UseBtn.
        EpicItem.Init();
        GoldItem.Init();
        SilverItem.Init();
        BronzeItem.Init();

        EpicActiveItem = transform.Find("Root/BoosterActive/VerticalRoot/VerticalContainer/EpicBooster").GetComponent<SpeedBoostsActiveItemCom>();
        GoldActiveItem = transform.Find("Root/BoosterActive/VerticalRoot/VerticalContainer/GoldBooster").GetComponent<SpeedBoostsActiveItemCom>();
        SilverActiveItem = transform.Find("Root/BoosterActive/VerticalRoot/VerticalContainer/SilverBooster").GetComponent<SpeedBoostsActiveItemCom>();
        BronzeActiveItem = transform.Find("Root/BoosterActive/VerticalRoot/VerticalContainer/BronzeBooster").GetComponent<SpeedBoostsActiveItemCom>();
        // Each active item's Init adds its OnUpdate to SupportBehavior's late-update list without
        // a null check, so SupportBehavior.inst must already exist when this Awake runs.
        EpicActiveItem.Init();
        GoldActiveItem.Init();
        SilverActiveItem.Init();
        BronzeActiveItem.Init();
    }
}
