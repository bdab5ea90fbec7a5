/*
 * Shows a 0 to 1 progress value on the fg image, either through its fillAmount or by resizing its
 * rect along one axis from a pivot at the starting edge. SetProgress sets the target and flashes
 * the bar. With smooth at 0 the new value applies at once; otherwise Update eases the size toward
 * the target each frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UGUIProgressBarCom : MonoBehaviour {
    public float smooth;
    public Image fg;
    public Color tweenColor = Color.blue;
    public Color origColor = Color.blue;
    public Image bg;

    public float fgHeight, fgWidth;
    public float targetProgress; // 進度
    public float currentProgress;
    public eProgressDirection directionType;
    public bool isFill;

    void Awake() {
        origColor = fg.color;
        // The highlight colour lies 70% of the way from fg's colour to white, with alpha
        // unchanged, so (0.2, 0.4, 0.6) becomes (0.76, 0.82, 0.88).
        tweenColor = (Color.white - fg.color) * 0.7f + fg.color;
    }

    void Start() {
        InitBG();
        InitFG();
    }

    void InitBG() {
        if (fgWidth == 0)
            fgWidth = fg.rectTransform.rect.width;
        if (fgHeight == 0)
            fgHeight = fg.rectTransform.rect.height;
    }

    void InitFG() {
        var origPos = fg.rectTransform.localPosition;
        // Putting the pivot on the starting edge makes sizeDelta changes grow the bar away from
        // that edge.
        if (directionType == eProgressDirection.Horizontal_LeftToRight) {
            fg.rectTransform.pivot = new Vector2(0, 0.5f);
        } else if (directionType == eProgressDirection.Horizontal_RightToLeft) {
            fg.rectTransform.pivot = new Vector2(1, 0.5f);
        } else if (directionType == eProgressDirection.Vertical_BottomToTop) {
            fg.rectTransform.pivot = new Vector2(0.5f, 0);
        } else if (directionType == eProgressDirection.Vertical_TopToBottom) {
            fg.rectTransform.pivot = new Vector2(0.5f, 1f);
        }
    }

    public virtual void SetProgress(float v) {
        // Rounds to two decimals through a string round trip and then clamps: 0.456 becomes 0.46,
        // 1.3 becomes 1 and negative values become 0.
        targetProgress = Mathf.Clamp(float.Parse(v.ToString("0.00")), 0, 1);
        if (currentProgress != targetProgress) {
            // Kills running tweens on fg without completing them, then flashes the highlight
            // colour, which fades back over 0.7 seconds.
            fg.DOKill(false);
            fg.color = tweenColor;
            fg.DOColor(origColor, 0.7f);
        }
        if (smooth == 0) {
            var sizeDelta = fg.rectTransform.sizeDelta;
            if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight) {
                if (isFill) {
                    fg.fillAmount = targetProgress;
                } else {
                    fg.rectTransform.sizeDelta = new Vector2(fgWidth * targetProgress, sizeDelta.y);
                }
            } else if (directionType == eProgressDirection.Vertical_BottomToTop || directionType == eProgressDirection.Vertical_TopToBottom) {
                if (isFill) {
                    fg.fillAmount = targetProgress;
                } else {
                    fg.rectTransform.sizeDelta = new Vector2(sizeDelta.x, fgHeight * targetProgress);
                }
            }
            currentProgress = targetProgress;
        }
    }

    void Update() {
        if (currentProgress != targetProgress) {
            var sizeDelta = fg.rectTransform.sizeDelta;
            // The progress values are compared exactly and the lerp only approaches the target, so
            // snapping within 0.05 is what ends the easing.
            if (Mathf.Abs(currentProgress - targetProgress) < 0.05f) {
                if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight) {
                    sizeDelta.x = fgWidth * targetProgress;
                } else {
                    sizeDelta.y = fgHeight * targetProgress;
                   
                }

                currentProgress = targetProgress;
            } else if (smooth != 0) {
                if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight) {
                    // Moves a smooth fraction of the remaining length each frame and derives
                    // currentProgress from the size. With fgWidth 200, smooth 0.1 and a target of
                    // 1 starting from 0, the width goes 20, 38 and so on until it passes 190.
                    sizeDelta.x = Mathf.Lerp(sizeDelta.x, fgWidth * targetProgress, smooth);
                    currentProgress = sizeDelta.x / fgWidth;
                  
                } else {
                    sizeDelta.y = Mathf.Lerp(sizeDelta.y, fgHeight * targetProgress, smooth);
                    currentProgress = sizeDelta.y / fgHeight;
                }
            } else {
                // Reached only when the fields are changed directly, since SetProgress already
                // syncs currentProgress when smooth is 0.
                if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight) {
                    sizeDelta.x = fgWidth * targetProgress;
                } else {
                    sizeDelta.y = fgHeight * targetProgress;
                }
                currentProgress = targetProgress;
            }
            if (isFill) {
                // In fill mode the fill amount jumps straight to the target, and sizeDelta is not
                // written.
                fg.fillAmount = targetProgress;
            } else {
                fg.rectTransform.sizeDelta = sizeDelta;
            }
        }
    }
}
