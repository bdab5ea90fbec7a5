/*
 * Caches the parts of a promotion popup: a clickable backing node, a mask button, centered title
 * and body text, and four images under a shared top node. Awake resolves each one from a fixed
 * child path and replaces any Inspector value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class InterstitialADPanelCom : MonoBehaviour
{
    /// <summary>
    /// 底板
    /// </summary>
    public Button DescNodeBtn;
    public LayoutGroup CenterLygp;
    /// <summary>
    /// 主要标题
    /// </summary>
    public Text TitleTxt;
    /// <summary>
    /// 说明
    /// </summary>
    public Text ContentTxt;
    public Image RightImg;
    public Image LeftImg;
    public Image LeftCloseImg;
    public Image RightCloseImg;
    public Button MaskBtn;

    /// <summary>
    /// Any missing path makes the chained GetComponent throw and leaves the fields after it unset.
    /// </summary>
    private void Awake()
    {
        DescNodeBtn = transform.Find("DescNode").GetComponent<Button>();
        MaskBtn = transform.Find("Mask").GetComponent<Button>();
        // GetComponent<LayoutGroup> matches any concrete layout group on Center, such as a
        // vertical or horizontal one.
        CenterLygp = transform.Find("DescNode/Center").GetComponent<LayoutGroup>();
        TitleTxt = transform.Find("DescNode/Center/Title").GetComponent<Text>();
        ContentTxt = transform.Find("DescNode/Center/Content").GetComponent<Text>();
        RightImg = transform.Find("DescNode/Top/Alice/Gobj/Right").GetComponent<Image>();
        LeftImg = transform.Find("DescNode/Top/Alice/Gobj/Left").GetComponent<Image>();
        LeftCloseImg = transform.Find("DescNode/Top/Alice/Gobj/LeftClose").GetComponent<Image>();
        RightCloseImg = transform.Find("DescNode/Top/Alice/Gobj/RightClose").GetComponent<Image>();
    }
}
