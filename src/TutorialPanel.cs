/*
 * Runs a queue of BaseTutorial steps one after another and drives a masking overlay that
 * highlights a spot on screen. Callers queue steps with ShowTutorial and then call Start. Each
 * frame, OnUpdate (hooked onto SupportBehavior.inst in Init) checks whether the current step
 * reports IsFinish, exits it, and then starts the next step or, after the last one, calls the
 * finish callback. The display methods set the mask material's "_Silder" value, and for a new hole
 * OnHoleAnimFrame steps it down frame by frame.
 */
using DG.Tweening;
using UnityEngine;
using System;
using PririTo;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialPanel : UIObject
{
    public TutorialPanelCom m_panel;

    private List<BaseTutorial> tutorials = new List<BaseTutorial>();
    private int index = 0;
    private BaseTutorial currentTutorial;
    private bool isPlaying;
    private Action finishCb;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<TutorialPanelCom>();
        m_panel.BottomInfoContainer.SetActive(false);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
        }
    }

    public void ShowTutorial(List<BaseTutorial> tutorials, Action cb)
    {
        // Steps are appended rather than replaced, and index is not reset, so a second call
        // continues after the steps already queued.
        this.tutorials.AddRange(tutorials);
        finishCb = cb;
    }

    public void SetTopLayer()
    {
        m_panel.transform.SetAsLastSibling();
        m_panel.GetComponent<Canvas>().sortingOrder = 100;
    }

    public void Start()
    {
        StartCurrent();
    }

    public void Pause()
    {
        isPlaying = false;
    }

    void StartCurrent()
    {
        isPlaying = true;
        // This throws when no steps were queued or all have run, because index is then not below
        // tutorials.Count. Calling Start again after Pause calls Start on the current step once
        // more.
        currentTutorial = tutorials[index];
        currentTutorial.Start();
    }

    public void ShowInfoTxt(string txt)
    {
        m_panel.MaskMaterial.SetInt("_Silder", 0);
        m_panel.NoticeTxt.text = txt;
        // Turns two-character backslash-n sequences in the text into real line breaks.
        m_panel.NoticeTxt.text = m_panel.NoticeTxt.text.Replace("\\n", "\n");
        m_panel.BottomInfoContainer.SetActive(true);
    }
    

    public void SetMaskHoleTo(Vector3 pos, bool showHand = false)
    {
        MoveHoleTo(pos);
        m_panel.MaskMaterial.SetInt("_Silder", 2000);
        StartHoleAnim();
    }

    public void MoveHoleTo(Vector3 pos)
    {
        m_panel.MaskMaterial.SetVector("_Center", pos);
    }
    
    void StartHoleAnim()
    {
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Add(OnHoleAnimFrame);
        }
    }
    
    public void SetClickTarget(GameObject go)
    {
        m_panel.EvtPermeate.SetTarget(go);
    }
    
    /// <summary>
    /// Lowers "_Silder" by 100 per frame until it reaches 200, then unhooks itself. Starting from
    /// 2000, that takes 18 frames of stepping and one final frame that pins 200 and removes the
    /// handler.
    /// </summary>
    void OnHoleAnimFrame()
    {
        int k = m_panel.MaskMaterial.GetInt("_Silder");
        if (k > 200)
        {
            m_panel.MaskMaterial.SetInt("_Silder", k - 100);
            return;
        }
        m_panel.MaskMaterial.SetInt("_Silder", 200);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnHoleAnimFrame);
        }
    }
    
    public void ShowMask(bool flag, bool showHand)
    {
        m_panel.MaskMaterial.SetInt("_Silder", flag ? 0 : 6000);
    }

    void OnUpdate()
    {
        // After the last step currentTutorial is null, so this check stays idle even though
        // isPlaying is still true.
        if (isPlaying && currentTutorial != null && currentTutorial.IsFinish())
        {
            currentTutorial.Exit();
            index++;
            if (index < tutorials.Count)
            {
                StartCurrent();
            }
            else
            {
                OnFinish();
            }
        }
    }

    void OnFinish()
    {
        currentTutorial = null;
        finishCb?.Invoke();
    }
    
    public void ShowInfoContainer(bool flag)
    {
        m_panel.BottomInfoContainer.SetActive(flag);
    }
    
    public void AddTapContinueCb(UnityAction cb)
    {
        m_panel.SkipBtn.onClick.AddListener(cb);
    }

    public void RemoveTapContinueCb(UnityAction cb)
    {
        m_panel.SkipBtn.onClick.RemoveListener(cb);
    }

    public override void Close()
    {
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnHoleAnimFrame);
            // Both handlers are removed, so no frame callback touches the panel after it closes.
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
        base.Close();
    }
}
