/*
 * Declares the asset loader. The FromSD methods take a name and hand back a UnityWebRequest,
 * texture, bundle, clip or text through a callback while reporting float progress.
 * LoadFromResource and IsExsit return their answer directly, with T limited to UnityEngine.Object.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 资源管理器接口
/// </summary>
public interface IAssetManager : IMgr
{
    void LoadFromSD(eAssetType type, string name, Action<UnityWebRequest> callback, Action<float> progressCb);

    void LoadTextureFromSD(string name, Action<Texture2D> callback, Action<float> progressCb);

    void LoadAssetBundleFromSD(string name, Action<AssetBundle> callback, Action<float> progressCb);

    void LoadAudioFromSD(string name, Action<AudioClip> callback, Action<float> progressCb);

    void LoadTxtFromSD(string name, Action<string> callback, Action<float> progressCb);

    T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object;

    bool IsExsit<T>(eAssetType type, string name) where T : UnityEngine.Object;
}
