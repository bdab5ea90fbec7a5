// Stand-in for MoreMountains NiceVibrations (MMVibrationManager, HapticTypes): the phone's vibration motor, which here logs the haptic asked for.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => UnityEngine.Debug.Log("Haptic: " + type);
    }
}
