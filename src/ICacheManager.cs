/*
 * Preloads asset bundles grouped by eAssetType, then serves or unloads objects by name and exposes
 * loading state and progress.
 */
using System.Collections.Generic;

/// <summary>
/// 缓存管理器接口
/// </summary>
public interface ICacheManager : IMgr
{
    void PreLoadAssetBundle(Dictionary<eAssetType, List<string>> resources);

    UnityEngine.Object GetResource(string name);

    void UnLoadResource(string name);

    bool IsLoadingAsset();

    float GetLoadingProgress();
}
