/*
 * On/off switch: each button click flips isEnable, then Refresh tweens the background colour and
 * the knob position over 0.5 seconds and passes the new state to toggleCallback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIToggleCom : MonoBehaviour {
    public bool isEnable = true;
    public GameObject button;
    public Image bgImg;
    public Color disable, enable;
    public Vector3 disableVec, enableVec;
    public Button btn;

    public Action<bool> toggleCallback;

    /// <summary>
    /// Start does not call Refresh, so the first visuals come from the scene until the first toggle
    /// or SetEnable.
    /// </summary>
    void Start() {
        btn.onClick.AddListener(Toggle);
    }

    void OnDestroy() {
        btn.onClick.RemoveListener(Toggle);
    }

    public void Toggle() {
        isEnable = !isEnable;
        Refresh();
    }

    /// <summary>
    /// Refreshes and calls back even when flag equals the current state.
    /// </summary>
    public void SetEnable(bool flag) {
        this.isEnable = flag;
        Refresh();
    }

    void Refresh() {
        var color = isEnable ? enable : disable;
        var pos = isEnable ? enableVec : disableVec;
        bgImg.DOColor(color, 0.5f);
        button.transform.DOLocalMove(pos, 0.5f);
        if(toggleCallback != null) {
            toggleCallback(isEnable);
        }
    }
}
