/*
 * Builds the card list where the player picks the character for one station, and applies the
 * choice on close. Init adds the UI mask and the close listener, then SetSelected must supply the
 * station component, its current character id and the job, and that call builds the cards. Tapping
 * a card changes SelectedId. On close, an unchanged choice just closes, while a changed one opens
 * PlayerChangeConfirmPanel. Its Replace saves the worker state, updates RoleAssignmentPanel, fires
 * the matching change event and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using static PlayerChangeItemCom;

public class AssignWorkersPanel : PririTo.UIObject
{
    public AssignWorkersPanelCom m_panel;

    public AssignPanelCharacterPanelCom APCPC;
    /// <summary>
    /// Set by SetSelected and read by Replace. The default-id lookup in init reads APCPC.work
    /// instead.
    /// </summary>
    public _State work;



    /// <summary>
    /// The id the panel opened with. Close compares SelectedId against it to tell whether anything
    /// changed.
    /// </summary>
    private int DefaultId;
    private int SelectedId;

    /// <summary>
    /// Holds only the clickable cards, because locked cards are never added.
    /// </summary>
    private List<CharacterBtnCom> characterList;
    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<AssignWorkersPanelCom>();
        AddListener();
    }

    /// <summary>
    /// Builds cards in this order: unlocked characters that are not default-unlocked, then this
    /// station's default character, then locked ones. The station default is then moved to the
    /// front.
    /// </summary>
    private void init()
    {
        characterList = new List<CharacterBtnCom>();

        List<int> temp = DataStatic.player.GetUnlockRoleList();

        // A copy of all characters. Removing every unlocked id leaves only the locked ones.
        List<CharacterData> lockedCharacters = new List<CharacterData>(DicStatic.GetAllCharacter());
        foreach (int i in temp)
        {

            CharacterData cd = DicStatic.GetCharacterById(i);
            lockedCharacters.Remove(cd);
            // Default-unlocked characters are skipped here. The station's own default is added
            // once below.
            if (cd.DefaultUnlock != 1)
                initCharacterPanel(cd, false, true);

        }
        // The station's index in RoleAssignmentPanel plus a per-job offset gives its default
        // character id. A feed station at index 1 gives 1 + 4 = 5. Jobs not listed keep the raw
        // index.
        int id = Mgr.uiMgr.Get<RoleAssignmentPanel>().GetIndexInList(APCPC.work, APCPC.gameObject);
        switch (APCPC.work)
        {
            case _State.feed:
                id = id + 4;
                break;
            case _State.milk:
                id = id + 7;
                break;
            case _State.cheese:
                id = id + 9;
                break;
            case _State.egg:
                id = id + 11;
                break;
            case _State.fish:
                id = id + 13;
                break;
        }

        initCharacterPanel(DicStatic.GetCharacterById(id), false, true);
        foreach (CharacterData cd in lockedCharacters)
            initCharacterPanel(cd, true, false);

        foreach (CharacterBtnCom com in characterList)
        {
            if (com.GetId() == id)
            {
                com.transform.SetAsFirstSibling();
                break;
            }
        }
        
        // Rebuilds the layout now, so the new cards are positioned before the next frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.CharacterListLygp.rectTransform());


    }


    /// <summary>
    /// Also removes the mask added in Init and the close listener.
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.Close<AssignWorkersPanel>(true, false);
        Mgr.uiMgr.CloseMask(this);
        RemoveListener();
        base.Close();
    }

    /// <summary>
    /// Must follow Init, because it builds the cards through init.
    /// </summary>
    public void SetSelected(AssignPanelCharacterPanelCom APCPC, int id, _State work)
    {
        this.APCPC = APCPC;
        DefaultId = SelectedId = id;
        this.work = work;
        init();
    }
    public void AddListener()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickCloseButton);
    }
    public void RemoveListener()
    {
        m_panel.CloseBtn.onClick.RemoveListener(OnClickCloseButton);
    }

    public void OnClickCloseButton()
    {
        if (DefaultId != SelectedId)
        {
            Mgr.uiMgr.Add<PlayerChangeConfirmPanel>(true);

            PlayerChangeConfirmPanel temp = Mgr.uiMgr.Get<PlayerChangeConfirmPanel>();
            // A worker state has the form job_variant. If the chosen character already has a job
            // other than none, the confirm text gets a localized line naming that character. Every
            // selected id must have an entry, or the dictionary lookup throws.
            if (DataStatic.player.GetWorkerStateDic()[SelectedId.ToString()].Split('_')[0] != "none")
            {
                temp.SetMainText(temp.GetMainText() + "\n" +
                    string.Format(Mgr.localizationMgr.GetStr("PlayerChangePanel_Tip"), Mgr.localizationMgr.GetStr("Worker_" + DicStatic.GetCharacterById(SelectedId).Name)));
            } 
            // Confirming applies the change, while cancelling closes this panel and drops the
            // choice.
            temp.SetReplace(Replace);
            temp.SetCancel(Close);

        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Only un-highlights the previous card. The tapped card is not highlighted here.
    /// </summary>
    public void OnClickCharacter(int id)
    {
        if (GetBtnComById(SelectedId) != null)
            GetBtnComById(SelectedId).IsSelected(false);
        SelectedId = id;
    }

    /// <summary>
    /// Linear search. Returns null for ids without a clickable card, such as locked characters.
    /// </summary>
    public CharacterBtnCom GetBtnComById(int id)
    {
        foreach (CharacterBtnCom com in characterList)
        {
            if (com.GetId() == id)
                return com;
        }
        return null;
    }


    public void Replace()
    {
        RoleAssignmentPanel temp = Mgr.uiMgr.Get<RoleAssignmentPanel>();

        // If the chosen character was the player's own role, character 0 gets player_normal back
        // and the current role index is set to 0.
        if (DataStatic.player.GetWorkerStateDic()[SelectedId.ToString()].Split('_')[0] == $"{_State.player}")
        {
            DataStatic.player.AddWorkerStateDic("0", $"{_State.player}_normal" );
            DataStatic.player.SetCurRoleIndex(0);
        }
        // Stores the new job, for example milk_normal for a milk station.
        DataStatic.player.AddWorkerStateDic(SelectedId.ToString(), $"{work}_normal");
        temp.ChangePanel(APCPC, SelectedId, work);

        // Any job without a case keeps Events.None and still triggers it.
        Events ev = Events.None;
        switch (work)
        {
            case _State.feed:
                ev = Events.OnChangeFeederRole;
                break;
            case _State.milk:
                ev = Events.OnChangeMilkRole;
                break;
            case _State.packed:
                ev = Events.OnChangePackageRole;
                break;
            case _State.cheese:
                ev = Events.OnChangeCheeseRole;
                break;
            case _State.fish:
                ev = Events.OnChangeFisherRole;
                break;
            case _State.egg:
                ev = Events.OnChangeEggRole;
                break;

        }
        // Sends the station's index and the new character id.
        EvtDispatcher.Trigger(ev, temp.GetIndexInList(work, APCPC.gameObject),SelectedId);
        Close();
    }

    /// <summary>
    /// Clones the template card under the same parent and activates the clone. Only cards with
    /// AddToList get a click handler, the initial highlight and a place in characterList.
    /// </summary>
    public void initCharacterPanel(CharacterData cd, bool isLock, bool AddToList)
    {
        GameObject cardObj = GameObject.Instantiate(m_panel.CharacterBtn.gameObject, m_panel.CharacterBtn.transform.parent);
        cardObj.SetActive(true);
        CharacterBtnCom temp = cardObj.GetComponent<CharacterBtnCom>();
        if (AddToList)
        {
            temp.SetOnClickCharacter(OnClickCharacter);
            temp.IsSelected(DefaultId == cd.Id);
            characterList.Add(temp);
        }

        temp.init(cd, isLock);
    }
}
