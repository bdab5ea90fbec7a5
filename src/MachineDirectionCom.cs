/*
 * Finds the machine dialog's background, title, get button, icon, body text and per-product
 * pictures by path in Awake, for MachineDirection to fill in.
 */
using UnityEngine.UI;
using UnityEngine;

public class MachineDirectionCom : MonoBehaviour
{
    [HideInInspector]
    public Image black_bgImg;

    [HideInInspector]
    public Text TitleTxt;

    [HideInInspector]
    public Button GetButtonBtn;

    [HideInInspector]
    public Image IconImg;

    [HideInInspector]
    public Text centerTextMainTxt;
    [HideInInspector]
    public Image milkImg;
    [HideInInspector]
    public Image cheeseImg;
    [HideInInspector]
    public Image packageImg;
    [HideInInspector]

    public Transform centerImage;

    /// <summary>
    /// centerImage is the parent whose children MachineDirection toggles by index. The child order
    /// there decides which type shows which picture.
    /// </summary>
    void Awake()
    {

        black_bgImg = transform.Find("Root/black_bg").GetComponent<Image>();
        TitleTxt = transform.Find("Root/Title").GetComponent<Text>();
        GetButtonBtn = transform.Find("Root/GetButton").GetComponent<Button>();
        IconImg = transform.Find("Root/Center/Icon").GetComponent<Image>();
        centerTextMainTxt = transform.Find("Root/Center/centerTextMain").GetComponent<Text>();
        milkImg = transform.Find("Root/Center/centerImg/milk").GetComponent<Image>();
        cheeseImg = transform.Find("Root/Center/centerImg/cheese").GetComponent<Image>();
        packageImg = transform.Find("Root/Center/centerImg/package").GetComponent<Image>();
        centerImage = transform.Find("Root/Center/centerImg");
    }

}
