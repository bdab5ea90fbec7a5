/*
 * Two-button confirmation dialog: the caller sets the texts and the Replace and Cancel callbacks.
 * A click on either button vibrates, plays a tap, closes the dialog, then runs that button's
 * callback. Init adds the mask and the button listeners, and Close removes both.
 */
using System;
using PririTo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerChangeConfirmPanel : UIObject
{
    public PlayerChangeConfirmPanelCom m_panel;
    public Action Replace;
    public Action Cancel;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<PlayerChangeConfirmPanelCom>();
        Mgr.uiMgr.AddMask(this);
        AddListener();
    }
    private void AddListener()
    {
        m_panel.ReplaceBtn.onClick.AddListener(OnClickReplaceBtn);
        m_panel.CancelBtn.onClick.AddListener(OnClickCancelBtn);
    }
    private void RemoveListener()
    {
        m_panel.ReplaceBtn.onClick.RemoveListener(OnClickReplaceBtn);
        m_panel.CancelBtn.onClick.RemoveListener(OnClickCancelBtn);
    }
    private void OnClickReplaceBtn()
    {
        OnClickButton();
        Mgr.uiMgr.Close<PlayerChangeConfirmPanel>(true, false);
        // Called without a null check after the dialog closes, so SetReplace must run before the
        // player can click; the same holds for Cancel and SetCancel.
        Replace();
    }
    private void OnClickCancelBtn()
    {
        OnClickButton();
        Mgr.uiMgr.Close<PlayerChangeConfirmPanel>(true, false);
        Cancel();
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }
    public override void Close()
    {
        base.Close();
        // Undoes Init: the mask and the button listeners are removed together.
        Mgr.uiMgr.CloseMask(this);
        RemoveListener();
    }

    public void SetReplace(Action action)
    {
        Replace = action;
    }

    public void SetCancel(Action action)
    {
        Cancel = action;
    }

    public void SetMainText(string txt)
    {
        m_panel.mainText.text = txt;
    }
    public void SetReplaceText(string txt)
    {
        m_panel.ReplaceText.text = txt;
    }
    public void SetCancelText(string txt)
    {
        m_panel.CancelText.text = txt;
    }
    public string GetMainText()
    {
        return m_panel.mainText.text;
    }
}
