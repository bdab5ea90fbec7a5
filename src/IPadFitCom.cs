/*
 * On iPad, checks every gap seconds whether the RectTransform has to shrink so its height is at
 * most maxHeightPercent of the screen height, keeping its aspect ratio.
 */
using UnityEngine;

/*
 * I Pad 适配
 */
public class IPadFitCom : MonoBehaviour
{
    public bool isIpad = false;
    float gap = 1f;//每个多少时间间隔检测一次
    public float maxHeightPercent;//作为比例基数的屏幕高度比例
    public float targetWidth;
    public float targetHeight;
    RectTransform rectTrans;

    float lastCheckTime;
    void Start()
    {
        lastCheckTime = Time.time;
        isIpad = DeviceStatic.IsIpad();
        rectTrans = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isIpad && Time.time - lastCheckTime > gap)
        {
            lastCheckTime = Time.time;
            CountWH();
            if (rectTrans != null && rectTrans.sizeDelta.x != targetWidth)
            {
                MatchWH();
            }
        }
    }


    private void CountWH()
    {
        float orWidth = Screen.height;
        float orWidthWindow = rectTrans.sizeDelta.x;
        float orHeight = rectTrans.sizeDelta.y;
        float orMaxHeight = Screen.height * maxHeightPercent;
        targetHeight = orHeight > orMaxHeight ? orMaxHeight : orHeight;
        // For an 800x1200 rect on a 1000-pixel-high screen with maxHeightPercent 0.8, the height
        // is capped at 800 and the width becomes 800 * 800 / 1200 ≈ 533; a zero height leaves the
        // width unchanged.
        targetWidth = orHeight != 0 ? (targetHeight * orWidthWindow) / orHeight : orWidthWindow;
    }

    void MatchWH()
    {
        rectTrans.sizeDelta = new Vector2(targetWidth, targetHeight);
    }

}
