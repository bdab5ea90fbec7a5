/*
 * Shows a short text tip. It plays a DOTween animation forward, holds for a given time, plays the
 * animation backwards and then closes itself. The static Add is the entry point: it opens the
 * panel through the UI manager, fills the text and schedules the two timed callbacks on
 * SupportBehavior.inst.
 */
using DG.Tweening;
using UnityEngine;
using PririTo;
using UnityEngine.UI;

public class TipPanel : UIObject
{
    public TipPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<TipPanelCom>();
    }

    public void SetTxt(string txt)
    {
        m_panel.InfoTxt.text = txt;
    }
    
    public void DoAnim()
    {
        m_panel.DoTweenAnim.DOPlay();
    }
    
    public void DoBackward()
    {
        m_panel.DoTweenAnim.DOPlayBackwards();
    }

    public override void Close()
    {
        base.Close();
    }


    /// <summary>
    /// For a duration of 2 and a tween of 0.3 seconds, the tip plays forward at 0, backwards at 2
    /// and closes at about 2.3. If SupportBehavior.inst is missing, nothing is scheduled and the
    /// tip stays open.
    /// </summary>
    public static void Add(string txt, float duration)
    {
        TipPanel pnl = Mgr.uiMgr.Add<TipPanel>(true);
        pnl.SetTxt(txt);
        pnl.DoAnim();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.AddCbAfter(duration, () =>
            {
                // These checks make the callback do nothing if the panel or its tween is gone by
                // the time it fires.
                if (pnl != null && pnl.m_panel != null && pnl.m_panel.DoTweenAnim != null)
                {
                    pnl.DoBackward();
                    if (SupportBehavior.inst != null)
                    {
                        SupportBehavior.inst.AddCbAfter(pnl.m_panel.DoTweenAnim.duration, () =>
                        {
                            if (Mgr.uiMgr != null)
                            {
                                Mgr.uiMgr.Close<TipPanel>(true, false);
                            }
                        });
                    }
                }
            });
        }
    }
}
