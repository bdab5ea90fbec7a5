using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
#region 模板信息
// 模板名称: UIPanel
#endregion

public class RoleUseTimerPanelCom : MonoBehaviour 
{
    /// <summary>
    /// ContentImg 对象
    /// </summary>
    [HideInInspector]
	public Image ContentImg;
    /// <summary>
    /// CloseBtn 对象
    /// </summary>
    [HideInInspector]
	public Button CloseBtn;
    /// <summary>
    /// TitleTxtBtn 对象
    /// </summary>
    [HideInInspector]
	public Button TitleTxtBtn;
    /// <summary>
    /// desTxt 对象
    /// </summary>
    [HideInInspector]
	public Text desTxt;
    /// <summary>
    /// CancelBtn 对象
    /// </summary>
    [HideInInspector]
	public Button CancelBtn;
    /// <summary>
    /// RewardBtn 对象
    /// </summary>
    [HideInInspector]
	public VideoButton RewardBtn;

    /// <summary>
    /// ClickAreaImg 对象
    /// </summary>
    [HideInInspector]
	public Image ClickAreaImg;
    /// <summary>
    /// CountTextTxt 对象
    /// </summary>
    [HideInInspector]
	public Text CountTextTxt;
    /// <summary>
    /// NotReadyImg 对象
    /// </summary>
    [HideInInspector]
	public Image NotReadyImg;
    /// <summary>
    /// RootLygp 对象
    /// </summary>
    [HideInInspector]
	public LayoutGroup RootLygp;
    /// <summary>
    /// FlashImg 对象
    /// </summary>
    [HideInInspector]
	public Image FlashImg;
    /// <summary>
    /// IconImg 对象
    /// </summary>
    [HideInInspector]
	public Image IconImg;
    /// <summary>
    /// LightImg 对象
    /// </summary>
    [HideInInspector]
	public Image LightImg;

    private void Awake()
    {
		ContentImg = transform.Find("Root/Content").GetComponent<Image>();
		CloseBtn = transform.Find("Root/CloseBtn").GetComponent<Button>();
		TitleTxtBtn = transform.Find("Root/Title/TitleTxt").GetComponent<Button>();
		desTxt = transform.Find("Root/Content/desTxt").GetComponent<Text>();
		CancelBtn = transform.Find("Root/Content/CancelBtn").GetComponent<Button>();
		RewardBtn = transform.Find("Root/Content/RewardBtn").GetComponent<VideoButton>();
		ClickAreaImg = transform.Find("Root/CloseBtn/ClickArea").GetComponent<Image>();
		CountTextTxt = transform.Find("Root/Content/CancelBtn/CountText").GetComponent<Text>();
		NotReadyImg = transform.Find("Root/Content/RewardBtn/NotReady").GetComponent<Image>();
		RootLygp = transform.Find("Root/Content/RewardBtn/Ready/Root").GetComponent<LayoutGroup>();
		FlashImg = transform.Find("Root/Content/RewardBtn/Ready/Flash").GetComponent<Image>();
		IconImg = transform.Find("Root/Content/RewardBtn/Ready/Root/Icon").GetComponent<Image>();
		LightImg = transform.Find("Root/Content/RewardBtn/Ready/Flash/Light").GetComponent<Image>();
    }
}
