/*
 * Plays a short finger-tap effect at the pointer whenever an OnClickSpeedUp event fires, on a
 * system UI panel whose effect image starts fully transparent; Close removes the listener before
 * closing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PririTo;
using DG.Tweening;

public class FingerEffPanel : UIObject
{
    public FingerEffPanelCom m_panel = null;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<FingerEffPanelCom>();
        isSystemUI = true;
        InitEvts();
        m_panel.FingerEffImg.color = new Color(1, 1, 1, 0);
    }

    public override int GetCurrentSortLayer()
    {
        return 9999;
    }

    private void InitEvts()
    {
        EvtDispatcher.AddListener(Events.OnClickSpeedUp, OnSwipe);
    }
    private void DisposeEvts()
    {
        EvtDispatcher.RemoveListener(Events.OnClickSpeedUp, OnSwipe);
    }

    private void OnSwipe(object[] args)
    {
        Vector3 mousePos = Input.mousePosition;
        // Offsets are measured from the screen centre and divided by Screen.width / 1125 to map
        // pixels onto a 1125-wide layout; for example, on a 2250-pixel-wide screen a tap at x 1500
        // gives an offset of 375 and a local x of 187.5.
        float offsetX = mousePos.x - (Screen.width / 2f);
        float offsetY = mousePos.y - (Screen.height / 2f);
        float rate = Screen.width / 1125f;
        m_panel.FingerEffImg.transform.localPosition = new Vector3(offsetX / rate, offsetY / rate, 0);
        // Killing running tweens first lets a quick second tap restart the effect from alpha 0.2
        // and scale 0.3.
        m_panel.FingerEffImg.DOKill();
        m_panel.FingerEffImg.color = new Color(1, 1, 1, 0.2f);
        m_panel.FingerEffImg.DOFade(0.8f, 0.2f);
        m_panel.FingerEffImg.transform.DOKill();
        m_panel.FingerEffImg.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        m_panel.FingerEffImg.transform.DOScale(0.8f, 0.2f);
        // The fade-out starts after 0.15 s, overlapping the last 0.05 s of the fade-in.
        m_panel.FingerEffImg.DOFade(0, 0.2f).SetDelay(0.15f);
    }

    public override void Close()
    {
        DisposeEvts();
        base.Close();
    }
}
