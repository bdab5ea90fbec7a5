/*
 * Fills one worker card from a CharacterData and lets the player reassign or pause that worker.
 * MyStart caches child references from whichever of Start or Init runs first, and IsInit keeps it
 * from adding the click listeners twice. Clicking the panel or its change button opens
 * AssignWorkersPanel with this card, its id and its work. The stop buttons toggle the overlay in
 * the last characterBG child and report the id and "stop" or "normal" to the callback set by
 * SetRefreashState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssignPanelCharacterPanelCom : MonoBehaviour
{
    public int id;
    public PlayerChangeItemCom._State work;

    System.Action<int, string> RefreshState;

    private string IsStop = "normal";

    Transform characterRoot;
    /// <summary>
    /// Children of characterBG in order: each one before the last is the portrait for the character
    /// id equal to its index, and the last is the stop overlay.
    /// </summary>
    public List<GameObject> CharacterList;
    GameObject TitleBG;

    Text name;
    List<Text> description;

    Button ChangeButton;
    bool IsInit;
    private void Start()
    {
        if(!IsInit)
        {
            MyStart();
        }
        
    }
    private void MyStart()
    {
        CharacterList = new List<GameObject>();
        characterRoot = transform.Find("characterBG");
        TitleBG = transform.Find("TitleBG").gameObject;
        name = transform.Find("CharacterDescribe/name").GetComponent<Text>();
        description = new List<Text>();
        description.Add(transform.Find("CharacterDescribe/Ability/ability01/Describe").GetComponent<Text>());
        description.Add(transform.Find("CharacterDescribe/Ability/ability02/Describe").GetComponent<Text>());
        ChangeButton = transform.Find("ButtonGroup/ChangeButton").GetComponent<Button>();
        CharacterListAdd();
        GetComponent<Button>().onClick.AddListener(OnClickChangeCharacterPanel);
        ChangeButton.GetComponent<Button>().onClick.AddListener(OnClickChangeCharacterPanel);
        IsInit = true;
    }

    public void Init(CharacterData characterData,string state, PlayerChangeItemCom._State work)
    {
        if (!IsInit)
        {
            MyStart();
        }
        this.work = work;
        // Both skill lines are hidden first, so a character with fewer descriptions does not keep
        // text from an earlier Init.
        for(int i = 0;i<description.Count;i++)
        {
            description[i].gameObject.SetActive(false);
        }
        id = characterData.Id;
        name.text = Mgr.localizationMgr.GetStr("Worker_"+characterData.Name);
        ShowChacter(id);
        if(characterData.SkillDes!="0")
        {
            // A SkillDes of "0" means no skills; otherwise each '&'-separated part of the
            // localized text fills the description line at the same index and shows it.
            List<string> descriptions = new List<string>(Mgr.localizationMgr.GetStr(characterData.SkillDes).Split('&'));
            for(int i = 0;i<descriptions.Count;i++)
            {
                description[i].text = descriptions[i];
                description[i].gameObject.SetActive(true);
            }
            
        }
        // Only "stop" touches the overlay; any other state leaves the overlay and IsStop as they
        // were.
        if(state.Equals("stop"))
        {
            CharacterList[CharacterList.Count-1].gameObject.SetActive(true);
            IsStop = "stop";
        }

    }

    void ShowChacter(int id)
    {
        // The loop stops before the last child, so the stop overlay is never changed here; id 2
        // shows child 2 and hides the other portraits.
        for (int i = 0; i < CharacterList.Count - 1; i++)
        {
            CharacterList[i].gameObject.SetActive(i == id);
        }
    }
    public void OnClickChangeCharacterPanel()
    {
        Mgr.uiMgr.Add<AssignWorkersPanel>(true);
        Mgr.uiMgr.Get<AssignWorkersPanel>().SetSelected(this, id,work);
    }
    public void OnClickStopButton()
    {
        CharacterList[CharacterList.Count - 1].gameObject.SetActive(true);
        IsStop = "stop";
        RefreshState(id, IsStop);
    }
    public void OnClickStoppedButton()
    {
        CharacterList[CharacterList.Count - 1].gameObject.SetActive(false);
        IsStop = "normal";
        RefreshState(id,IsStop);
    }

    public void CharacterListAdd()
    {
        for(int i =0;i<characterRoot.childCount;i++)
        {
            CharacterList.Add(characterRoot.GetChild(i).gameObject);
        }
    }

    public void ShowTitleBG()
    {
        TitleBG.SetActive(true);
    }

    public void SetRefreashState(System.Action<int, string> action)
    {
        RefreshState = action;
    }

    public string GetState()
    {
        return IsStop;
    }
}
