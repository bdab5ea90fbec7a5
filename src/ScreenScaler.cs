/*
 * At Awake, makes the CanvasScaler match width when the screen is narrower than the reference
 * aspect, and match height otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenScaler : MonoBehaviour
{
    CanvasScaler scaler;

    private void Awake()
    {
        scaler = GetComponent<CanvasScaler>();
        FixScreen();
    }

    private void FixScreen()
    {
        var sreenRes = scaler.referenceResolution;
        var screenSRes = new Vector2(Screen.width, Screen.height);
        var screenRatio = sreenRes.x / sreenRes.y;
        var curScreenRatio = screenSRes.x / screenSRes.y;
        float targetVal = 0;
        // A 1080x1920 reference (0.5625) on a 1170x2532 screen (about 0.46) matches width.
        if (screenRatio >= curScreenRatio)
        {
            targetVal = 0;
        }
        else
        {
            targetVal = 1;
        }
        scaler.matchWidthOrHeight = targetVal;
    }
}
