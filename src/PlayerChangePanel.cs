/*
 * Drives the character selection panel. It builds one item per character entry from a template and
 * tracks a pending state for each item alongside its saved state, then commits or discards those
 * pending changes. Init must fetch the panel component before InitCheat builds the items;
 * AddListener then wires the buttons and dispatcher events that Close later removes. StateTemp
 * holds pending state names by item position: OnClickCharacter edits it, and OnClickSaveChange
 * writes it to player data and triggers worker role events. The unlock button is rebuilt for the
 * selected character from its UnlockConsume pair and routes to a reward ad, a no-ads offer or a
 * coin purchase confirmation.
 */
using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerChangePanel : UIObject
{
    public PlayerChangePanelCom m_panel;
    private int CharacterNum;
    /// <summary>
    /// Items in the same order as datas, so one position indexes datas, Character, StateTemp and
    /// _StateTemp alike.
    /// </summary>
    private List<PlayerChangeItemCom> Character;
    private bool IsNeedSave;
    /// <summary>
    /// Pending state names per item, compared against each item's State to detect unsaved changes.
    /// </summary>
    private List<string> StateTemp;
    /// <summary>
    /// Second part of each saved worker-state value; it is reset to "normal" whenever a change is
    /// saved.
    /// </summary>
    private List<string> _StateTemp;
    private int currentId;
    private int defaultId;
    private List<CharacterData> datas;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<PlayerChangePanelCom>();
        Mgr.uiMgr.AddMask(this);
        InitData();
        InitCheat();
        AddListener();
    }
    private void InitData()
    {
        IsNeedSave = false;
        Character = new List<PlayerChangeItemCom>();
        StateTemp = new List<string>();
        _StateTemp = new List<string>();
    }
    /// <summary>
    /// End of the timed window shown by loadingText, stored through DataStatic.shop so it is read
    /// back each time the panel opens.
    /// </summary>
    private DateTime doubleRevenueEndTime;
    private void InitCheat()
    {
        datas = DicStatic.GetAllCharacter();
        doubleRevenueEndTime = DataStatic.shop.GetPlayerWatchTime();

        var unlocked = DataStatic.player.GetUnlockRoleList();
        var states = DataStatic.player.GetWorkerStateDic();
        CharacterNum = datas.Count;
        for (int i = 0; i < CharacterNum; i++)
        {
            GameObject obj = GameObject.Instantiate(m_panel.CharacterItem, m_panel.HorizonLygp.transform);
            obj.transform.localScale = m_panel.CharacterItem.transform.localScale;
            obj.name = "Character" + i;
            obj.gameObject.SetActive(true);
            Character.Add(obj.GetComponent<PlayerChangeItemCom>());
        }
        // The template is destroyed after cloning, so InitCheat can only build items once per
        // panel instance.
        GameObject.Destroy(m_panel.CharacterItem);
        for (int j = 0; j < datas.Count; j++)
        {
            // Only entries with Type below 2 are shown; the others get placeholder pending values
            // so StateTemp and _StateTemp stay index-aligned with Character.
            if (datas[j].Type < 2)
            {
                Character[j].Id = datas[j].Id;
                Character[j].IsUnlock = unlocked.Contains(j);
                Character[j].ChangeCharacter();
                if (!Character[j].IsUnlock)
                {
                    Character[j].AddLock();
                    Character[j].transform.SetAsLastSibling();
                }
                else
                {
                    Character[j].Unlock();
                }
                // The saved value has the form state_suffix, e.g. "player_normal" gives StateTemp
                // "player" and _StateTemp "normal"; the state part must parse as a _State name or
                // Enum.Parse throws.
                var th = new List<string>(states[Character[j].Id.ToString()].Split('_'));
                StateTemp.Add(th[0]);
                _StateTemp.Add(th[1]);
                Character[j].ChangeState((PlayerChangeItemCom._State)Enum.Parse(typeof(PlayerChangeItemCom._State), StateTemp[j]));
                // The saved player moves to the front of the row, becomes the current role index,
                // and fills the preview and the introduction.
                if (Character[j].State == PlayerChangeItemCom._State.player)
                {
                    DataStatic.player.SetCurRoleIndex(j);
                    Character[j].transform.SetSiblingIndex(0);
                    ChangeRoleIndex(Character[j].Id);
                    ChangeIntroduce(Character[j].Id);
                    Character[j].ChangeBg(PlayerChangeItemCom._Bg.yellow);
                }
            }
            else
            {
                Character[j].transform.SetAsLastSibling();
                Character[j].gameObject.SetActive(false);
                StateTemp.Add("none");
                _StateTemp.Add("normal");
            }
        }
        // Collects the locked visible items so they can be reordered at the end of the row.
        var transforms = new List<PlayerChangeItemCom>();
        for (int k = 0; k < Character.Count; k++)
        {
            if (datas[k].Type < 2 && !Character[k].IsUnlock)
            {
                var t = DicStatic.GetCharacterById(Character[k].Id).UnlockConsume;
                var consumes = new List<int>(t);
                transforms.Add(Character[k]);
            }
        }
        // Both comparers put entries whose UnlockConsume[0] isn't 3 ahead of those that are, and
        // order the 3 entries by ascending UnlockConsume[1]. For example, targets 5, 2 and a coin
        // entry sort as coin, 2, 5. Moving each one to last sibling in that order appends them
        // after the unlocked items.
        transforms.Sort(CompCharacterVideoId);
        transforms.Sort(CompCharacterComsumeId);
        for (int l = 0; l < transforms.Count; l++)
        {
            transforms[l].transform.SetAsLastSibling();
        }

        // The layout is rebuilt before the scroll reset so the content width includes the new
        // items; position 0 shows the left end.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_panel.HorizonLygp.rectTransform());
        m_panel.CharactListRootSRct.horizontalNormalizedPosition = 0f;

        // OnUpdate is hooked here and unhooked in Close.
        SupportBehavior.inst.m_onLateUpdate.Add(OnUpdate);
    }
    private int CompCharacterVideoId(PlayerChangeItemCom a, PlayerChangeItemCom b)
    {
        var industA = DicStatic.GetCharacterById(a.Id).UnlockConsume;
        var industB = DicStatic.GetCharacterById(b.Id).UnlockConsume;
        var na = new List<int>(industA);
        var nb = new List<int>(industB);
        if (na[0] != 3) return nb[0] != 3 ? 0 : -1;
        if (nb[0] != 3) return 1;

        int A = na[1];
        int B = nb[1];
        if (A.CompareTo(B) != 0)
            return A.CompareTo(B);
        return 0;
    }
    private int CompCharacterComsumeId(PlayerChangeItemCom a, PlayerChangeItemCom b)
    {
        var industA = DicStatic.GetCharacterById(a.Id).UnlockConsume;
        var industB = DicStatic.GetCharacterById(b.Id).UnlockConsume;
        var na = new List<int>(industA);
        var nb = new List<int>(industB);
        if (na[0] != 3) return nb[0] != 3 ? 0 : -1;
        if (nb[0] != 3) return 1;
        return CompCharacterVideoId(a, b);
    }
    private void AddListener()
    {
        m_panel.UnlockButton.onClick.AddListener(OnClickUnlockButton);
        m_panel.CloseBtn.onClick.AddListener(OnClickCloseBtn);
        EvtDispatcher.AddListener(Events.OnUnlockRole, OnUnlockRole);
        EvtDispatcher.AddListener(Events.OnClickCharacter, OnClickCharacter);
        EvtDispatcher.AddListener(Events.OnClickSaveChange, OnClickSaveChange);
    }
    private void RemoveListener()
    {
        m_panel.UnlockButton.onClick.RemoveListener(OnClickUnlockButton);
        m_panel.CloseBtn.onClick.RemoveListener(OnClickCloseBtn);
        EvtDispatcher.RemoveListener(Events.OnUnlockRole, OnUnlockRole);
        EvtDispatcher.RemoveListener(Events.OnClickCharacter, OnClickCharacter);
        EvtDispatcher.RemoveListener(Events.OnClickSaveChange, OnClickSaveChange);
    }

    float checkGap = 1f;
    float lastCheckTime = 0f;
    /// <summary>
    /// Runs RefreshBtns at most once per checkGap seconds of game time; the first run happens once
    /// Time.time passes 1.
    /// </summary>
    void OnUpdate()
    {
        if (Time.time - checkGap > lastCheckTime)
        {
            lastCheckTime = Time.time;
            RefreshBtns();
        }
    }
    void RefreshBtns()
    {
        m_panel.loadingTimeBg.SetActive(GetLastSec() > 0);
        if (GetLastSec() > 0)
            m_panel.loadingText.text = GetLastDoubleRevenueTimeStr();
        else
            m_panel.loadingText.text = "";
    }

    string GetLastDoubleRevenueTimeStr()
    {
        return TimeUtils.GetTimeStrExact(GetLastSec(), false);
    }

    /// <summary>
    /// Seconds left until doubleRevenueEndTime, clamped at 0 so an end time in the past hides
    /// loadingTimeBg and clears the text.
    /// </summary>
    float GetLastSec()
    {
        return Mathf.Max(0f, (float)(doubleRevenueEndTime - DateTime.Now).TotalSeconds);
    }

    /// <summary>
    /// Closing and re-adding rebuilds the whole list, so newly unlocked roles show as unlocked.
    /// </summary>
    private void OnUnlockRole(params object[] args)
    {
        Mgr.uiMgr.Close<PlayerChangePanel>(true, false);
        Mgr.uiMgr.Add<PlayerChangePanel>(true);
    }
    /// <summary>
    /// Only items whose pending state differs from their current State are touched.
    /// </summary>
    private void OnClickSaveChange(params object[] args)
    {
        for (int i = 0; i < Character.Count; i++)
        {
            if (Character[i].State != (PlayerChangeItemCom._State)Enum.Parse(typeof(PlayerChangeItemCom._State), StateTemp[i]))
            {
                // A character moving into a worker state (not player or none, and not the first
                // item) looks up the worker slot holding its index. That key has the form
                // type_slot, e.g. "milk_1" triggers OnChangeMilkRole with 1 and 8.
                if (Character[i].State != PlayerChangeItemCom._State.player && Character[i].State != PlayerChangeItemCom._State.none && i != 0)
                {
                    string th = GetValueInDic(i.ToString(), DataStatic.player.GetWorkerRoleIndex());
                    var ths = new List<string>(th.Split('_'));
                    var workIndex = int.Parse(ths[1]);
                    var workType = ths[0];
                    if (workType == "feed")
                        EvtDispatcher.Trigger(Events.OnChangeFeederRole, workIndex, (4 + workIndex));
                    if (workType == "milk")
                        EvtDispatcher.Trigger(Events.OnChangeMilkRole, workIndex, (7 + workIndex));
                    if (workType == "cheese")
                        EvtDispatcher.Trigger(Events.OnChangeCheeseRole, workIndex, (9 + workIndex));
                    if (workType == "egg")
                        EvtDispatcher.Trigger(Events.OnChangeEggRole, workIndex, (11 + workIndex));
                    if (workType == "fish")
                        EvtDispatcher.Trigger(Events.OnChangeFisherRole, workIndex, (13 + workIndex));
                }
                // The saved value is rebuilt as the pending state plus "_normal", then applied to
                // the item.
                _StateTemp[i] = "normal";
                DataStatic.player.AddWorkerStateDic(Character[i].Id.ToString(), StateTemp[i] + "_" + _StateTemp[i]);
                Character[i].State = (PlayerChangeItemCom._State)Enum.Parse(typeof(PlayerChangeItemCom._State), StateTemp[i]);
                Character[i].ChangeState(Character[i].State);
            }
        }
        // This second pass runs after all states are applied, so the current role index follows
        // the item that ended up as player.
        for (int i = 0; i < Character.Count; i++)
        {
            if (Character[i].State == PlayerChangeItemCom._State.player)
            {
                DataStatic.player.SetCurRoleIndex(i);
            }
        }
    }
    /// <summary>
    /// Reverse lookup: returns the first key whose value equals value, or null when none matches.
    /// </summary>
    string GetValueInDic(string value, Dictionary<string, string> dic)
    {
        foreach (var kv in dic)
        {
            if (kv.Value.Equals(value))
            {
                return kv.Key;
            }
        }
        return null;
    }
    private void OnClickCharacter(params object[] args)
    {
        // args[0] is used both as the character id and as the position in Character.
        int id = (int)args[0];
        currentId = id;
        ChangeUnlockButton(id);
        for (int i = 0; i < Character.Count; i++)
        {
            // Selecting an unlocked character makes it the pending player and demotes any other
            // pending player to none; other pending states are kept.
            if (Character[id].IsUnlock)
            {
                if (id == i)
                {
                    Character[i].ChangeBg(PlayerChangeItemCom._Bg.yellow);
                    ChangeRoleIndex(id);
                    ChangeIntroduce(id);
                    StateTemp[i] = PlayerChangeItemCom._State.player.ToString();
                }
                else
                {
                    Character[i].ChangeBg(PlayerChangeItemCom._Bg.blue);
                    if (StateTemp[i] == PlayerChangeItemCom._State.player.ToString())
                    {
                        StateTemp[i] = PlayerChangeItemCom._State.none.ToString();
                    }
                }
            }
            else
            {
                // Selecting a locked character previews it, but resets every pending state back to
                // that item's current State, dropping unsaved choices.
                if (id == i)
                {
                    Character[i].ChangeBg(PlayerChangeItemCom._Bg.yellow);
                    ChangeRoleIndex(id);
                    ChangeIntroduce(id);
                }
                else
                {
                    Character[i].ChangeBg(PlayerChangeItemCom._Bg.blue);
                }
                StateTemp[i] = Character[i].State.ToString();
            }
        }
    }
    //更改展示的形象
    private void ChangeRoleIndex(int index)
    {
        m_panel.playerUICtrl.ChangeRole(index);
    }
    //更改介绍
    private void ChangeIntroduce(int index)
    {
        // index is treated as a character id. The introduction key is the character Name plus
        // "_Introduction", and escaped \n sequences become real line breaks.
        var ls = DicStatic.GetCharacterById(index);
        var des = Mgr.localizationMgr.GetStr(ls.Name + "_Introduction");
        m_panel.IntroduceTxt.text = des;
        m_panel.IntroduceTxt.text = m_panel.IntroduceTxt.text.Replace("\\n", "\n");

        var skills = ls.SkillDes;
        // SkillDes "0" hides both ability rows. Otherwise the localized text is split on '&' and
        // only the first two parts are shown, e.g. "A&B" fills both rows while "A" hides the
        // second.
        if (skills != "0")
        {
            var sk = Mgr.localizationMgr.GetStr(skills).Split('&');
            var skill = new List<string>(sk);
            for (int i = 0; i < skill.Count; i++)
            {
                if (i == 0)
                {
                    m_panel.Ability01Img.gameObject.SetActive(true);
                    m_panel.DescribeTxt01.text = skill[0];
                    m_panel.Ability02Img.gameObject.SetActive(false);
                }
                if (i == 1)
                {
                    m_panel.Ability02Img.gameObject.SetActive(true);
                    m_panel.DescribeTxt02.text = skill[1];
                }
            }

        }
        else
        {
            m_panel.Ability01Img.gameObject.SetActive(false);
            m_panel.Ability02Img.gameObject.SetActive(false);
        }


        // Rebuilds the parent layout so the container resizes to the new text immediately.
        var verticalLayout = m_panel.IntroduceTxt.transform.parent.GetComponent<HorizontalOrVerticalLayoutGroup>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(verticalLayout.rectTransform());
    }

    /// <summary>
    /// Hides the button for unlocked or default-unlocked characters and for consume types 5, 10 and
    /// 11. Otherwise t[0] picks the button mode and t[1] the amount shown in number.
    /// </summary>
    public void ChangeUnlockButton(int id)
    {
        var unlock = DataStatic.player.GetUnlockRoleList();
        m_panel.Alter.SetActive(false);
        if (unlock.Contains(id) || DicStatic.GetCharacterById(id).DefaultUnlock == 1)
        {
            m_panel.UnlockButton.gameObject.SetActive(false);
            return;
        }
        m_panel.UnlockButton.gameObject.SetActive(true);
        var industry = DicStatic.GetCharacterById(id).UnlockConsume;
        var t = new List<int>(industry);
        if (t[0] == 5 || t[0] == 10 || t[0] == 11)
        {
            m_panel.UnlockButton.gameObject.SetActive(false);
            return;
        }
        bool flag;
        // flag decides whether the button is interactable; ShowAlter may also show the alter text.
        flag = ShowAlter(t[0], t[1]);
        m_panel.number.text = t[1].ToString();
        switch (t[0])
        {
            case 3:
                {
                    m_panel.Reward.SetActive(true);
                    var times = DataStatic.shop.GetPlayerTimes();
                    // The counter shows times/target while more than one watch remains, e.g. 2 of
                    // 5 shows "2/5" and 4 of 5 shows "Free".
                    if ((t[1] - times) > 1)
                    {
                        m_panel.watchText.text = times.ToString() + "/" + t[1].ToString();
                    }
                    else
                    {
                        m_panel.watchText.text = "Free";
                    }
                    break;
                }
            case 4:
                {
                    m_panel.Reward.SetActive(false);
                    m_panel.NoAd.SetActive(true);
                    break;
                }
            default:
                {
                    m_panel.Reward.SetActive(false);
                    m_panel.NoAd.SetActive(false);
                    m_panel.UnlockButton.onClick.AddListener(OnClickUnlockButton);
                    break;
                }
        }

        m_panel.grayImg.gameObject.SetActive(!flag);
        m_panel.UnlockButton.interactable = flag;
        // All listeners are cleared here, so the click handler added below is the only one left on
        // the button.
        m_panel.UnlockButton.onClick.RemoveAllListeners();
        switch (t[0])
        {
            case 3:
                {
                    m_panel.UnlockButton.onClick.AddListener(RewardVideo);
                    break;
                }
            case 4:
                {
                    m_panel.UnlockButton.onClick.AddListener(delegate
                    {
                        Mgr.uiMgr.Add<NoADPanel>(true);
                        Mgr.uiMgr.Get<NoADPanel>().setPosZ(-700f);
                    });
                    break;
                }
            default:
                {
                    m_panel.UnlockButton.onClick.AddListener(OnClickUnlockButton);
                    break;
                }
        }
    }

    void RewardVideo()
    {
        // Ignored while the timed window is still running.
        if (GetLastSec() > 0)
            return;

        Mgr.adMgr.ShowRewardAD("adunlockrole", "addwatchroletimes", (isWatched) =>
        {
            if (isWatched)
            {
                // The window starts from now, or from the current end if that is still ahead, plus
                // 90 seconds. The stored value is read back so the local copy matches what the
                // shop data keeps.
                doubleRevenueEndTime = (doubleRevenueEndTime < DateTime.Now ? DateTime
                    .Now : doubleRevenueEndTime).AddSeconds(90);
                DataStatic.shop.SetPlayerWatchTime(doubleRevenueEndTime);
                doubleRevenueEndTime = DataStatic.shop.GetPlayerWatchTime();


                var times = DataStatic.shop.GetPlayerTimes() + 1;

                DataStatic.shop.SetPlayerTimes(times);
                // After the watch count goes up, every entry with UnlockConsume[0] of 3 whose
                // target is reached gets unlocked, not only the selected one.
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i].UnlockConsume.Length > 1 && datas[i].UnlockConsume[0] == 3 && times >= datas[i].UnlockConsume[1])
                    {
                        DataStatic.player.AddUnlockRoleList(datas[i].Id);
                    }
                }
                if (Mgr.uiMgr.Get<GetCharacterPanel>() != null)
                {
                    Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                }
                var t = new List<int>(DicStatic.GetCharacterById(currentId).UnlockConsume);
                if (t[1] - times > 1)
                {
                    m_panel.watchText.text = times.ToString() + "/" + t[1].ToString();
                }
                else
                {
                    m_panel.watchText.text = "Free";
                }

                RefreshBtns();
            }
        });
    }

    /// <summary>
    /// Returns whether the unlock can proceed. Types 1 and 2 need coins of at least resume, e.g.
    /// coin 80 against 100 gives false. Type 2 also fails without an active ChickenLandCtrl, and
    /// other types always return true.
    /// </summary>
    bool ShowAlter(int UR, int resume)
    {
        if (UR == 2)
        {
            var lc = GameObject.FindObjectOfType<ChickenLandCtrl>();
            if (lc == null || !lc.gameObject.activeSelf)
            {
                SetAlterTxt("<color=#E9DD7F><size=30>* You need to unlock</size> \n<size=30>the Chicken Ring first.</size></color>");
                return false;
            }
        }
        else if (UR == 4)
        {
            SetAlterTxt("<size=30><color=#E9DD7F>* Unlocked from the No ADs Gift Pack</color></size>");
        }
        return (UR != 2 && UR != 1) || !(DataStatic.player.GetCoin() < resume);
    }
    private void OnClickCloseBtn()
    {
        OnClickButton();
        // Any item whose pending state differs from its State opens the confirmation panel instead
        // of closing; Replace saves and Cancel discards by closing.
        for (int i = 0; i < Character.Count; i++)
        {
            if (Character[i].State.ToString() != StateTemp[i])
            {
                Mgr.uiMgr.Add<PlayerChangeConfirmPanel>(true);
                var item = Mgr.uiMgr.Get<PlayerChangeConfirmPanel>();
                // The extra tip is appended only when the selected character's saved state is not
                // none.
                if (DataStatic.player.GetWorkerStateDic()[currentId.ToString()].Split('_')[0] != "none")
                    item.SetMainText(item.GetMainText() + "\n" + string.Format(Mgr.localizationMgr.GetStr("PlayerChangePanel_Tip"), Mgr.localizationMgr.GetStr("Worker_" + DicStatic.GetCharacterById(currentId).Name)));
                item.SetReplace(Replace);
                item.SetCancel(Cancel);
                return;
            }
        }
        Mgr.uiMgr.Close<PlayerChangePanel>(true, false);
    }
    private void OnClickUnlockButton()
    {
        Mgr.uiMgr.Add<PlayerChangeConfirmPanel>(true);
        var item = Mgr.uiMgr.Get<PlayerChangeConfirmPanel>();
        item.SetMainText(Mgr.localizationMgr.GetStr("PlayerChangeConfirmPanel_UnlockMain"));
        item.SetReplaceText(Mgr.localizationMgr.GetStr("PlayerChangeConfirmPanel_Unlock"));
        item.SetCancel(OnClickCancelButton);
        item.SetReplace(OnClickReplaceButton);
    }
    private void OnClickReplaceButton()
    {
        var Ischaracter = DicStatic.GetCharacterById(currentId);
        // Deducts UnlockConsume[1] coins, records the unlock and then refreshes the button for
        // currentId.
        int cash = Ischaracter.UnlockConsume[1];
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - cash, false, Vector3.zero, false);
        DataStatic.player.AddUnlockRoleList(currentId);
        Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
        Mgr.uiMgr.Get<PlayerChangePanel>().ChangeUnlockButton(currentId);
    }

    private void OnClickCancelButton()
    {
        Mgr.uiMgr.Close<PlayerChangeConfirmPanel>(true, false);
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }
    /// <summary>
    /// Removes the mask, the late update hook and the listeners, so dispatcher events and OnUpdate
    /// stop reaching this closed instance.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Mgr.uiMgr.CloseMask(this);
        SupportBehavior.inst.m_onLateUpdate.Remove(OnUpdate);
        RemoveListener();
    }

    public void Replace()
    {
        // Saves through the OnClickSaveChange event before closing, which relies on this panel's
        // handler still being registered.
        EvtDispatcher.Trigger(Events.OnClickSaveChange);
        Mgr.uiMgr.Close<PlayerChangePanel>(true, false);
    }

    public void Cancel()
    {
        Mgr.uiMgr.Close<PlayerChangePanel>(true, false);
    }

    public void SetAlterTxt(string text)
    {
        m_panel.Alter.gameObject.SetActive(true);
        m_panel.AlterTxt.text = text;
    }
}
