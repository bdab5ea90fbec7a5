/*
 * Loads assets from two sources. One is files fetched through the injected ILoadManager as
 * UnityWebRequest objects; the other is Unity's Resources folder. LoadFromSD resolves a path
 * through PathUtils and turns loader success or error into one callback that gets null on failure.
 * The typed helpers pull a Texture2D, AssetBundle, AudioClip or text out of that request and then
 * dispose it. Resources loads run synchronously and return null when nothing matches.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;

namespace PririTo
{
    public class AssetManager : IAssetManager, IMgr {
        
        private ILoadManager loadMgr;

        public AssetManager(ILoadManager _loadMgr){
            loadMgr=_loadMgr;
        }

        public void Init()
        {
        }

        public bool IsInited()
        {
            // Readiness belongs entirely to the loader, and Init does nothing.
            return loadMgr.IsInited();
        }

        public bool CanSkip()
        {
            return false;
        }

        /// <summary>
        /// If the loader succeeds with a null object, or the callback is null, nothing is invoked.
        /// On error the callback receives null, so callers see null for a failed load.
        /// </summary>
        public void LoadFromSD(eAssetType type, string name, Action<UnityWebRequest> callback, Action<float> progressCb)
        {
            string localUrl = PathUtils.GetResourceLocalPath(type, name);
            loadMgr.LoadFromLocal(localUrl, type, progressCb, (obj) => {
                if (obj != null&&callback!=null) {
                    Debug.Log("Loaded!");
                    // The loader's object is cast directly, so it must be a UnityWebRequest.
                    callback((UnityWebRequest)obj);
                }
            }, (err) => {
                Debug.LogError("LoadError!" + err);
                if (callback != null)
                    callback(null);
            });
        }

        /// <summary>
        /// The callback is invoked without a null check, so it must be supplied. A failed load
        /// passes null.
        /// </summary>
        public void LoadTextureFromSD(string name, Action<Texture2D> callback, Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Texture, name, (www) =>
            {
                // The texture is read before the request is disposed, since the content comes from
                // the request's download handler.
                callback(www == null ? null : DownloadHandlerTexture.GetContent(www));
                www?.Dispose();
            }, progressCb);
        }

        public void LoadAssetBundleFromSD(string name, Action<AssetBundle> callback, Action<float> progressCb)
        {
            // Adds the bundle extension when it is missing: "level1" becomes "level1.ab", and
            // "level1.ab" stays as it is.
            if (!name.EndsWith(".ab"))
                name += ".ab";
            LoadFromSD(eAssetType.AssetBundle, name, (www) =>
            {
                callback(www == null ? null : DownloadHandlerAssetBundle.GetContent(www));
                www?.Dispose();
            }, progressCb);
        }
        public void LoadAudioFromSD(string name, Action<AudioClip> callback, Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Audio, name, (www) =>
            {
                callback(www == null ? null : DownloadHandlerAudioClip.GetContent(www));
                www?.Dispose();
            }, progressCb);
        }
         public void LoadTxtFromSD(string name, Action<string> callback, Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Text, name, (www) =>
            {
                callback(www == null ? null : DownloadHandlerBuffer.GetContent(www));
                www?.Dispose();
            }, progressCb);
        }

        public T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object
        {
            // Resources.Load returns null when no asset exists at the path or it is not of type T.
            string path = PathUtils.GetResourceResourcePath(type, name);
            return Resources.Load<T>(path);
        }
        public UnityEngine.Object LoadFromResource(eAssetType type, string name)
        {
            string path = PathUtils.GetResourceResourcePath(type, name);
            return Resources.Load(path);
        }
        /// <summary>
        /// Checks for the asset by fully loading it, so each check costs a real Resources load.
        /// </summary>
        public bool IsExsit<T>(eAssetType type, string name)where T:UnityEngine.Object
        {
            return LoadFromResource<T>(type, name) != null;
        }

        public virtual void Dispose()
        {
            // After this, IsInited and every load dereference a null loader and throw.
            loadMgr = null;
        }

    }
}
