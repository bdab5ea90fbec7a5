/*
 * Caches the quit dialog's image, buttons and texts by child path in Awake for QuitPanel to use.
 * Each Find path must match the prefab hierarchy or GetComponent fails.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPanelCom : MonoBehaviour
{
    public Image RootImg;
    public Button CloseBtn;
    public Text TitleTxt;
    public Button YesBtn;
    public Button NoBtn;
    public Text Txt;

    void Awake()
    {
        RootImg = transform.Find("Root").GetComponent<Image>();
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        TitleTxt = transform.Find("TitleTxt").GetComponent<Text>();
        YesBtn = transform.Find("Root/YesBtn").GetComponent<Button>();
        NoBtn = transform.Find("Root/NoBtn").GetComponent<Button>();
        Txt = transform.Find("Root/YesBtn/Txt").GetComponent<Text>();
    }
}
