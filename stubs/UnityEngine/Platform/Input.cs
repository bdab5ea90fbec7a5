// Stand-in for Unity's input (UnityEngine.Input): a mouse the host taps through EngineHost.TapWorld, keys it holds through EngineHost.HoldKey.
namespace UnityEngine
{
    public static class Input
    {
        // frames in which the button goes down and comes up (the frame after, for a tap)
        internal static int tapFrame = int.MinValue, upFrame = int.MinValue;
        internal static Vector3 mouse;
        // held keys and the frame each went down
        internal static System.Collections.Generic.Dictionary<KeyCode, int> keys = new System.Collections.Generic.Dictionary<KeyCode, int>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == tapFrame;
        public static bool GetMouseButton(int button) => button == 0 && Time.frameCount >= tapFrame && Time.frameCount < upFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == upFrame;
        public static bool GetKey(KeyCode key) => keys.TryGetValue(key, out int f) && Time.frameCount >= f;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out int f) && Time.frameCount == f;
    }
}
