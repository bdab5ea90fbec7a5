/*
 * A modal prompt that asks whether to turn on notifications. It draws on sort layer 10001 and
 * pauses scaled time while it is open. Yes enables notifications and saves the player data, while
 * No and Close leave the setting untouched. All three paths close the panel through Close, which
 * restores the time scale and removes the mask.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanel : PririTo.UIObject
{
    public NotificationPanelCom m_panel;
    public override int GetCurrentSortLayer()
    {
        return 10001;
    }
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<NotificationPanelCom>();
        Mgr.uiMgr.AddMask(this);
        // Freezes everything driven by scaled time while the prompt is up. Close sets the time
        // scale back to 1, not to whatever value it had before.
        Time.timeScale = 0;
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
        DataStatic.player.SetNotificationEnable(true);
        // Saves right away, so the choice is kept even if the game exits before the next save.
        DataStatic.player.Save();
        OnClickClose();
    }
    private void OnClickNoBtn()
    {
        OnClickClose();
    }
    private void OnClickClose()
    {
        OnClickButton();
        Mgr.uiMgr.Close<NotificationPanel>();
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate();
        Mgr.audioMgr.PlayTap();
    }

    public override void Close()
    {
        Time.timeScale = 1;
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
