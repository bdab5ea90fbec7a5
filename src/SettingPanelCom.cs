/*
 * Holds references to the widgets of a settings panel and of a separate cheat section. Awake walks
 * fixed child paths under this object's transform and stores each Image, Text, Button, Slider or
 * UIToggleCom it finds in a public field. Other scripts can read these fields once Awake has run.
 * The shown code wires no listeners, so the fields are the component's only output.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelCom : MonoBehaviour
{
    /// <summary>
    /// Awake reassigns every public field below, so any reference dragged in through the Inspector
    /// is replaced by whatever the path lookups find.
    /// </summary>
    public Image RootImg;
    public Text CopyrightTxt;
    public Image GridImg;
    public Button CloseBtn;
    
    public Button TitleTxtBtn;
    public Button RestoreBtn;
    
    public Button PrivacyBtn;
    
    public Image ClickAreaImg;

    public Image MusicIconImg;
    public Text MusicTitleTxt;
    public Button MusicOffBtn;
    public Button MusicOnBtn;

    public Image SoundIconImg;
    public Text SoundTitleTxt;
    public Button SoundOffBtn;
    public Button SoundOnBtn;

    public Image VibrationIconImg;
    public Text VibrationTitleTxt;
    public Button VibrationOffBtn;
    public Button VibrationOnBtn;
    public Button ShadowOffBtn;
    public Button ShadowOnBtn;
    
    /// <summary>
    /// Found at Root/Grid/Slider/Slider, a node nested inside a parent of the same name.
    /// </summary>
    public Slider slider;
    /// <summary>
    /// cheat
    /// </summary>
    public GameObject CheatRootGo;
    public Button CheatCloseBtn;
    
    public Text VideoStatusTxt;
    public Text IntersitialTxt;
    
    public Button Spd1Btn;
    public Button Spd2Btn;
    public Button Spd3Btn;
    public Button Spd5Btn;
    public Button Spd10Btn;
    public Button MaxDebuggerBtn;
    
    public Image CircleImg;
    public Button VideoBtn;
    public Button IntersitialBtn;
    public Button MoreMoneyBtn;
    public Button ToggleUIBtn;
    public UIToggleCom ShowUI;
    public Button AddMilkBtn;
    public Button AddPackageBtn;
    public Button AddCheeseBtn;
    public Button EmailBtn;
    /// <summary>
    /// Each lookup is relative to this transform. If a path no longer matches the hierarchy, Find
    /// returns null and the chained GetComponent call throws. Renaming or moving a node in the
    /// prefab therefore needs the matching string here changed too.
    /// </summary>
    private void Awake()
    {
        RootImg = transform.Find("Root").GetComponent<Image>();
        CopyrightTxt = transform.Find("Root/Copyright").GetComponent<Text>();
        CloseBtn = transform.Find("Root/CloseBtn").GetComponent<Button>();
        TitleTxtBtn = transform.Find("Root/Title/TitleTxt").GetComponent<Button>();
        // ClickArea is a child of CloseBtn, not a sibling under Root.
        ClickAreaImg = transform.Find("Root/CloseBtn/ClickArea").GetComponent<Image>();

        GridImg = transform.Find("Root/Grid").GetComponent<Image>();
        RestoreBtn = transform.Find("Root/Grid/RestoreBtn").GetComponent<Button>();
        PrivacyBtn = transform.Find("Root/Grid/PrivacyBtn").GetComponent<Button>();

        MusicIconImg = transform.Find("Root/Grid/Music/Icon").GetComponent<Image>();
        MusicTitleTxt = transform.Find("Root/Grid/Music/Title").GetComponent<Text>();
        MusicOffBtn = transform.Find("Root/Grid/Music/OffBtn").GetComponent<Button>();
        MusicOnBtn = transform.Find("Root/Grid/Music/OnBtn").GetComponent<Button>();

        SoundIconImg = transform.Find("Root/Grid/Sound/Icon").GetComponent<Image>();
        SoundTitleTxt = transform.Find("Root/Grid/Sound/Title").GetComponent<Text>();
        SoundOffBtn = transform.Find("Root/Grid/Sound/OffBtn").GetComponent<Button>();
        SoundOnBtn = transform.Find("Root/Grid/Sound/OnBtn").GetComponent<Button>();

        VibrationIconImg = transform.Find("Root/Grid/Vibration/Icon").GetComponent<Image>();
        VibrationTitleTxt = transform.Find("Root/Grid/Vibration/Title").GetComponent<Text>();
        VibrationOffBtn = transform.Find("Root/Grid/Vibration/OffBtn").GetComponent<Button>();
        VibrationOnBtn = transform.Find("Root/Grid/Vibration/OnBtn").GetComponent<Button>();
        
        ShadowOffBtn = transform.Find("Root/Grid/Shadow/OffBtn").GetComponent<Button>();
        ShadowOnBtn = transform.Find("Root/Grid/Shadow/OnBtn").GetComponent<Button>();
        
        slider = transform.Find("Root/Grid/Slider/Slider").GetComponent<Slider>();

        // Uses .gameObject instead of GetComponent, so this lookup needs the node to exist but
        // needs no particular component on it.
        CheatRootGo = transform.Find("CheatRoot").gameObject;
        CheatCloseBtn = transform.Find("CheatRoot/CheatCloseBtn").GetComponent<Button>();
        VideoStatusTxt = transform.Find("CheatRoot/Grid/RewardVideo/Result").GetComponent<Text>();
        IntersitialTxt = transform.Find("CheatRoot/Grid/Intersitial/Result").GetComponent<Text>();

        Spd1Btn = transform.Find("CheatRoot/Grid/SpdUpItem/Click1Btn").GetComponent<Button>();
        Spd2Btn = transform.Find("CheatRoot/Grid/SpdUpItem/Click2Btn").GetComponent<Button>();
        Spd3Btn = transform.Find("CheatRoot/Grid/SpdUpItem/Click3Btn").GetComponent<Button>();
        Spd5Btn = transform.Find("CheatRoot/Grid/SpdUpItem/Click5Btn").GetComponent<Button>();
        Spd10Btn = transform.Find("CheatRoot/Grid/SpdUpItem/Click10Btn").GetComponent<Button>();
        MaxDebuggerBtn = transform.Find("CheatRoot/Grid/MaxDebuggerItem/ClickBtn").GetComponent<Button>();
        VideoBtn = transform.Find("CheatRoot/Grid/RewardVideo/ClickBtn").GetComponent<Button>();
        IntersitialBtn = transform.Find("CheatRoot/Grid/Intersitial/ClickBtn").GetComponent<Button>();
        MoreMoneyBtn = transform.Find("CheatRoot/Grid/MoreMoneyItem/ClickBtn").GetComponent<Button>();
        ToggleUIBtn = transform.Find("CheatRoot/Grid/ToggleUIItem/ClickBtn").GetComponent<Button>();
        // Reads the same node as ToggleUIBtn, so that node must carry both a Button and a
        // UIToggleCom. If the UIToggleCom is missing, GetComponent returns null here without
        // throwing, and the failure shows up only where ShowUI is used.
        ShowUI = transform.Find("CheatRoot/Grid/ToggleUIItem/ClickBtn").GetComponent<UIToggleCom>();
        AddMilkBtn = transform.Find("CheatRoot/Grid/MoreMilk/ClickBtn").GetComponent<Button>();
        AddPackageBtn = transform.Find("CheatRoot/Grid/MorePackage/ClickBtn").GetComponent<Button>();
        AddCheeseBtn = transform.Find("CheatRoot/Grid/MoreCheese/ClickBtn").GetComponent<Button>();
        // EmailBtn is looked up under Root/Grid like the other settings widgets, even though it is
        // assigned after the cheat fields.
        EmailBtn = transform.Find("Root/Grid/EmailBtn").GetComponent<Button>();
    }
}
