/*
 * Caches the parts of a resource-granting popup so other code can fill its text and icons and wire
 * its close, cancel and video reward buttons. Awake reassigns every public field from fixed child
 * paths, so the hierarchy, not Inspector links, decides what each field points to.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetResourcesPanelCom : MonoBehaviour
{
	//底版
	public Image ContentImg;
	//关闭按钮
	public Button CloseBtn;
	//标题的圆版
	public Button TitleTxtBtn;
	public Text desTxt;
	//装资源的圆版
	public Image ContainImg;
	//取消按钮
	public Button CancelBtn;
	//领取按钮
	public VideoButton RewardBtn;
	//计数
	public Text CountTextTxt;
    //图标的Node
    public Transform ContentIcons;

    public Transform ContentSmallIcons;

    public Text title;

    /// <summary>
    /// A renamed or moved child makes Find return null and the chained GetComponent throw, which
    /// leaves the later fields unset.
    /// </summary>
    private void Awake()
	{
		ContentImg=transform.Find("Root/Content").GetComponent<Image>();
		CloseBtn=transform.Find("Root/CloseBtn").GetComponent<Button>();
		// The same TitleTxt object is also read as a Text into title below, so it must carry both
		// a Button and a Text component.
		TitleTxtBtn=transform.Find("Root/Title/TitleTxt").GetComponent<Button>();
		desTxt=transform.Find("Root/Content/desTxt").GetComponent<Text>();
		ContainImg=transform.Find("Root/Content/Contain").GetComponent<Image>();
		CancelBtn=transform.Find("Root/Content/CancelBtn").GetComponent<Button>();
		RewardBtn=transform.Find("Root/Content/RewardBtn").GetComponent<VideoButton>();
		CountTextTxt=transform.Find("Root/Content/Contain/CountText").GetComponent<Text>();
        ContentIcons = transform.Find("Root/Content/Icons");
        ContentSmallIcons = transform.Find("Root/Content/Contain/Icons");

        title = transform.Find("Root/Title/TitleTxt").GetComponent<Text>();
    }
}
