/*
 * Finds the notification prompt's background image, close, yes and no buttons and two texts.
 * CloseBtn and TitleTxt sit directly under this transform, while the rest are under Root.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotificationPanelCom : MonoBehaviour{

    public Image RootImg;
    public Button CloseBtn, YesBtn, NoBtn;
    public Text TitleTxt,Txt;
    private void Awake()
    {
        RootImg = transform.Find("Root").GetComponent<Image>();
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        TitleTxt = transform.Find("TitleTxt").GetComponent<Text>();
        YesBtn = transform.Find("Root/YesBtn").GetComponent<Button>();
        NoBtn = transform.Find("Root/NoBtn").GetComponent<Button>();
        // Txt is the label inside YesBtn, not the body text of the prompt.
        Txt = transform.Find("Root/YesBtn/Txt").GetComponent<Text>();
    }
}
