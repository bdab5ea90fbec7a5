/*
 * Fits its RectTransform to the device safe area by turning Screen.safeArea into normalized
 * anchors. The check runs every frame but reapplies only on change, and the zero starting rect
 * makes Awake apply it once.
 */
using UnityEngine;

//xd:适配全面屏
public class SafeAreaFitCom : MonoBehaviour
{
    RectTransform Panel;
    Rect LastSafeArea = new Rect(0, 0, 0, 0);

    void Awake()
    {
        Panel = GetComponent<RectTransform>();
        Refresh();
    }

    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (Screen.safeArea != LastSafeArea)
            ApplySafeArea(Screen.safeArea);
    }

    void ApplySafeArea(Rect r)
    {
        LastSafeArea = r;

        Vector2 anchorMin = r.position;
        Vector2 anchorMax = r.position + r.size;

        // For example, on a 1080x2340 screen, a safe area at y 102 with height 2136 gives anchors
        // from y 0.044 to 0.956.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        Panel.anchorMin = anchorMin;
        Panel.anchorMax = anchorMax;
    }
}
