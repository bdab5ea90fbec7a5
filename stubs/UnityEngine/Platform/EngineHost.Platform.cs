// Stand-in host API for the platform side of the engine stand-in: data folder, screen size, world taps, quit flag.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Application.persistentDataPath; PlayerPrefs reloads from the new folder
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.pdp = value; }

        public static void SetScreen(int w, int h) { Screen.w = w; Screen.h = h; }

        // mouse button 0 goes down at screenPos on the next frame and comes up on the one after
        public static void TapWorld(Vector2 screenPos)
        {
            Input.mouse = new Vector3(screenPos.x, screenPos.y, 0);
            Input.tapFrame = Time.frameCount + 1;
            Input.upFrame = Input.tapFrame + 1;
        }

        // a key goes down on the next frame and stays held until let go
        public static void HoldKey(KeyCode key, bool down)
        {
            if (down) Input.keys[key] = Time.frameCount + 1; else Input.keys.Remove(key);
        }

        // set by Application.Quit
        public static bool QuitRequested { get; internal set; }

        static partial void ResetPlatform()
        {
            Input.tapFrame = Input.upFrame = int.MinValue;
            Input.keys.Clear();
            Resources.cache.Clear();
            Shader.globals.Clear();
            QualitySettings.shadows = ShadowQuality.All;
            Application.targetFrameRate = -1;
            QuitRequested = false;
        }
    }
}
