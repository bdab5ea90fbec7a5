// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): scenes are built by EngineHost.SceneBuilder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static string activeScene = "", buildingScene;
        internal static string CreatingScene => buildingScene ?? activeScene;

        class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frame; }
        static readonly List<Load> s_loads = new List<Load>();

        // Like Unity, the load happens later: at the end of this frame (async: of a later frame).
        public static void LoadScene(string sceneName) =>
            s_loads.Add(new Load { name = sceneName, mode = LoadSceneMode.Single, frame = -1 });

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_loads.Add(new Load { name = sceneName, mode = mode, op = op, frame = Time.frameCount });
            return op;
        }

        internal static void Reset() { s_loads.Clear(); activeScene = ""; buildingScene = null; }

        internal static void ProcessLoads()
        {
            while (s_loads.Count > 0 && s_loads[0].frame < Time.frameCount)
            {
                var l = s_loads[0];
                s_loads.RemoveAt(0);
                Perform(l.name, l.mode);
                // Here progress jumps straight from 0 to 1 at the moment isDone turns true. Unity
                // reports progress while the load runs, and with allowSceneActivation off it holds
                // at 0.9.
                if (l.op != null) { l.op.progress = 1f; l.op.m_done = true; }
            }
        }

        static void Perform(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in CoreRuntime.gameObjects.ToArray())
                    if (!go.m_destroyed && go.m_tr.m_parent == null && go.m_scene != DontDestroyScene) CoreRuntime.DestroyNow(go);
                CoreRuntime.FlushDestroys();
                activeScene = name;
            }
            buildingScene = name;
            CoreRuntime.building = true;
            try { EngineHost.SceneBuilder?.Invoke(name); }
            catch (Exception e) { Debug.LogException(e); }
            finally { CoreRuntime.building = false; buildingScene = null; }
            foreach (var go in CoreRuntime.gameObjects.ToArray())
                if (go.m_tr.m_parent == null) CoreRuntime.Refresh(go);
        }
    }
}
