/*
 * Finds the popup's child widgets by fixed path when the object wakes, so GetCharacterPanel can
 * fill in text and the character preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCharacterPanelCom : MonoBehaviour
{
    public Text TitleTxt;
    public Text NameTxt;
    public Image IconImg;
    public Button ConfirmBtn;
    public Text confirmtxtTxt;
    public PlayerChangeUICtrl playerUICtrl;

    private void Awake()
    {
        // If any path is missing, Find returns null and the chained GetComponent throws
        // NullReferenceException.
        TitleTxt = transform.Find("Root/Title").GetComponent<Text>();
        NameTxt = transform.Find("Root/NameTxt").GetComponent<Text>();
        IconImg = transform.Find("Root/Icon").GetComponent<Image>();
        ConfirmBtn = transform.Find("Root/ConfirmBtn").GetComponent<Button>();
        confirmtxtTxt = transform.Find("Root/ConfirmBtn/confirmtxt").GetComponent<Text>();
        playerUICtrl = transform.Find("Root/Player").GetComponent<PlayerChangeUICtrl>();
    }
}
