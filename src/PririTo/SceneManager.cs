/*
 * Loads one or more scenes in a coroutine and reports their combined progress. The first scene
 * replaces the current ones and each further scene is added additively. The coroutine then waits
 * for the cache manager to finish preloading the scene's audio, prefab and UI assets, and finally
 * pads the load to at least minSec seconds before it calls finishCb. Progress runs from 0 to 0.7
 * over the scene loads and from 0.7 to 1 over asset caching, and isLoadingScene stays true for the
 * whole run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.AI;

namespace PririTo
{
    public class SceneManager : ISceneManager
    {
        public bool isLoadingScene = false;
        private const float SCENE_PERCENT = 0.7f, CACHE_PERCENT = 0.3f;
        public ICacheManager cacheMgr;
        private SceneData currentScene;
        public SceneManager(ICacheManager _cacheMgr)
        {
            cacheMgr = _cacheMgr;
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public virtual bool IsInited()
        {
            return true;
        }

        /// <summary>
        /// Wraps a single name in a SceneData with empty asset lists, so only the scene itself is
        /// loaded and no assets are preloaded.
        /// </summary>
        public void ChangeScene(string scene, System.Action<float> progressCb, System.Action finishCb, float minSec)
        {
            SceneData data = new SceneData();
            data.sceneNames.Add(scene);
            data.requireAudios = new List<string>();
            data.requirePrefabs = new List<string>();
            data.requireUIs = new List<string>();

            ChangeScene(data, progressCb, finishCb, minSec);
        }

        public void ChangeScene(List<string> scenes, System.Action<float> progressCb, System.Action finishCb, float minSec)
        {
            SceneData data = new SceneData();
            for (int i = 0; i < scenes.Count; i++)
            {
                data.sceneNames.Add(scenes[i]);
            }
            data.requireAudios = new List<string>();
            data.requirePrefabs = new List<string>();
            data.requireUIs = new List<string>();

            ChangeScene(data, progressCb, finishCb, minSec);
        }

        public void ChangeScene(SceneData scene, System.Action<float> progressCb, System.Action finishCb, float minSec)
        {
            // Without the SupportBehavior instance there is nothing to run the coroutine on, so
            // the call does nothing and finishCb is never invoked.
            if (SupportBehavior.inst != null)
            {
                SupportBehavior.inst.StartCoroutine(RunLoadMutiScenes(scene, progressCb, finishCb, minSec));
            }
        }

        IEnumerator RunLoadMutiScenes(SceneData scene, System.Action<float> progressCb, System.Action finishCb, float minSec)
        {
            float startTime = Time.time;
            isLoadingScene = true;
            // The list must hold at least one name, because index 0 is the scene that is loaded in
            // Single mode.
            string sceneName = scene.sceneNames[0];

            // Asset preloading is requested before any scene load starts, and the cache loop
            // further down waits on it.
            AddPreLoadAssets(scene);

            AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);

            while (!op.isDone)
            {
                if (progressCb != null)
                {
                    // Example with two scenes: the first one contributes op.progress × 0.5 × 0.7,
                    // so it reaches at most 0.35.
                    progressCb(op.progress * (1 / (float)scene.sceneNames.Count) * SCENE_PERCENT);
                }
                yield return new WaitForFixedUpdate();
            }


            for (int i = 1; i < scene.sceneNames.Count; i++)
            {
                AsyncOperation mutiOp = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.sceneNames[i], LoadSceneMode.Additive);
                while (!mutiOp.isDone)
                {
                    if (progressCb != null)
                    {
                        // Scene i counts the i scenes before it as already complete, so with two
                        // scenes the second one moves progress from 0.35 toward 0.7.
                        progressCb((i / (float)scene.sceneNames.Count + mutiOp.progress * (1 / (float)scene.sceneNames.Count)) * SCENE_PERCENT);
                    }
                    yield return new WaitForFixedUpdate();
                }
            }

            while (cacheMgr.IsLoadingAsset())
            {
                if (progressCb != null)
                {
                    // Caching maps onto the range 0.7 to 1; for example, a cache progress of 0.5
                    // is reported as 0.85.
                    progressCb(cacheMgr.GetLoadingProgress() * CACHE_PERCENT + SCENE_PERCENT);
                }
                yield return new WaitForFixedUpdate();
            }

            // Pads quick loads so that finishCb fires no earlier than minSec after the coroutine
            // started, measured with Time.time.
            while ((Time.time - startTime) < minSec)
            {
                yield return new WaitForFixedUpdate();
            }
            isLoadingScene = false;
            if (finishCb != null)
            {
                finishCb();
            }
        }

        private void AddPreLoadAssets(SceneData scene)
        {
            Dictionary<eAssetType, List<string>> assets = new Dictionary<eAssetType, List<string>>();
            assets.Add(eAssetType.Audio, new List<string>());
            assets.Add(eAssetType.Prefab, new List<string>());
            assets.Add(eAssetType.UI, new List<string>());
            for (int i = 0; i < scene.requireAudios.Count; i++)
            {
                assets[eAssetType.Audio].Add(scene.requireAudios[i]);
            }
            for (int i = 0; i < scene.requirePrefabs.Count; i++)
            {
                assets[eAssetType.Prefab].Add(scene.requirePrefabs[i]);
            }
            for (int i = 0; i < scene.requireUIs.Count; i++)
            {
                assets[eAssetType.UI].Add(scene.requireUIs[i]);
            }

            // Every asset list in the SceneData must be non-null; the three lists are grouped by
            // asset type and handed to Mgr.cacheMgr in one call.
            Mgr.cacheMgr.PreLoadAssetBundle(assets);
        }

        public bool IsLoadingScene()
        {
            return isLoadingScene;
        }

        public void Dispose()
        {
        }
    }
}
