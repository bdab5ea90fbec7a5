/*
 * Looks up the dialog's background, tip image, two buttons and three texts by fixed child paths on
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerChangeConfirmPanelCom : MonoBehaviour
{
    public Image BgImg;
    public Image TipImg;
    public Button ReplaceBtn;
    public Button CancelBtn;
    public Text mainText;
    public Text ReplaceText;
    public Text CancelText;
    private void Awake()
    {
        BgImg = transform.Find("Bg").GetComponent<Image>();
        TipImg = transform.Find("Root/Tip").GetComponent<Image>();
        ReplaceBtn = transform.Find("Root/Tip/Btn/ReplaceBtn").GetComponent<Button>();
        CancelBtn = transform.Find("Root/Tip/Btn/CancelBtn").GetComponent<Button>();
        mainText = transform.Find("Root/Tip/Text").GetComponent<Text>();
        // Each button's label must be its child at index 0; if that child has no Text,
        // GetComponent returns null.
        ReplaceText = ReplaceBtn.transform.GetChild(0).GetComponent<Text>();
        CancelText = CancelBtn.transform.GetChild(0).GetComponent<Text>();
    }

}
