/*
 * Wait panel that registers itself as a UI mask through the UI manager on Init and releases that
 * mask before its base Close runs.
 */
using DG.Tweening;
using UnityEngine;
using PririTo;
using UnityEngine.UI;

public class WaitingPanel : UIObject
{
    public WaitingPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<WaitingPanelCom>();
        Mgr.uiMgr.AddMask(this);
    }
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }

}
