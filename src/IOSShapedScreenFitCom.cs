/*
 * Shifts this UI element down by 100 units once, on the first Update after Start has found its
 * RectTransform, and only when DeviceStatic reports an iOS shaped screen.
 */
using UnityEngine;

public class IOSShapedScreenFitCom : MonoBehaviour
{
    RectTransform rectTransform;
    public bool isInited = false;
    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (!isInited && rectTransform != null)
        {
            InitScreen();
           // Setting the flag after the single attempt keeps the offset from ever being applied
           // twice.
           isInited = true;
        }
    }

    void InitScreen()
    {
        if (DeviceStatic.IsIOSShapedScreen())
        {
            rectTransform.localPosition += new Vector3(0, -100, 0);
        }    
    }
}
