/*
 * Finds fixed child paths under the panel root in Awake and caches the parts of a three-page
 * overlay in public fields: a title, a dimming background, three page buttons, a row of page dots
 * and a claim button on the third page. Because Awake assigns every field, anything set in the
 * inspector is replaced, and a missing path makes Find return null so the following GetComponent
 * call throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterTruckDirectionPanelCom : MonoBehaviour
{
    public Image black_bgImg;
    public Text TitleTxt;
    public Button FirstBtn;
    public Button SecondBtn;
    public Button thirdBtn;
    public LayoutGroup PointSetLygp;
    public Image centerImg;
    public Text centerTextTitleTxt;
    public Text centerTextMainTxt;
    public Button GetBtn;
    public Image gray_1_Img;
    public Image gray_2_Img;
    public Image gray_3_Img;

    /// <summary>
    /// The same PointSet object as PointSetLygp, kept as a Transform so a controller can walk its
    /// dot children.
    /// </summary>
    public Transform pointSet;

    /// <summary>
    /// The second and third pages are the button objects themselves, so hiding a page also disables
    /// its button.
    /// </summary>
    public GameObject FirstPage, SecondPage, thirdPage;

    void Awake()
    {
        this.black_bgImg = base.transform.Find("Root/black_bg").GetComponent<Image>();
        this.TitleTxt = base.transform.Find("Root/Title").GetComponent<Text>();
        this.FirstBtn = base.transform.Find("Root/First").GetComponent<Button>();
        this.SecondBtn = base.transform.Find("Root/Second").GetComponent<Button>();
        this.thirdBtn = base.transform.Find("Root/third").GetComponent<Button>();
        this.PointSetLygp = base.transform.Find("Root/Bottom/PointSet").GetComponent<LayoutGroup>();
        this.centerImg = base.transform.Find("Root/First/Center/centerImg").GetComponent<Image>();
        this.centerTextTitleTxt = base.transform.Find("Root/First/Center/centerTextTitle").GetComponent<Text>();
        this.centerTextMainTxt = base.transform.Find("Root/First/Center/centerTextMain").GetComponent<Text>();
        this.GetBtn = base.transform.Find("Root/third/Center/Get").GetComponent<Button>();
        // The three dot images use Unity's default names for duplicated objects, so renaming them
        // in the prefab breaks these lookups.
        this.gray_1_Img = base.transform.Find("Root/Bottom/PointSet/gray").GetComponent<Image>();
        this.gray_2_Img = base.transform.Find("Root/Bottom/PointSet/gray (1)").GetComponent<Image>();
        this.gray_3_Img = base.transform.Find("Root/Bottom/PointSet/gray (2)").GetComponent<Image>();
        this.pointSet = base.transform.Find("Root/Bottom/PointSet");
        FirstPage = base.transform.Find("Root/First").gameObject;
        SecondPage = SecondBtn.gameObject;
        thirdPage = thirdBtn.gameObject;
    }
}
