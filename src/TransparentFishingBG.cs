/*
 * Full-screen backdrop for fishing whose button asks the player to confirm stopping. A click opens
 * a PlayerChangeConfirmPanel with localized texts. Choosing Yes closes this backdrop and raises
 * OnFishingStop, while Continue runs an empty callback.
 */
using DG.Tweening;
using UnityEngine;
using PririTo;
using UnityEngine.UI;
using UnityEngine.Events;

public class TransparentFishingBG : UIObject
{
    public TransparentFishingBGCom m_panel;

    public override void Init()
    {
        base.Init();
        SetCurrentSortLayer(-1);
        m_panel = m_go.GetComponent<TransparentFishingBGCom>();
        init();
    }

    private void init()
    {
        m_panel.button.onClick.AddListener(OnClickButton);
    }

    private void OnClickButton()
    {
        Mgr.uiMgr.Add<PlayerChangeConfirmPanel>(true);
        // Add is followed by Get so that the setters below act on the panel instance the manager
        // holds.
        var panel = Mgr.uiMgr.Get<PlayerChangeConfirmPanel>();
        panel.SetMainText(Mgr.localizationMgr.GetStr("PlayerChangeConfirmPanel_FishTip"));
        panel.SetReplaceText(Mgr.localizationMgr.GetStr("Common_Yes"));
        panel.SetCancelText(Mgr.localizationMgr.GetStr("Common_Continue"));
        panel.SetReplace(()=>
        {
            Mgr.uiMgr.Close<TransparentFishingBG>(true, false);
            EvtDispatcher.Trigger(Events.OnFishingStop);
        });
        panel.SetCancel(()=>
        {
        });
    }

    public override void Close()
    {
        base.Close();
    }
}
