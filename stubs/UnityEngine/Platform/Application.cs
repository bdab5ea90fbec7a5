// Stand-in for Unity's device services (UnityEngine.Application, Screen, SystemInfo, QualitySettings): plain values of an Android phone run on this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string pdp;
        static string data;

        // Android: the build the game ships as, so its platform checks take their normal path
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// This is a fixed id. Unity returns the bundle identifier set in the player settings.
        /// </summary>
        public static string identifier => "com.example.farm";
        public static int targetFrameRate { get; set; } = -1;

        // the repository's Assets folder: the first ancestor of the working directory that holds one
        public static string dataPath
        {
            get
            {
                if (data != null) return data;
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return data = Path.Combine(d.FullName, "Assets");
                return data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static string persistentDataPath
        {
            get
            {
                if (pdp == null)
                    pdp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "farm-standin");
                Directory.CreateDirectory(pdp);
                return pdp;
            }
        }

        /// <summary>
        /// This only logs the link. Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>
        /// The game keeps running here, and only the host's flag is raised. Unity ends the
        /// application.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        internal static int w = 720, h = 1280;
        public static int width => w;
        public static int height => h;
        public static float dpi => 320f;
        public static Rect safeArea => new Rect(0, 0, w, h);
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public static class SystemInfo
    {
        static string model;
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/devices/virtual/dmi/id/product_name";
                // This reads the host machine's product name, or else its machine name, where
                // Unity reports the phone's model.
                return model ??= File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : Environment.MachineName;
            }
        }
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }
}
