/*
 * Decides whether an iOS player device has a shaped (notched) screen. It compares the lowercased
 * SystemInfo.deviceModel against a list of lowercased model strings: any substring match means a
 * normal screen, and no match means a shaped one. GetUGUIIOSSHapedScreenPos uses that test to turn
 * the notch pixel constant into a downward UI offset. IsIpad applies the same platform check with
 * its own substring test.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeviceStatic
{
    public const string IPHONE = "iphone";
    public const string IPAD = "ipad";

    /// <summary>
    /// Notch margin in pixels, later halved and scaled. The up value is added to the offset as it
    /// is.
    /// </summary>
    public const int IOS_SHAPED_SCREEN_DOWN_PIX = 100;
    public const int IOS_SHAPED_SCREEN_UP_PIX = 0;

    /// <summary>
    /// Entries are lowercased so the IndexOf test against the lowercased model is case-insensitive.
    /// The single "ipad" entry matches every iPad model, so all iPads count as normal screens. Any
    /// model not listed counts as shaped.
    /// </summary>
    public static List<string> normalDevices = new List<string>()
    {
        "iPhone1,1".ToLower(),

        "iPhone1,2".ToLower(),

        "iPhone2,1".ToLower(),

        "iPhone3,1".ToLower(),

        "iPhone3,3".ToLower(),

        "iPhone4,1".ToLower(),

        "iPhone5,1".ToLower(),

        "iPhone5,2".ToLower(),

        "iPhone5,3".ToLower(),

        "iPhone5,4".ToLower(),

        "iPhone6,1".ToLower(),

        "iPhone6,2".ToLower(),

        "iPhone7,1".ToLower(),

        "iPhone7,2".ToLower(),

        "iPhone8,1".ToLower(),

        "iPhone8,2".ToLower(),

        "iPhone8,4".ToLower(),

        "iPhone9,1".ToLower(),

        "iPhone9,2".ToLower(),

        "iPhone9,3".ToLower(),

        "iPhone9,4".ToLower(),

        "iPhone10,1".ToLower(),

        "iPhone10,2".ToLower(),

        "iPhone10,4".ToLower(),

        "iPhone10,5".ToLower(),

        "iPad".ToLower()
    };

    /// <summary>
    /// 是否刘海屏
    /// </summary>
    /// <returns></returns>
    public static bool IsIOSShapedScreen()
    {       
        // On every other platform the result is false.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            for( int i = 0; i < normalDevices.Count; i ++  )
            {
                // This is a substring match, so an entry only needs to appear somewhere inside the
                // reported model string.
                if (SystemInfo.deviceModel.ToLower().IndexOf( normalDevices[i]) >= 0)
                {
                    return false;
                }
            }
            // No entry matched, so the device is treated as shaped.
            return true;
        }
        return false;
    }


    public static bool IsIpad()
    {
        // Unity reports iPads under RuntimePlatform.IPhonePlayer too, so this platform check does
        // not exclude them.
        if( Application.platform == RuntimePlatform.IPhonePlayer && (SystemInfo.deviceModel.ToLower().IndexOf(IPAD) >= 0 ))
        {
            return true;
        }

        return false;
    }

    public static void HandlerUGUIIOSShapedScreen(GameObject uiObj )
    {
    }

    public static Vector3 GetUGUIIOSSHapedScreenPos( GameObject uiObj )
    {
        float s = uiObj.transform.localScale.x;
        // The pixel margin is divided by the object's x scale. For example, a scale of 2 gives 100
        // / 2 = 50. The x scale must be non-zero.
        float pix = IOS_SHAPED_SCREEN_DOWN_PIX / s;

        if ( IsIOSShapedScreen() )
        {
            // Continuing the example, y = -(50 / 2) + 0 = -25. Non-shaped screens get no offset.
            return new Vector3( 0, -( pix / 2) + IOS_SHAPED_SCREEN_UP_PIX, 0);
        }

        return Vector3.zero;
    }
}
