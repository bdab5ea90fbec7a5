/*
 * Drives one character card in a worker picker: a background colour, a job badge, a portrait and a
 * lock overlay, and a click raises the OnClickCharacter event with Id. Awake caches the four child
 * groups and applies the Bg and State set in the inspector, so ChangeBg and ChangeState work only
 * after Awake has run.
 */
using DG.Tweening;
using EventUtils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerChangeItemCom : MonoBehaviour
{
    /// <summary>
    /// Member names are matched as text by Enum.Parse in CharacterBtnCom, so renaming one breaks
    /// saved states that use the old name.
    /// </summary>
    public enum _State
    {
        player, milk, packed, feed, stop, none, cheese, egg, fish
    }
    public enum _Bg
    {
        blue, yellow
    }
    public int Id;
    public _State State = _State.none;
    public string Id_name;
    public _Bg Bg;
    public bool IsSelected;
    public bool IsUnlock;


    GameObject CharacterCard;
    GameObject CardBg;
    GameObject CharacterState;
    GameObject CharacterLocked;

    // Start is called before the first frame update
    void Start()
    {

    }
    private void Awake()
    {
        IsSelected = false;
        CharacterCard = transform.Find("Character").gameObject;
        CardBg = transform.Find("CardBG").gameObject;
        CharacterState = transform.Find("CharacterState").gameObject;
        CharacterLocked = transform.Find("Locked").gameObject;
        ChangeBg(Bg);
        ChangeState(State);
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        RemoveListener();
    }

    void AddListener()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickCharacter);
    }

    void RemoveListener()
    {
        transform.GetComponent<Button>().onClick.RemoveListener(OnClickCharacter);
    }

    void OnClickCharacter()
    {
        EvtDispatcher.Trigger(Events.OnClickCharacter, Id);
    }

    /// <summary>
    /// CardBG child 0 is the blue card and child 1 the yellow one; exactly one of them is shown.
    /// </summary>
    public void ChangeBg(_Bg bg)
    {
        switch (bg)
        {
            case _Bg.blue:
                CardBg.transform.GetChild(0).gameObject.SetActive(true);
                CardBg.transform.GetChild(1).gameObject.SetActive(false);
                Bg = _Bg.blue;
                break;

            case _Bg.yellow:
                CardBg.transform.GetChild(0).gameObject.SetActive(false);
                CardBg.transform.GetChild(1).gameObject.SetActive(true);
                Bg = _Bg.yellow;
                break;
        }
    }

    public void ChangeState(_State state)
    {
        var temp = -1;
        State = state;
        switch (state)
        {
            case _State.egg:
                temp = 5;
                break;
            case _State.fish:
                temp = 4;
                break;
            case _State.cheese:
                temp = 3;
                break;
            case _State.milk:
                temp = 2;
                break;
            case _State.feed:
                temp = 1;
                break;
            case _State.player:
                temp = 0;
                break;
            case _State.none:
                temp = -1;
                break;
            default:
                temp = -1;
                break;

        }
        for (int i = 0; i < CharacterState.transform.childCount; i++)
        {
            CharacterState.transform.GetChild(i).gameObject.SetActive(i == temp);
        }
    }

    public void ChangeCharacter()
    {
        // Only activates the portrait at index Id; portraits that are already shown stay on.
        CharacterCard.transform.GetChild(Id).gameObject.SetActive(true);
    }

    public void AddLock()
    {
        // The lock overlay is made of the first two children, which are switched together.
        CharacterLocked.transform.GetChild(0).gameObject.SetActive(true);
        CharacterLocked.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void Unlock()
    {
        CharacterLocked.transform.GetChild(0).gameObject.SetActive(false);
        CharacterLocked.transform.GetChild(1).gameObject.SetActive(false);
    }
}
