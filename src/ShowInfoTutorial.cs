/*
 * Tutorial step that shows txt in the info box and finishes on the first tap of the continue
 * prompt. Exit hides the box and removes the tap callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowInfoTutorial : BaseTutorial {
    public string txt;
    public Text outTxt;

    public ShowInfoTutorial(string infoTxt, TutorialPanel pnl) : base(pnl) {
        this.txt = infoTxt;
        this.outTxt = pnl.m_panel.NoticeTxt;
    }

    public override bool IsFinish() {
        return isFinish;
    }

    public override void Start() {
        panel.ShowInfoTxt(txt);
        panel.ShowInfoContainer(true);
        panel.AddTapContinueCb(FinishTxtAnim);
    }

    public void FinishTxtAnim() {
        isFinish = true;
    }

    public override void Exit() {
        panel.ShowInfoContainer(false);
        panel.RemoveTapContinueCb(FinishTxtAnim);
    }
}
