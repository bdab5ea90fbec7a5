// Stand-in for Unity's player loop: the host drives frames, scenes and application messages from here.
using System;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Builds the scene `name` when SceneManager loads it; the GameObjects it creates belong to that scene.
        public static Action<string> SceneBuilder;

        // While true, new GameObjects are assets (prefab templates): in no scene, no messages, never found.
        internal static bool CreatingAsset;

        public static void Step(float dt)
        {
            if (System.Threading.SynchronizationContext.Current != FrameSyncContext.inst)
                System.Threading.SynchronizationContext.SetSynchronizationContext(FrameSyncContext.inst);   // the thread running frames is the main thread
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale, now = Time.time + scaled;
            CoreRuntime.RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= now)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CoreRuntime.RunStarts();
                CoreRuntime.RunUpdate("FixedUpdate");
                PhysicsStep();
                CoreRuntime.ResumeCoroutines(1);
            }
            Time.time = now;
            Time.deltaTime = scaled;
            CoreRuntime.RunStarts();
            CoreRuntime.RunUpdate("Update");
            CoreRuntime.ResumeCoroutines(0);
            FrameSyncContext.inst.RunPosted();
            CoreRuntime.RunInvokes();
            CoreRuntime.RunUpdate("LateUpdate");
            CoreRuntime.ResumeCoroutines(2);
            CoreRuntime.FlushDestroys();
            SceneManagement.SceneManager.ProcessLoads();
        }

        public static void Run(int frames, float dt = 1f / 60)
        {
            for (int i = 0; i < frames; i++) Step(dt);
        }

        public static void RaiseApplicationFocus(bool focus) => CoreRuntime.Broadcast("OnApplicationFocus", new object[] { focus });
        public static void RaiseApplicationQuit() => CoreRuntime.Broadcast("OnApplicationQuit");

        // Destroys every object and clears the engine so a test can start a fresh game.
        public static void Reset()
        {
            foreach (var go in CoreRuntime.gameObjects.ToArray())
                if (go.m_tr.m_parent == null) CoreRuntime.DestroyNow(go);
            CoreRuntime.gameObjects.Clear();
            CoreRuntime.components.Clear();
            CoreRuntime.coroutines.Clear();
            CoreRuntime.invokes.Clear();
            CoreRuntime.pendingDestroy.Clear();
            CoreRuntime.building = false;
            FrameSyncContext.inst = new FrameSyncContext();
            CreatingAsset = false;
            SceneManagement.SceneManager.Reset();
            Time.deltaTime = Time.time = Time.unscaledDeltaTime = Time.unscaledTime = Time.fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            ResetPlatform();
            ResetUI();
            ResetTweens();
        }

        static partial void ResetPlatform();
        static partial void ResetUI();
        static partial void ResetTweens();
    }
}
