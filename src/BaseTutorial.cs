/*
 * One tutorial step: Start begins it, IsFinish reports the protected isFinish flag that subclasses
 * set, and Exit undoes Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseTutorial {
    public eTutorialType type;

    public TutorialPanel panel;

    protected bool isFinish;

    public BaseTutorial(TutorialPanel pnl) {
        this.panel = pnl;
    }

    public virtual bool IsFinish() {
        return isFinish;
    }

    public virtual void Start() { }

    public virtual void Exit() { }
}
