/*
 * Finds fixed child paths in Awake and caches the two-page tutorial parts for
 * AfterWorkerUnlockDirection: the page buttons, their center pictures and finger hints, the dot
 * row, and the open and claim buttons. Awake replaces any inspector values, and a missing path
 * throws at GetComponent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterWorkerUnlockDirectionCom : MonoBehaviour
{
    public Image black_bgImg;
    public Text TitleTxt;
    public Button FirstBtn;
    public Button SecondBtn;
    public LayoutGroup PointSetLygp;
    /// <summary>
    /// The controller fades both center pictures through their CanvasGroup, so each one needs that
    /// component in the prefab.
    /// </summary>
    public Image centerImg1;
    public Image centerImg2;
    public Text centerTextTitleTxt;
    public Text centerTextMainTxt;
    public Image grayImg;
    public Image gray1Img;
    /// <summary>
    /// The finger hints sit under their center pictures, so they fade in and out along with them.
    /// </summary>
    public Image fingerImg1;
    public Image fingerImg2;
    public Image blueImg;

    /// <summary>
    /// The dot row, whose child count decides when SetBulePoint hides it.
    /// </summary>
    public Transform pointSet;

    /// <summary>
    /// Lies under the second page, so it can only be tapped while that page is shown.
    /// </summary>
    public Button GetButton;
    public Button OpenButton;

    void Awake()
    {
        this.black_bgImg = base.transform.Find("Root/black_bg").GetComponent<Image>();
        this.TitleTxt = base.transform.Find("Root/Title").GetComponent<Text>();
        this.FirstBtn = base.transform.Find("Root/First").GetComponent<Button>();
        this.SecondBtn = base.transform.Find("Root/Second").GetComponent<Button>();
        this.PointSetLygp = base.transform.Find("Root/Bottom/PointSet").GetComponent<LayoutGroup>();
        this.centerImg1 = base.transform.Find("Root/First/Center/centerImg").GetComponent<Image>();
        this.centerImg2 = base.transform.Find("Root/Second/Center/centerImg").GetComponent<Image>();
        this.centerTextTitleTxt = base.transform.Find("Root/First/Center/centerTextTitle").GetComponent<Text>();
        this.centerTextMainTxt = base.transform.Find("Root/First/Center/centerTextMain").GetComponent<Text>();
        this.grayImg = base.transform.Find("Root/Bottom/PointSet/gray").GetComponent<Image>();
        this.gray1Img = base.transform.Find("Root/Bottom/PointSet/gray1").GetComponent<Image>();
        this.fingerImg1 = base.transform.Find("Root/First/Center/centerImg/finger").GetComponent<Image>();
        this.fingerImg2 = base.transform.Find("Root/Second/Center/centerImg/finger").GetComponent<Image>();
        // The highlight under the first dot, one of the children that SetBulePoint turns on and
        // off.
        this.blueImg = base.transform.Find("Root/Bottom/PointSet/gray/blue").GetComponent<Image>();
        this.pointSet = base.transform.Find("Root/Bottom/PointSet");
        this.GetButton = base.transform.Find("Root/Second/Center/Get").GetComponent<Button>();
        this.OpenButton = base.transform.Find("Root/open").GetComponent<Button>();
    }
}
