/*
 * Finds fixed child paths in Awake and caches a character-list screen: background, close button,
 * title, list layout and one CharacterBtn card with its images. All the card lookups run against
 * that single template card, so these fields refer to the template and not to any copies made of
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignWorkersCom : MonoBehaviour
{
    public Image BgImg;
    public Button CloseBtn;
    public Text TitleTxt;
    public LayoutGroup CharacterListLygp;
    /// <summary>
    /// The card's images are direct children of CharacterBtn, so the paths below depend on that
    /// flat layout.
    /// </summary>
    public Button CharacterBtn;
    public Image bg_card_blueImg;
    public Image bg_card_currentImg;
    /// <summary>
    /// Role pictures; which one a card shows is not decided here.
    /// </summary>
    public Image card_role_horseImg;
    public Image card_role_chickenImg;
    public Image card_role_lightningImg;
    public Image card_role_spiderImg;
    /// <summary>
    /// Subscript badges drawn on the card.
    /// </summary>
    public Image subscript_mainplayerImg;
    public Image subscript_worker_fodderImg;
    public Image subscript_worker_milkImg;
    /// <summary>
    /// Lock overlay pictures for characters the player has not unlocked.
    /// </summary>
    public Image LockedBgImg;
    public Image LockImg;

    void Awake()
    {
        this.BgImg = base.transform.Find("Bg").GetComponent<Image>();
        this.CloseBtn = base.transform.Find("CloseBtn").GetComponent<Button>();
        this.TitleTxt = base.transform.Find("Root/TitleTxt").GetComponent<Text>();
        this.CharacterListLygp = base.transform.Find("Root/CharacterList").GetComponent<LayoutGroup>();
        this.CharacterBtn = base.transform.Find("Root/CharacterList/CharacterBtn").GetComponent<Button>();
        this.bg_card_blueImg = base.transform.Find("Root/CharacterList/CharacterBtn/bg_card_blue").GetComponent<Image>();
        this.bg_card_currentImg = base.transform.Find("Root/CharacterList/CharacterBtn/bg_card_current").GetComponent<Image>();
        this.card_role_horseImg = base.transform.Find("Root/CharacterList/CharacterBtn/card_role_horse").GetComponent<Image>();
        this.card_role_chickenImg = base.transform.Find("Root/CharacterList/CharacterBtn/card_role_chicken").GetComponent<Image>();
        this.card_role_lightningImg = base.transform.Find("Root/CharacterList/CharacterBtn/card_role_lightning").GetComponent<Image>();
        this.card_role_spiderImg = base.transform.Find("Root/CharacterList/CharacterBtn/card_role_spider").GetComponent<Image>();
        this.subscript_mainplayerImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript_mainplayer").GetComponent<Image>();
        this.subscript_worker_fodderImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript_worker_fodder").GetComponent<Image>();
        this.subscript_worker_milkImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript_worker_milk").GetComponent<Image>();
        this.LockedBgImg = base.transform.Find("Root/CharacterList/CharacterBtn/LockedBg").GetComponent<Image>();
        this.LockImg = base.transform.Find("Root/CharacterList/CharacterBtn/Lock").GetComponent<Image>();
    }
}
