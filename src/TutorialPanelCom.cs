/*
 * Collects the tutorial overlay's parts when Awake runs. These are the background image, whose
 * material the panel animates and whose EventPermeate takes the click target, along with the talk
 * bubble, its text, its next image and the skip button.
 */
using UnityEngine;
using UnityEngine.UI;


public class TutorialPanelCom : MonoBehaviour
{
    public Button BGImgBtn;
    public Image TalkImg;
    public Text NoticeTxt;
    public Image NextBtnImg;
    public Button SkipBtn;
    public Material MaskMaterial;
    public GameObject BottomInfoContainer;
    public EventPermeate EvtPermeate;

    void Awake()
    {
        BGImgBtn = transform.Find("BGImg").GetComponent<Button>();
        TalkImg = transform.Find("Root/Talk").GetComponent<Image>();
        NoticeTxt = transform.Find("Root/Talk/NoticeTxt").GetComponent<Text>();
        NextBtnImg = transform.Find("Root/Talk/NextBtn").GetComponent<Image>();
        SkipBtn = transform.Find("Root/SkipBtn").GetComponent<Button>();
        // BottomInfoContainer is the same "Root/Talk" object as TalkImg, so hiding it hides the
        // talk bubble together with its text.
        BottomInfoContainer = transform.Find("Root/Talk").gameObject;
        MaskMaterial = transform.Find("BGImg").GetComponent<Image>().material;
        EvtPermeate = transform.Find("BGImg").GetComponent<EventPermeate>();
    }
}
