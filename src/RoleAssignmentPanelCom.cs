/*
 * Looks up the panel's UI widgets by fixed child paths when the component wakes, and keeps them in
 * public fields for other code to use. Every reference is filled in one pass in Awake, so a reader
 * must wait until Awake has run; until then the fields are null. The detailed widgets all come
 * from the blue job root's character panel: portrait images, name, ability entry, buttons and
 * title icons. The purple, golden, cyan and second purple roots supply only their root, background
 * or character panel object. The fields are hidden in the Inspector, so their values come only
 * from these lookups.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
#region 模板信息
// 模板名称: UIPanel
#endregion

public class RoleAssignmentPanelCom : MonoBehaviour 
{
    /// <summary>
    /// RootImg 对象
    /// </summary>
    [HideInInspector]
	public Image RootImg;
    /// <summary>
    /// CloseBtn 对象
    /// </summary>
    [HideInInspector]
	public Button CloseBtn;
    /// <summary>
    /// TitleTxt 对象
    /// </summary>
    [HideInInspector]
	public Text TitleTxt;
    /// <summary>
    /// ScrollRootSFtr 对象
    /// </summary>
    [HideInInspector]
	public ScrollRect ScrollRootSFtr;
    /// <summary>
    /// ClickAreaImg 对象
    /// </summary>
    [HideInInspector]
	public Image ClickAreaImg;
    /// <summary>
    /// VerticalLayoutRootLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup VerticalLayoutRootLygp;
    /// <summary>
    /// JobRoot_blueLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup JobRoot_blueLygp;
    /// <summary>
    /// JobRoot_purpleLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup JobRoot_purpleLygp;
    /// <summary>
    /// JobRoot_purpleLygp1 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup JobRoot_purpleLygp1;
    /// <summary>
    /// JobRoot_goldenLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup JobRoot_goldenLygp;
    /// <summary>
    /// JobRoot_cyanLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup JobRoot_cyanLygp;
    /// <summary>
    /// bg_blueImg 对象
    /// </summary>
    [HideInInspector]
	public Image bg_blueImg;
    /// <summary>
    /// bg_purpleImg 对象
    /// </summary>
    [HideInInspector]
	public Image bg_purpleImg;
    /// <summary>
    /// CharacterPanelBtn 对象
    /// </summary>
    [HideInInspector]
	public Button CharacterPanelBtn;
    /// <summary>
    /// characterBGImg 对象
    /// </summary>
    [HideInInspector]
	public Image characterBGImg;
    /// <summary>
    /// TitleBG_blueImg 对象
    /// </summary>
    [HideInInspector]
	public Image TitleBG_blueImg;
    /// <summary>
    /// TitleBG_purpleImg 对象
    /// </summary>
    [HideInInspector]
	public Image TitleBG_purpleImg;
    /// <summary>
    /// ChickenImg 对象
    /// </summary>
    [HideInInspector]
	public Image ChickenImg;
    /// <summary>
    /// default01Img 对象
    /// </summary>
    [HideInInspector]
	public Image default01Img;
    /// <summary>
    /// default02Img 对象
    /// </summary>
    [HideInInspector]
	public Image default02Img;
    /// <summary>
    /// defalut03Img 对象
    /// </summary>
    [HideInInspector]
	public Image defalut03Img;
    /// <summary>
    /// default_mainImg 对象
    /// </summary>
    [HideInInspector]
	public Image default_mainImg;
    /// <summary>
    /// horseImg 对象
    /// </summary>
    [HideInInspector]
	public Image horseImg;
    /// <summary>
    /// lightningImg 对象
    /// </summary>
    [HideInInspector]
	public Image lightningImg;
    /// <summary>
    /// spiderImg 对象
    /// </summary>
    [HideInInspector]
	public Image spiderImg;
    /// <summary>
    /// characterBlackBGImg 对象
    /// </summary>
    [HideInInspector]
	public Image characterBlackBGImg;
    /// <summary>
    /// nameTxt 对象
    /// </summary>
    [HideInInspector]
	public Text nameTxt;
    /// <summary>
    /// AbilityLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup AbilityLygp;
    /// <summary>
    /// ChangeButtonBtn 对象
    /// </summary>
    [HideInInspector]
	public Button ChangeButtonBtn;
    /// <summary>
    /// StopButtonBtn 对象
    /// </summary>
    [HideInInspector]
	public Button StopButtonBtn;
    /// <summary>
    /// StoppedButtonBtn 对象
    /// </summary>
    [HideInInspector]
	public Button StoppedButtonBtn;
    /// <summary>
    /// SubTitleTxt 对象
    /// </summary>
    [HideInInspector]
	public Text SubTitleTxt;
    /// <summary>
    /// MilkImageImg 对象
    /// </summary>
    [HideInInspector]
	public Image MilkImageImg;
    /// <summary>
    /// FeedImageImg 对象
    /// </summary>
    [HideInInspector]
	public Image FeedImageImg;
    /// <summary>
    /// PackedImageImg 对象
    /// </summary>
    [HideInInspector]
	public Image PackedImageImg;
    /// <summary>
    /// DescribeTxt 对象
    /// </summary>
    [HideInInspector]
	public Text DescribeTxt;
    /// <summary>
    /// DigitTxt 对象
    /// </summary>
    [HideInInspector]
	public Text DigitTxt;
    /// <summary>
    /// CharacterPanel_blue 对象
    /// </summary>
    [HideInInspector]
	public GameObject CharacterPanel_blue;
    /// <summary>
    /// CharacterPanel_purple 对象
    /// </summary>
    [HideInInspector]
	public GameObject CharacterPanel_purple;
    /// <summary>
    /// CharacterPanel_purple1 对象
    /// </summary>
    [HideInInspector]
	public GameObject CharacterPanel_purple1;
    /// <summary>
    /// CharacterPanel_golden 对象
    /// </summary>
    [HideInInspector]
	public GameObject CharacterPanel_golden;
    /// <summary>
    /// CharacterPanel_cyan 对象
    /// </summary>
    [HideInInspector]
	public GameObject CharacterPanel_cyan;

    /// <summary>
    /// Resolves every path relative to this object's transform. If any child is renamed or moved in
    /// the prefab, Transform.Find returns null and the chained GetComponent throws, which stops
    /// Awake and leaves every later field unassigned.
    /// </summary>
    private void Awake()
    {
		// Root and CloseBtn sit directly under this object and every other path starts at one of
		// them: Root holds the title and scroll view, and CloseBtn holds its click area.
		RootImg = transform.Find("Root").GetComponent<Image>();
		CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
		TitleTxt = transform.Find("Root/TitleTxt").GetComponent<Text>();
		// The scroll view wraps one vertical layout, and each job root below it is a separate
		// LayoutGroup row inside that layout.
		ScrollRootSFtr = transform.Find("Root/ScrollRoot").GetComponent<ScrollRect>();
		ClickAreaImg = transform.Find("CloseBtn/ClickArea").GetComponent<Image>();
		VerticalLayoutRootLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot").GetComponent<LayoutGroup>();
		// The five job roots are looked up before the character panels at the end of Awake,
		// because the golden, cyan and second purple panels are found relative to these
		// LayoutGroups' transforms.
		JobRoot_blueLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue").GetComponent<LayoutGroup>();
		JobRoot_cyanLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_cyan").GetComponent<LayoutGroup>();
		JobRoot_purpleLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_purple").GetComponent<LayoutGroup>();
		JobRoot_purpleLygp1 = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_purple1").GetComponent<LayoutGroup>();
		JobRoot_goldenLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_golden").GetComponent<LayoutGroup>();
		// Only the blue and purple roots have their background image and title background fetched;
		// the other three roots have none here.
		bg_blueImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue").GetComponent<Image>();
		bg_purpleImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_purple/bg_purple").GetComponent<Image>();
		// CharacterPanelBtn and CharacterPanel_blue point at the same object, one as its Button
		// and one as its GameObject; this path is the base for all the detail widgets that follow.
		CharacterPanelBtn = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel").GetComponent<Button>();
		characterBGImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG").GetComponent<Image>();
		TitleBG_blueImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/TitleBG").GetComponent<Image>();
		TitleBG_purpleImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_purple/bg_purple/CharacterPanel/TitleBG").GetComponent<Image>();
		// The portrait images under characterBG are all taken from the blue panel only, so code
		// that swaps or toggles portraits through these fields affects that panel and no other.
		ChickenImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/Chicken").GetComponent<Image>();
		default01Img = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/default01").GetComponent<Image>();
		default02Img = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/default02").GetComponent<Image>();
		defalut03Img = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/defalut03").GetComponent<Image>();
		default_mainImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/default_main").GetComponent<Image>();
		horseImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/horse").GetComponent<Image>();
		lightningImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/lightning").GetComponent<Image>();
		spiderImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/spider").GetComponent<Image>();
		characterBlackBGImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/characterBG/characterBlackBG").GetComponent<Image>();
		// Name, ability layout and the ability01 description all live under CharacterDescribe of
		// the blue panel; DescribeTxt is the text of the first ability entry only.
		nameTxt = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/CharacterDescribe/name").GetComponent<Text>();
		AbilityLygp = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/CharacterDescribe/Ability").GetComponent<LayoutGroup>();
		// Change, Stop and Stopped are separate Button components on sibling objects in the blue
		// panel's ButtonGroup, each with its own onClick.
		ChangeButtonBtn = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/ButtonGroup/ChangeButton").GetComponent<Button>();
		StopButtonBtn = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/ButtonGroup/StopButton").GetComponent<Button>();
		StoppedButtonBtn = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/ButtonGroup/StoppedButton").GetComponent<Button>();
		// SubTitleTxt and the three item images come from the blue panel's TitleBG, the same
		// object held as TitleBG_blueImg.
		SubTitleTxt = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/TitleBG/Title").GetComponent<Text>();
		MilkImageImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/TitleBG/ItemImage/MilkImage").GetComponent<Image>();
		FeedImageImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/TitleBG/ItemImage/FeedImage").GetComponent<Image>();
		PackedImageImg = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/TitleBG/ItemImage/PackedImage").GetComponent<Image>();
		DescribeTxt = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel/CharacterDescribe/Ability/ability01/Describe").GetComponent<Text>();
		// These GameObject fields hold whole character panels, one per job root, so a caller can
		// show or hide a panel's entire subtree at once.
		CharacterPanel_blue = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_blue/bg_blue/CharacterPanel").gameObject;
		CharacterPanel_purple = transform.Find("Root/ScrollRoot/VerticalLayoutRoot/JobRoot_purple/bg_purple/CharacterPanel").gameObject;
		// Golden, cyan and second purple panels are found relative to the job root LayoutGroups
		// fetched earlier in Awake. These lines must stay after those lookups, or they dereference
		// null fields.
		CharacterPanel_golden = JobRoot_goldenLygp.transform.Find("bg_golden/CharacterPanel").gameObject;
		CharacterPanel_cyan = JobRoot_cyanLygp.transform.Find("bg_cyan/CharacterPanel").gameObject;
		// The second purple root names its background child bg_purple, the same name as in the
		// first purple root, so this path uses that name too.
		CharacterPanel_purple1 = JobRoot_purpleLygp1.transform.Find("bg_purple/CharacterPanel").gameObject;
    }
}
