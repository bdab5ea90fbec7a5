/*
 * Quit confirmation dialog. Init gets the QuitPanelCom view, adds a UI mask and wires three
 * buttons. Yes clears pending notifications, saves the player and quits the application. No and
 * Close give tap feedback and close the panel, and its Close override removes the mask.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Deform;
using DG.Tweening;


public class QuitPanel : UIObject
{
    public QuitPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<QuitPanelCom>();
        Mgr.uiMgr.AddMask(this);
        InitEvts();
    }

    private void InitEvts()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
        m_panel.YesBtn.onClick.AddListener(OnClickYesBtn);
        m_panel.NoBtn.onClick.AddListener(OnClickNoBtn);
    }

    private void OnClickYesBtn()
    {
        Mgr.notificationMgr.CleanMessage();
        // The save runs before Application.Quit so progress is written before the app exits.
        DataStatic.player.Save();
        Application.Quit();
    }

    private void OnClickNoBtn()
    {
        OnClickClose();
    }

    private void OnClickClose()
    {
        OnClickButton();
        Mgr.uiMgr.Close<QuitPanel>(true, false);
    }

    void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
