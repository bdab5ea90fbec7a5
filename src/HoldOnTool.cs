using UnityEngine;

/// <summary>
/// Delays the readiness of another manager: IsInited is true only after holdSec has passed since
/// Init and the wrapped manager reports itself initialized. Init does not initialize the wrapped
/// manager.
/// </summary>
public class HoldOnTool : IMgr {
    float holdSec;
    bool isInited;
    IMgr targetMgr;

    /// <summary>
    /// 忍耐工具
    /// 指定一個時間讓長到此時間才Ready
    /// </summary>
    public HoldOnTool(float sec, IMgr target) {
        this.holdSec = sec;
        targetMgr = target;
    }

    public void Init() {
        SupportBehavior.inst.AddCbAfter(holdSec, () => {
            isInited = true;
        }, true);
    }

    public bool IsInited() {
        return isInited && targetMgr.IsInited();
    }

    public bool CanSkip() {
        return false;
    }

    public void Dispose() {
    }
}
