/*
 * Finds fixed child paths in Awake and caches the card-list screen used by AssignWorkersPanel:
 * background, close button, title, list layout and the CharacterBtn template that is cloned for
 * every card. Awake replaces any inspector values, and a missing path throws at GetComponent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignWorkersPanelCom : MonoBehaviour
{
    public Image BgImg;
    public Button CloseBtn;
    public Text TitleTxt;
    public LayoutGroup CharacterListLygp;
    public Button CharacterBtn;
    public Image bg_card_blueImg;
    public Image bg_card_currentImg;
    public Image card_role_horseImg;
    public Image card_role_chickenImg;
    public Image card_role_lightningImg;
    public Image card_role_spiderImg;
    public Image subscript_mainplayerImg;
    public Image subscript_worker_fodderImg;
    public Image subscript_worker_milkImg;
    public Image LockedBgImg;
    public Image LockImg;

    void Awake()
    {
        this.BgImg = base.transform.Find("Bg").GetComponent<Image>();
        this.CloseBtn = base.transform.Find("CloseBtn").GetComponent<Button>();
        this.TitleTxt = base.transform.Find("Root/TitleTxt").GetComponent<Text>();
        this.CharacterListLygp = base.transform.Find("Root/CharacterList").GetComponent<LayoutGroup>();
        // The template card. Clones are activated when they are made, so the template can stay
        // inactive in the prefab.
        this.CharacterBtn = base.transform.Find("Root/CharacterList/CharacterBtn").GetComponent<Button>();
        // Card backgrounds sit in a bg group under the card.
        this.bg_card_blueImg = base.transform.Find("Root/CharacterList/CharacterBtn/bg/bg_card_blue").GetComponent<Image>();
        this.bg_card_currentImg = base.transform.Find("Root/CharacterList/CharacterBtn/bg/bg_card_current").GetComponent<Image>();
        // Badges are grouped under subscript.
        this.subscript_mainplayerImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript/subscript_mainplayer").GetComponent<Image>();
        this.subscript_worker_fodderImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript/subscript_worker_fodder").GetComponent<Image>();
        this.subscript_worker_milkImg = base.transform.Find("Root/CharacterList/CharacterBtn/subscript/subscript_worker_milk").GetComponent<Image>();
        // The lock pictures are grouped under lock.
        this.LockedBgImg = base.transform.Find("Root/CharacterList/CharacterBtn/lock/LockedBg").GetComponent<Image>();
        this.LockImg = base.transform.Find("Root/CharacterList/CharacterBtn/lock/Lock").GetComponent<Image>();
    }
}
