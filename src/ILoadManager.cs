/*
 * Declares loading from web URLs into save paths and from local paths by asset type. Each has a
 * single and a list overload that reports float progress and returns results, or an error string,
 * through callbacks. Matching Stop methods take the same URLs or paths.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 加载管理器接口
/// </summary>
public interface ILoadManager : IMgr
{
    void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> cb, Action<string> errCb);

    void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb);

    void StopLoadFromWeb(string url);

    void StopLoadFromWeb(List<string> url);

    void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errCb);

    void LoadFromLocal(List<string> paths, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb);

    void StopLoadFromLocal(string url);

    void StopLoadFromLocal(List<string> url);
}
