/*
 * Keeps a static flag that Init loads from saved settings; Vibrate plays a light haptic impact
 * only while the flag is set.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class MultiHaptic
{
}

public class VibrationUtils
{

    /// <summary>
    /// Defaults to false, so Vibrate does nothing until Init has run.
    /// </summary>
    public static bool vibrate;
    public static void Init()
    {
        vibrate = Mgr.saveMgr.Load<SettingInfo>().vibrate;
    }

    public static void Vibrate(float sec = 0.1f)
    {
        if (vibrate)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }


}
