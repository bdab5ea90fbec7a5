/*
 * Shows a popup announcing a newly obtained character. Add opens the panel through the UI manager
 * and fills in the localized name and character preview. Confirm closes the panel, then runs any
 * callback set by SetAfterConfirm, and finally broadcasts OnUnlockRole.
 */
using PririTo;
using System;
using UnityEngine;

public class GetCharacterPanel : UIObject
{
    public GetCharacterPanelCom m_panel;
    public Action AfterConfirm;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GetCharacterPanelCom>();
        m_panel.ConfirmBtn.onClick.AddListener(OnClickConfirm);
    }

    public static void Add(int index)
    {
        // The panel is created by the UI manager first, so Init has already bound m_panel and the
        // button before the role is filled in.
        Mgr.uiMgr.Add<GetCharacterPanel>(true).ChangeRoleIndex(index);
    }

    private void ChangeRoleIndex(int index)
    {
        CharacterData characterData = DicStatic.GetCharacterById(index);
        // The localization key is "Worker_" followed by the character's Name field.
        m_panel.NameTxt.text = Mgr.localizationMgr.GetStr("Worker_" + characterData.Name);
        m_panel.playerUICtrl.ChangeRole(index);
    }

    private void OnClickConfirm()
    {
        // The panel closes before the callback and the unlock event, so both run with the popup
        // already gone.
        Mgr.uiMgr.Close<GetCharacterPanel>(true, false);
        if (AfterConfirm != null)
        {
            AfterConfirm();
        }
        EvtDispatcher.Trigger(Events.OnUnlockRole);
    }

    public override void Close()
    {
        base.Close();
    }

    public void SetAfterConfirm(Action action)
    {
        AfterConfirm = action;
    }

    public void SetPosZ(int z)
    {
        m_panel.transform.position = new Vector3(m_panel.transform.position.x,
            m_panel.transform.position.y, z);
    }

}
