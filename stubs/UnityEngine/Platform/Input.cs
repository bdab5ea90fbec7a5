// Stand-in for Unity's input (UnityEngine.Input): a mouse the host taps through EngineHost.TapWorld; no keyboard, as on the phone.
namespace UnityEngine
{
    public static class Input
    {
        // frame in which the tapped button goes down; it comes up on the frame after
        internal static int tapFrame = int.MinValue;
        internal static Vector3 mouse;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == tapFrame;
        public static bool GetMouseButton(int button) => button == 0 && Time.frameCount == tapFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == tapFrame + 1;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}
