/*
 * Finds the unlock popup's parts by path under "Root" when Awake runs. These are the background,
 * the title and name texts, the icon image, the confirm button and the IconRoot transform, whose
 * children UnlockStatuePanel picks by unlock index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockStatuePanelCom : MonoBehaviour
{
    public Image BgImg;
    public Text TitleTxt;
    public Text NameTxt;
    public Image IconImg;
    public Button ConfirmBtn;
    public Transform IconRoot;

    private void Awake()
    {
        BgImg = transform.Find("Root/Bg").GetComponent<Image>();
        TitleTxt = transform.Find("Root/Title").GetComponent<Text>();
        NameTxt = transform.Find("Root/NameTxt").GetComponent<Text>();
        IconImg = transform.Find("Root/Icon").GetComponent<Image>();
        IconRoot = transform.Find("Root/IconRoot");
        ConfirmBtn = transform.Find("Root/ConfirmBtn").GetComponent<Button>();
    }
}
