/*
 * Tutorial step that asks the player to tap a target. Start fetches the target through
 * getTargetFunc, disables the skip button, places the mask hole over the target and listens for
 * evt. Every Update recomputes the position and moves the hole, so the hole tracks a moving
 * target. Each time evt fires, evtFinishFunc decides from the event's arguments whether the step
 * is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickTutorial : BaseTutorial {
    private Events evt;
    private Vector3 screenPosition;
    private Transform clickTarget;
    private Func<object[], bool> evtFinishFunc;
    private Func<Transform> getTargetFunc;
    private bool isUI, showHand;
    private bool isShowTxt;
    private string showTxtText = "";
    public Text outTxt;

    public ClickTutorial(Events evtName, bool ui, bool showTxt, string txt, Func<Transform> tgtFunc, TutorialPanel pnl, Func<object[], bool> evFunc) : base(pnl) {
        this.isShowTxt = showTxt;
        this.showTxtText = txt;
        this.evt = evtName;
        this.evtFinishFunc = evFunc;
        this.getTargetFunc = tgtFunc;
        this.isUI = ui;
        this.outTxt = pnl.m_panel.NoticeTxt;
        this.showHand = true;
    }

    void OnClickContinue() {
    }

    /// <summary>
    /// Projects a point 1.5 units above the target to screen space and moves the origin to the
    /// screen centre; with canvasScale at 1, no scaling is applied. On a 1920x1080 screen, a
    /// projection at (1000, 600) gives (40, 60). Requires a non-null clickTarget.
    /// </summary>
    public void CountScreenPosition() {
        float canvasScale = 1f;
        Camera uiCam = Mgr.uiMgr.GetUICam();
        Camera camera = Camera.main;
        if (uiCam != null && camera != null) {
            Vector3 pos = RectTransformUtility.WorldToScreenPoint(camera, clickTarget.position + new Vector3(0, 1.5f, 0));
            pos = pos - new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            this.screenPosition = pos / canvasScale;
        } else {
            this.screenPosition = Vector3.zero;
        }
    }

    public void CountUIPosition() {
        if (Mgr.uiMgr.Get<TutorialPanel>() != null &&
            Mgr.uiMgr.Get<TutorialPanel>().m_panel != null &&
            clickTarget != null) {
            // InverseTransformVector applies the panel's rotation and scale but not its position.
            this.screenPosition = Mgr.uiMgr.Get<TutorialPanel>().m_panel.transform.InverseTransformVector(clickTarget.position);
        }
    }

    public override void Start() {
        clickTarget = getTargetFunc();
        if (isUI) {
            CountUIPosition();
        } else {
            CountScreenPosition();
        }
        ShowBGImgClick(false);
        panel.SetTopLayer();
        EvtDispatcher.AddListener(evt, OnCallback);
        if (isShowTxt) {
            panel.ShowInfoTxt(showTxtText);
            panel.ShowInfoContainer(true);
            panel.AddTapContinueCb(FinishTxtAnim);
        }
        panel.SetMaskHoleTo(screenPosition, showHand);
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    int clickTime = 0;
    /// <summary>
    /// Only the second tap on the continue prompt, when clickTime is 1, triggers the skip event.
    /// </summary>
    public void FinishTxtAnim() {
        if (clickTime == 1)
            EvtDispatcher.Trigger(Events.OnClickTutorialSkip);
        clickTime++;
    }

    void OnUpdate() {
        if (isUI) {
            CountUIPosition();
        } else {
            CountScreenPosition();
        }
        panel.MoveHoleTo(screenPosition);
    }

    void OnCallback(params object[] args) {
        // This runs on every firing, so a later event whose arguments fail the check sets isFinish
        // back to false.
        isFinish = evtFinishFunc(args);
    }

    public override bool IsFinish() {
        return isFinish;
    }

    void ShowBGImgClick(bool canClick) {
        // Disabling the button and its raycast target stops taps on the background from skipping
        // the step; Exit turns both back on.
        panel.m_panel.SkipBtn.enabled = canClick;
        panel.m_panel.SkipBtn.GetComponent<Image>().raycastTarget = canClick;
    }

    public override void Exit() {
        panel.RemoveTapContinueCb(FinishTxtAnim);
        ShowBGImgClick(true);
        panel.ShowMask(true, false);
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        EvtDispatcher.RemoveListener(evt, OnCallback);
    }
}
