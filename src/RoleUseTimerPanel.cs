/*
 * Opens a masked popup that offers a rewarded ad. A watched ad credits extra time to the unlock
 * timer, and the popup closes itself on every outcome.
 */
using UnityEngine;
using PririTo;
using UnityEngine.UI;

/// <summary>
/// UI界面模板
/// </summary>
public class RoleUseTimerPanel : PririTo.UIObject
{
	public RoleUseTimerPanelCom m_panel;

	public override void Init()
	{
		base.Init();		
		m_panel = m_go.GetComponent<RoleUseTimerPanelCom>();

        Mgr.uiMgr.AddMask(this);
        InitEvt();

	}

	public override int GetCurrentSortLayer()
	{
		return 8888;

	}

    // 初始化事件
    private void InitEvt()
    {
        // Close and Cancel share one handler, so both only close the panel.
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
        m_panel.CancelBtn.onClick.AddListener(OnClickClose);
        m_panel.RewardBtn.onClick.AddListener(OnClickReward);
        m_panel.RewardBtn.SetTxt(Mgr.localizationMgr.GetStr("RoleUseTimerPanel_Confirm"));
    }

    void OnClickReward()
    {
     
        OnClickButton();
        int times=DataStatic.player.GetWatchFlashTimes();

        // With a watch count of 2 this yields "lookTimes2_flashrole".
        string adLocation = "lookTimes" + times + "_flashrole";

        // Both branches close the panel, so it closes whether or not the ad was watched; only a
        // watched ad adds time.
        Mgr.adMgr.ShowRewardAD("aduseflashrole", adLocation, (isWatched) =>
        {
            if (isWatched)
            {
                GameObject.FindObjectOfType<UnlockFlashRoleTimerCom>().OnAddTime();
                OnGetClose();
            }
            else
            {
                OnGetClose();
            }
        });
    }

    private void OnGetClose()
    {
        Mgr.uiMgr.Close<RoleUseTimerPanel>(true, false);
    }



    // 点击关闭按钮
    private void OnClickClose()
    {
        OnClickButton();
        Mgr.uiMgr.Close<RoleUseTimerPanel>(true, false);
    }

    private void OnClickButton()
    {

        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }

    /// <summary>
	/// 关闭界面
	/// </summary>
	public override void Close()
    {
        // Removes the mask added in Init before the base close runs.
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
