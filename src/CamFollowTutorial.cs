/*
 * Tutorial step that shows a text box and eases the main camera's parent toward a target transform
 * on every late update. It ends when the target is destroyed or the event evt fires. If evt is
 * Events.None, it instead ends once cameraAnimSec has counted down. Exit unregisters everything
 * Start registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CamFollowTutorial : BaseTutorial {
    Transform target;
    Vector3 cameraOffset = new Vector3(-30, 40, -30);
    Vector3 cameraAngle = new Vector3(40, 45, 0);
    float cameraSize = 25f;
    Camera camera;

    float cameraAnimSec = 0.5f;

    Events evt;

    private bool isShowUI;
    private string showUIStr = "";
    public Text outTxt;

    public CamFollowTutorial(Transform t, bool showUI, string showUIStrs, Events e, TutorialPanel pnl, Camera cam, float camAnimSec = 0.5f) : base(pnl) {
        this.target = t;
        this.isShowUI = showUI;
        this.showUIStr = showUIStrs;
        this.camera = cam;
        this.evt = e;

        this.outTxt = pnl.m_panel.NoticeTxt;
        this.cameraAnimSec = camAnimSec;
    }

    int clickTime;
    public override void Start() {
        panel.ShowMask(false, false);
        panel.ShowInfoTxt(showUIStr);
        panel.ShowInfoContainer(isShowUI);
        panel.AddTapContinueCb(FinishTxtAnim);
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.m_onLateUpdate.Add(OnLateUpdate);
        EvtDispatcher.AddListener(evt, OnEvt);
    }

    public void FinishTxtAnim() {
        // The first tap is absorbed. Only the second tap, when clickTime is already 1, triggers
        // the skip event, and later taps do nothing.
        if (clickTime == 1)
            EvtDispatcher.Trigger(Events.OnClickTutorialSkip);
        clickTime++;
    }

    /// <summary>
    /// Unity's overloaded null check also catches a destroyed target, which ends the step.
    /// </summary>
    void OnLateUpdate() {
        if (target == null) {
            isFinish = true;
            return;
        }
        ControlCam(target.position);
        if (evt == Events.None) {
            cameraAnimSec -= Time.deltaTime;
            if (cameraAnimSec <= 0) {
                isFinish = true;
            }
        }
    }

    void ControlCam(Vector3 pos) {
        if (Camera.main != null) {
            var camParent = Camera.main.transform.parent;
            if (camParent) {
                // Moves 20% of the remaining distance each frame, so the speed depends on frame
                // rate: a distance of 10 units becomes 8, then 6.4.
                camParent.position = Vector3.Lerp(camParent.position, pos, 0.2f);
            }
        }
    }

    void OnEvt(params object[] args) {
        isFinish = true;
    }

    public override bool IsFinish() {
        return base.IsFinish();
    }

    public override void Exit() {
        panel.RemoveTapContinueCb(FinishTxtAnim);
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.m_onLateUpdate.Remove(OnLateUpdate);
        EvtDispatcher.RemoveListener(evt, OnEvt);
        base.Exit();
    }
}
