/*
 * Worker role assignment screen. For each work the unlock level allows, it clones a character
 * panel bound to a character id. It keeps two player maps in step: id to "work_state", and
 * "work_slot" (slot is 1-based) to id. Add methods take slot plus a per-work offset as the default
 * id, reuse a saved id when indexed, and call ChangePanel. On a reassignment, ChangePanel hands
 * the slot the new character left back to its default character. Panels report state edits through
 * RefreshState, and Close fires events where states differ from InitData's snapshot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoleAssignmentPanel : UIObject
{
    public RoleAssignmentPanelCom m_panel;

    //缓存的Panel
    List<GameObject> Milk;
    /// <summary>
    /// Each list holds one work's cloned panels in creation order. A panel's 1-based position is
    /// its slot number in role-index keys such as milk_1.
    /// </summary>
    List<GameObject> Package;
    List<GameObject> Fodder;
    List<GameObject> Cheese;
    List<GameObject> Egg;
    List<GameObject> Fisher;
    
    //用于存储某个Role中间物
    int temp = 0;

    //上一次的状态
    List<string> DefaultCharacterState;

    //现在的状态
    List<string> newCharacterState;

    /// <summary>
    /// InitData clones panels from m_panel's templates, so GetComponent must come first. The close
    /// listener is wired after the panels exist.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<RoleAssignmentPanelCom>();
        InitData();
        AddEvts();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        Milk = new List<GameObject>();
        Package = new List<GameObject>();
        Fodder = new List<GameObject>();
        Cheese = new List<GameObject>();
        Egg = new List<GameObject>();
        Fisher = new List<GameObject>();
        //拿到当前几个人物物体状态，生产细分工作状态
        Dictionary<string, string> characterState = DataStatic.player.GetWorkerStateDic();
        Dictionary<string, string> characterIndex = DataStatic.player.GetWorkerRoleIndex();
        DefaultCharacterState = new List<string>();
        foreach (KeyValuePair<string, string> item in characterState)
        {
            // Keeps only the state half of each "work_state" value, e.g. "milk_stop" gives "stop".
            // Entries follow dictionary enumeration order, and a value without '_' throws here.
            DefaultCharacterState.Add(item.Value.Split('_')[1]);
        }
        // Working copy that RefreshState updates by character id; Close compares it with the
        // snapshot.
        newCharacterState = new List<string>(DefaultCharacterState);

        // Builds the panels once at open. The args parameter is not read by OnUnlockLevelUp.
        OnUnlockLevelUp(null);
    }

    /// <summary>
    /// Fodder gets one panel at level 6 and two at 10, milk one at 8 and two at 14, cheese one at
    /// 11, egg at 17 and fish at 18. A group below its threshold has its layout root hidden. Panels
    /// are appended without clearing the lists.
    /// </summary>
    void OnUnlockLevelUp(object[] args)
    {
        //初始化
        var unLocklevel = DataStatic.player.GetUnlockLevel();
        if (unLocklevel >= 6)
        {
            AddFodderPanel();
            if (unLocklevel >= 10)
            {
                AddFodderPanel();
            }
        }
        else
        {
            m_panel.JobRoot_purpleLygp.gameObject.SetActive(false);
        }

        if (unLocklevel >= 8)
        {
            AddMilkPanel();
            if (unLocklevel >= 14)
            {
                AddMilkPanel();
            }
        }
        else
        {
            m_panel.JobRoot_blueLygp.gameObject.SetActive(false);
        }
        if (unLocklevel >= 17)
        {
            // The offset fixes each work's default ids: egg slot 1 is 12, cheese slot 1 is 10,
            // fish slot 1 is 14.
            AddPanel(Egg,PlayerChangeItemCom._State.egg,11);
        }
        else
        {
            m_panel.JobRoot_purpleLygp1.gameObject.SetActive(false);
        }
        if (unLocklevel >= 11)
        {
            AddPanel(Cheese, PlayerChangeItemCom._State.cheese,9);
        }
        else
        {
            m_panel.JobRoot_goldenLygp.gameObject.SetActive(false);
        }
        if (unLocklevel >= 18)
        {
            AddPanel(Fisher,PlayerChangeItemCom._State.fish,13);
        }
        else
        {
            m_panel.JobRoot_cyanLygp.gameObject.SetActive(false);
        }

        // The cloned panels are laid out this frame, inner groups first and the outer vertical
        // layout last. The scroll view then resets to its top, since 1 is the top for
        // verticalNormalizedPosition.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.JobRoot_blueLygp.rectTransform());
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.JobRoot_purpleLygp.rectTransform());
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.JobRoot_goldenLygp.rectTransform());
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.JobRoot_cyanLygp.rectTransform());
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.JobRoot_purpleLygp1.rectTransform());
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.VerticalLayoutRootLygp.rectTransform());

        m_panel.ScrollRootSFtr.verticalNormalizedPosition = 1f;
    }


    void AddEvts()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickCloseButton);
    }

    /// <summary>
    /// Called from Close so the close listener is detached before the panel is torn down.
    /// </summary>
    void RemoveEvts()
    {
        m_panel.CloseBtn.onClick.RemoveListener(OnClickCloseButton);
    }


    void OnClickCloseButton()
    {
        Mgr.uiMgr.Close<RoleAssignmentPanel>(true,false);
        OnClickButton();
    }

    /// <summary>
    /// Compares positions 0 to DefaultCharacterState.Count - 1. A changed entry that is now "stop"
    /// fires OnFeedWorkerStop, and one now "normal" fires OnFeedWorkerContinue, each with the
    /// position. Any other new state fires nothing. Events go out before the mask is removed.
    /// </summary>
    public override void Close()
    {
        RemoveEvts();
        for (int i = 0; i < DefaultCharacterState.Count; i++)
        {
            if (!DefaultCharacterState[i].Equals(newCharacterState[i]))
            {
                if (newCharacterState[i].Equals("stop"))
                {
                    EvtDispatcher.Trigger(Events.OnFeedWorkerStop, i);
                }
                else if (newCharacterState[i].Equals("normal"))
                {
                    EvtDispatcher.Trigger(Events.OnFeedWorkerContinue, i);
                }
            }
        }
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }


    /// <summary>
    /// 当解锁等级到8级时，自动添加一个饲养员
    /// 当解锁等级到14级时，自动添加第二个饲养员
    /// </summary>
    public void AddMilkPanel()
    {
        // The copy goes under the template's parent and is activated. Its 1-based position in Milk
        // is its slot.
        GameObject milkPanel = GameObject.Instantiate(m_panel.CharacterPanel_blue, m_panel.CharacterPanel_blue.transform.parent);
        milkPanel.SetActive(true);
        Milk.Add(milkPanel);
        int currentPanel_index = Milk.Count;
        string state = PlayerChangeItemCom._State.milk.ToString();
        //组件
        AssignPanelCharacterPanelCom component = milkPanel.GetComponent<AssignPanelCharacterPanelCom>();
        //models
        Dictionary<string, string> stateDic = DataStatic.player.GetWorkerStateDic();
        Dictionary<string, string> indexDic = DataStatic.player.GetWorkerRoleIndex();
        //回调，用于改变状态
        component.SetRefreashState(RefreshState);
        //找id，用于keyword显示
        //这里的new_CharacterId需要指派一个不存在的数
        int new_CharacterId = currentPanel_index + 7;
        // Default id is slot + 7, so milk slot 1 is 8 and slot 2 is 9.
        bool isAssigned = false;
        // A saved id is reused when this slot is indexed, the id is not -1, and that character's
        // work is not player. If it differs from the default, the default id's state becomes
        // none_normal. Otherwise the default id is registered as milk_normal and indexed to the
        // slot. The saved id must be a key in the state map. temp is a shared field overwritten on
        // every call.
        if (indexDic.ContainsKey(state + "_" + currentPanel_index.ToString()))
        {
            if ((temp = int.Parse(indexDic[state + "_" + currentPanel_index.ToString()])) != -1)
            {
                if (!stateDic[temp.ToString()].Split('_')[0].Equals(PlayerChangeItemCom._State.player.ToString()))
                {
                    if (new_CharacterId != temp)
                    {
                        new_CharacterId = temp;
                        DataStatic.player.AddWorkerStateDic((currentPanel_index + 7).ToString(), PlayerChangeItemCom._State.none + "_normal");
                    }
                    isAssigned = true;
                }
            }
        }

        if (!isAssigned)
        {
            DataStatic.player.AddWorkerStateDic(new_CharacterId.ToString(), state + "_normal");
            DataStatic.player.AddWorkerRoleIndex(state + "_" + currentPanel_index.ToString(), new_CharacterId.ToString());
        }

        // Always called, so the panel's view is initialised with the chosen character and its
        // state.
        ChangePanel(component, new_CharacterId, PlayerChangeItemCom._State.milk);

        // Only the first panel of a group shows the title background.
        if (Milk.Count == 1) component.ShowTitleBG();
    }

    /// <summary>
    /// 当解锁等级到6级时，自动添加一个饲养员与助手
    /// 当解锁等级到10级时，自动添加第二个饲养员和助手
    /// </summary>
    public void AddFodderPanel()
    {
        // Same flow as AddMilkPanel, with work feed and offset 4: fodder slot 1 defaults to id 5
        // and slot 2 to id 6. Fodder.Count is read after the add, so it equals the slot.
        GameObject fodderPanel = GameObject.Instantiate(m_panel.CharacterPanel_purple, m_panel.CharacterPanel_purple.transform.parent);
        fodderPanel.SetActive(true);
        Fodder.Add(fodderPanel);
        AssignPanelCharacterPanelCom component = fodderPanel.GetComponent<AssignPanelCharacterPanelCom>();
        Dictionary<string, string> stateDic = DataStatic.player.GetWorkerStateDic();
        Dictionary<string, string> indexDic = DataStatic.player.GetWorkerRoleIndex();
        component.SetRefreashState(RefreshState);

        int new_CharacterId = Fodder.Count + 4;
        bool isAssigned = false;
        if (indexDic.ContainsKey(PlayerChangeItemCom._State.feed.ToString() + "_" + Fodder.Count.ToString()))
        {
            if ((temp = int.Parse(indexDic[PlayerChangeItemCom._State.feed.ToString() + "_" + Fodder.Count.ToString()])) != -1)
            {
                if (!stateDic[temp.ToString()].Split('_')[0].Equals(PlayerChangeItemCom._State.player.ToString()))
                {
                    if (new_CharacterId != temp)
                    {
                        new_CharacterId = temp;
                        DataStatic.player.AddWorkerStateDic((Fodder.Count + 4).ToString(), PlayerChangeItemCom._State.none + "_normal");
                    }
                    isAssigned = true;
                }
            }
        }

        if (!isAssigned)
        {
            DataStatic.player.AddWorkerStateDic(new_CharacterId.ToString(), PlayerChangeItemCom._State.feed + "_normal");
            DataStatic.player.AddWorkerRoleIndex(PlayerChangeItemCom._State.feed.ToString() + "_" + Fodder.Count.ToString(), new_CharacterId.ToString());
        }


        ChangePanel(component, new_CharacterId, PlayerChangeItemCom._State.feed);

        if (Fodder.Count == 1) component.ShowTitleBG();
    }

    /// <summary>
    /// 改变Panel （变成物体 人物）
    /// 将 index 指为该人物，然后判断人物是否在工作，
    /// 如果人物在工作，将人物本身的工作判定为none_normal
    /// </summary>
    /// <param name="APCPC"></param>
    /// <param name="new_CharacterId">This id refers to character id of the one whose role is going to be assigned.</param>
    /// <param name="work"> Current target work.</param>
    public void ChangePanel(AssignPanelCharacterPanelCom APCPC, int new_CharacterId, PlayerChangeItemCom._State work)
    {
        //获得一开始的状态
        Dictionary<string, string> stateDic = DataStatic.player.GetWorkerStateDic();
        //获取index
        Dictionary<string, string> indexDic = DataStatic.player.GetWorkerRoleIndex();
        //标记当前人物(当前panel)
        string WorkIndex = work.ToString() + "_" + GetIndexInList(work, APCPC.gameObject).ToString();
        //目标人物会被标记一次，value是新的，原来的ref value是旧的
        string temp_target_value = indexDic[WorkIndex];
        //用于判断current的key是否被更改(是否要变成none)
        string temp_current_value = GetValueInDic(new_CharacterId.ToString(),indexDic);
        //获取state
        List<string> CurrentState = new List<string>(stateDic[temp_target_value].Split('_'));
        
        // Runs only when the slot's current occupant differs from the new character. The slot the
        // new character held, found by reverse lookup, goes back to its default id with the
        // displaced occupant's state, and the occupant becomes none_normal. Example: feed_1 holds
        // 5 and id 12 sits at milk_1. Then milk_1 points to 8 with 5's state, 5 becomes
        // none_normal, and feed_1 points to 12.
        if (!temp_target_value.Equals(new_CharacterId.ToString()))
        {
            TurnWorkIdValueToDefault(temp_current_value,CurrentState[1]);
            DataStatic.player.AddWorkerStateDic(temp_target_value, PlayerChangeItemCom._State.none + "_normal");
        }
       

        DataStatic.player.AddWorkerRoleIndex(work.ToString() + "_" + GetIndexInList(work, APCPC.gameObject).ToString(), new_CharacterId.ToString());
        // The new character takes this work plus the state half read from the slot's previous
        // occupant before any change.
        DataStatic.player.AddWorkerStateDic(new_CharacterId.ToString(), work + "_" + CurrentState[1]);

        CurrentState = new List<string>(stateDic[temp_target_value].Split('_'));

        APCPC.Init(DicStatic.GetCharacterById(new_CharacterId), CurrentState[1], work);
    }


    /// <summary>
    /// 得到在list中的位置
    /// </summary>
    public int GetIndexInList(PlayerChangeItemCom._State work, GameObject value)
    {
        // Matches by reference and returns the 1-based slot used in role-index keys. Returns -1
        // for a work with no case or a panel not in the list.
        List<GameObject> list;
        switch (work)
        {
            case PlayerChangeItemCom._State.feed:
                list = Fodder;
                break;
            case PlayerChangeItemCom._State.milk:
                list = Milk;
                break;
            case PlayerChangeItemCom._State.packed:
                list = Package;
                break;
            case PlayerChangeItemCom._State.cheese:
                list = Cheese;
                break;
            case PlayerChangeItemCom._State.fish:
                list = Fisher;
                break;
            case PlayerChangeItemCom._State.egg:
                list = Egg;
                break;
            default:
                return -1;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (object.ReferenceEquals(list[i], value))
                return i + 1;
        }
        return -1;
    }

    void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }



    //refresh state of characterId and modify the state of it.
    public void RefreshState(int id, string state)
    {
        // Callback given to each panel; unknown ids are ignored. Otherwise the work half is kept
        // and the state half replaced, e.g. "milk_normal" with "stop" becomes "milk_stop". The
        // state is also stored at position id in newCharacterState for Close, so id must lie
        // within that list.
        Dictionary<string, string> characterStateDic = DataStatic.player.GetWorkerStateDic();
        if (!characterStateDic.ContainsKey(id.ToString()))
        {
            return;
        }
        List<string> characterState = new List<string>(characterStateDic[id.ToString()].Split('_'));// characterId's state in namely, work _ state
        DataStatic.player.AddWorkerStateDic(id.ToString(), characterState[0] + "_" + state);
        newCharacterState[id] = state;
    }

    private string GetValueInDic(string value, Dictionary<string,string> dic)
    {
        // Reverse lookup that returns the first key whose value matches, e.g. the "work_slot" a
        // character id is indexed under. Returns null when none matches; with duplicate values,
        // enumeration order decides.
        foreach(KeyValuePair<string,string> item in dic)
        {
            if (item.Value.Equals(value))
            {
                return item.Key ;
            }
        }
        return null;
    }

    /// <summary>
    /// 将前一个状态修改为默认,在改变此值之前获取State
    /// </summary>
    private void TurnWorkIdValueToDefault(string work_id, string state)
    {
        // Null means the new character held no slot, so nothing is handed back.
        if (work_id == null)
        {
            return;
        }
        // Parses "work_slot", e.g. "cheese_2", into the work and slot 2. The default id is the
        // slot plus the same offset the Add methods use: 2 + 9 = 11 here.
        List<string> work_identify_list = new List<string>(work_id.Split('_'));
        PlayerChangeItemCom._State currentWork = (PlayerChangeItemCom._State)Enum.Parse(typeof(PlayerChangeItemCom._State) ,work_identify_list[0]);
        int panel_index = int.Parse(work_identify_list[1]);
        int lastState = panel_index;
        AssignPanelCharacterPanelCom APCPC = null;
        // A panel is fetched only when the slot is within its list, but both maps are updated
        // either way.
        switch (currentWork)
        {
            case PlayerChangeItemCom._State.feed:
                if (panel_index <= Fodder.Count)
                {
                    APCPC = Fodder[panel_index - 1].GetComponent<AssignPanelCharacterPanelCom>();
                }
                lastState += 4;
                break;
            case PlayerChangeItemCom._State.milk:
                if (panel_index <= Milk.Count)
                {
                    APCPC = Milk[panel_index - 1].GetComponent<AssignPanelCharacterPanelCom>();
                }
                lastState += 7;
                break;
            case PlayerChangeItemCom._State.cheese:
                if (panel_index <= Cheese.Count)
                {
                    APCPC = Cheese[panel_index - 1].GetComponent<AssignPanelCharacterPanelCom>();
                }
                lastState += 9;
                break;
            case PlayerChangeItemCom._State.egg:
                if (panel_index <= Egg.Count)
                {
                    APCPC = Egg[panel_index - 1].GetComponent<AssignPanelCharacterPanelCom>();
                }
                lastState += 11;
                break;
            case PlayerChangeItemCom._State.fish:
                if (panel_index <= Fisher.Count)
                {
                    APCPC = Fisher[panel_index - 1].GetComponent<AssignPanelCharacterPanelCom>();
                }
                lastState += 13;
                break;
            default:
                break;
        }


        // Points the slot back at its default id, which takes the work with the state ChangePanel
        // passed in.
        DataStatic.player.AddWorkerRoleIndex(currentWork + "_" + panel_index.ToString(), lastState.ToString());
        //将上一个状态也保留下来
        DataStatic.player.AddWorkerStateDic(lastState.ToString(), currentWork + "_" + state);
        // A work with no case leaves Events.None, which is still triggered.
        Events evt = Events.None;
        switch (currentWork)
        {
            case PlayerChangeItemCom._State.feed:
                evt = Events.OnChangeFeederRole;
                break;
            case PlayerChangeItemCom._State.milk:
                evt = Events.OnChangeMilkRole;
                break;
            case PlayerChangeItemCom._State.packed:
                evt = Events.OnChangePackageRole;
                break;
            case PlayerChangeItemCom._State.cheese:
                evt = Events.OnChangeCheeseRole;
                break;
            case PlayerChangeItemCom._State.fish:
                evt = Events.OnChangeFisherRole;
                break;
            case PlayerChangeItemCom._State.egg:
                evt = Events.OnChangeEggRole;
                break;
            default:
                break;
        }
        // Listeners get the slot and default id. A found panel is then re-initialised with the
        // default character, keeping the state it shows.
        EvtDispatcher.Trigger(evt, panel_index, lastState);
        //转换状态
        if (APCPC != null) APCPC.Init(DicStatic.GetCharacterById(lastState), APCPC.GetState(), currentWork);
    }
    /// <summary>
    /// 那到指定班数的位置回避替换
    /// </summary>
    public void AddPanel(List<GameObject> list,PlayerChangeItemCom._State state,int offset) 
    {
        // Generic form of AddMilkPanel. The template is chosen by work, with feed and milk both
        // cloning the blue one. Packed, stop, none or any other work return before anything is
        // added or registered.
        GameObject tempPanel = null;
        switch (state)
        {
            case PlayerChangeItemCom._State.milk:
                tempPanel = GameObject.Instantiate(m_panel.CharacterPanel_blue, m_panel.CharacterPanel_blue.transform.parent);
                break;
            case PlayerChangeItemCom._State.cheese:
                tempPanel = GameObject.Instantiate(m_panel.CharacterPanel_golden, m_panel.CharacterPanel_golden.transform.parent);
                break;
            case PlayerChangeItemCom._State.feed:
                tempPanel = GameObject.Instantiate(m_panel.CharacterPanel_blue, m_panel.CharacterPanel_blue.transform.parent);
                break;
            case PlayerChangeItemCom._State.fish:
                tempPanel = GameObject.Instantiate(m_panel.CharacterPanel_cyan, m_panel.CharacterPanel_cyan.transform.parent);
                break;
            case PlayerChangeItemCom._State.egg:
                tempPanel = GameObject.Instantiate(m_panel.CharacterPanel_purple1, m_panel.CharacterPanel_purple1.transform.parent);
                break;
            case PlayerChangeItemCom._State.packed:
            case PlayerChangeItemCom._State.stop:
            case PlayerChangeItemCom._State.none:
            default:
                return;
        }
        tempPanel.SetActive(true);
        list.Add(tempPanel);
        int currentPanel_index = list.Count;
        string sta = state.ToString();
        //组件
        AssignPanelCharacterPanelCom component = tempPanel.GetComponent<AssignPanelCharacterPanelCom>();
        //models
        Dictionary<string, string> stateDic = DataStatic.player.GetWorkerStateDic();
        Dictionary<string, string> indexDic = DataStatic.player.GetWorkerRoleIndex();
        //回调，用于改变状态
        component.SetRefreashState(RefreshState);
        //找id，用于keyword显示
        //这里的new_CharacterId需要指派一个不存在的数
        int new_CharacterId = currentPanel_index + offset;
        // Default id is slot + offset, e.g. cheese slot 1 with offset 9 is 10. Reuse rules match
        // AddMilkPanel.
        bool isAssigned = false;
        if (indexDic.ContainsKey(sta + "_" + currentPanel_index.ToString()))
        {
            if ((temp = int.Parse(indexDic[sta + "_" + currentPanel_index.ToString()])) != -1)
            {
                if (!stateDic[temp.ToString()].Split('_')[0].Equals(PlayerChangeItemCom._State.player.ToString()))
                {
                    if (new_CharacterId != temp)
                    {
                        new_CharacterId = temp;
                        DataStatic.player.AddWorkerStateDic((currentPanel_index + offset).ToString(), PlayerChangeItemCom._State.none + "_normal");
                    }
                    isAssigned = true;
                }
            }
        }

        if (!isAssigned)
        {
            DataStatic.player.AddWorkerStateDic(new_CharacterId.ToString(), sta + "_normal");
            DataStatic.player.AddWorkerRoleIndex(sta + "_" + currentPanel_index.ToString(), new_CharacterId.ToString());
        }

        // ChangePanel finds this panel's slot with GetIndexInList, so the panel must already be in
        // list.
        ChangePanel(component, new_CharacterId, state);

        // currentPanel_index is the 1-based slot, so only each work's first panel shows the title
        // background.
        if (currentPanel_index == 1) component.ShowTitleBG();
    }
}
