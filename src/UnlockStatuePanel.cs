/*
 * Shows the statue-unlock popup, choosing its title, name and icon from player data when Init
 * runs. On confirm it closes and then runs an optional AfterConfirm action.
 */
using DG.Tweening;
using UnityEngine;
using System;
using PririTo;
using UnityEngine.UI;

public class UnlockStatuePanel : UIObject
{
    public UnlockStatuePanelCom m_panel;
    public Action AfterConfirm;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<UnlockStatuePanelCom>();
        InitEvt();
        InitData();
    }

    public void InitEvt()
    {
        m_panel.ConfirmBtn.onClick.AddListener(OnClickConfirm);
    }

    private void InitData()
    {
        var index = DataStatic.player.GetUnlockStatueIndex();
        // For unlock index 1 the popup presets AfterConfirm to raise OnFirstUnlockLevelUp; a later
        // SetAfterConfirm call replaces that action.
        if (index == 1)
        {
            SetAfterConfirm(()=>
            {
                EvtDispatcher.Trigger(Events.OnFirstUnlockLevelUp,10001);
            });
        }
        if (DataStatic.player.GetUnlockStatue())
        {
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("UnlockStatuePanel_Title2");
            m_panel.NameTxt.text = Mgr.localizationMgr.GetStr("UnlockStatuePanel_Name2");
        }
        else
        {
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("UnlockStatuePanel_Title1");
            m_panel.NameTxt.text = Mgr.localizationMgr.GetStr("UnlockStatuePanel_Name1");
        }
        // Every icon is hidden first so that exactly one, or none, stays visible.
        for (var i = 0; i < m_panel.IconRoot.childCount; i++)
        {
            m_panel.IconRoot.GetChild(i).gameObject.SetActive(false);
        }
        // The index counts from 1, so index 3 shows child 2. An index above the child count leaves
        // every icon hidden.
        if (index - 1 < m_panel.IconRoot.childCount)
        {
            m_panel.IconRoot.GetChild(index - 1).gameObject.SetActive(true);
        }
    }
    
    private void OnClickConfirm()
    {
        // The popup is closed before AfterConfirm runs. The action is read from this object's
        // field, so it is still available after the close.
        Mgr.uiMgr.Close<UnlockStatuePanel>(true,false);
        
        if (AfterConfirm != null)
        {
            AfterConfirm();
        }
    }
    
    public void SetAfterConfirm(Action action)
    {
        AfterConfirm = action;
    }

    public override void Close()
    {
        base.Close();
    }
}
