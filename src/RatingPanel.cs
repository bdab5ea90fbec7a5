/*
 * Rating prompt dialog. Init gets the RatingPanelCom view, adds a mask, wires five buttons, and
 * shows the "like" page while hiding the five-star page. Yes on either page opens the store
 * listing, marks the popup done and closes. No or Close gives tap feedback, marks it done and
 * closes. Close runs the optional callback before removing the mask.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Deform;
using DG.Tweening;


public class RatingPanel : UIObject
{
    /// <summary>
    /// Android market link built from the running app's identifier when the field is initialised.
    /// </summary>
    public string RATING_URL = $"market://details?id={Application.identifier}";

    public RatingPanelCom m_panel;

    public Action closeAct;

    bool isToBuildInRating = true;

 
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<RatingPanelCom>();
        Mgr.uiMgr.AddMask(this);
        InitEvts();
    }

    private void InitEvts()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
        m_panel.DoYou5StarNoBtn.onClick.AddListener(OnClick5StarNoBtn);
        m_panel.DoYou5StarYesBtn.onClick.AddListener(OnClick5StarYesBtn);
        m_panel.DoYouLikeNoBtn.onClick.AddListener(OnClickLikeNoBtn);
        m_panel.DoYouLikeYesBtn.onClick.AddListener(OnClickLikeYesBtn);
        m_panel.DoYou5StarRootImg.gameObject.SetActive(false);
        m_panel.DoYouLikeRootImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces any earlier callback, so only one closeAct is kept.
    /// </summary>
    public void AddCloseAct(Action act)
    {
        closeAct = act;
    }

    private void OnClickClose()
    {
        OnClickButton();
        DataStatic.playerRecord.RatingPopupSuccess();
        Mgr.uiMgr.Close<RatingPanel>(true,false);
    }

    private void OnClick5StarNoBtn()
    {
        OnClickClose();
    }

    /// <summary>
    /// Unlike OnClickClose, this path plays no vibration or tap sound.
    /// </summary>
    private void OnClick5StarYesBtn()
    {
        Application.OpenURL(RATING_URL);
        DataStatic.playerRecord.RatingPopupSuccess();
        Mgr.uiMgr.Close<RatingPanel>(true, false);
    }

    private void OnClickLikeNoBtn()
    {
        OnClickClose();
    }

    private void OnClickLikeYesBtn()
    {
        OnClick5StarYesBtn();
    }
    void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }

    public override void Close()
    {
        closeAct?.Invoke();
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
