/*
 * Tutorial step that waits delaySec, runs the callback and then marks itself finished; Exit does
 * not stop a pending delay.
 */
using System.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DoSomethingTutorial : BaseTutorial {
    Action callback;
    float delaySec;

    public DoSomethingTutorial(Action cb,float dSec, TutorialPanel pnl) : base(pnl) {
        this.delaySec = dSec;
        this.callback = cb;
    }

    public override void Start() {
        DoCallback();
    }

    async void DoCallback() {
        // Converts seconds to whole milliseconds by truncating, so 0.25 becomes 250.
        await Task.Delay((int)(delaySec * 1000));
        callback();
        isFinish = true;
    }

    public override void Exit() {
        base.Exit();
    }
}
