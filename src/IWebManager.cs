/*
 * Sends a request by URL or as a prepared UnityWebRequest, passing a string to cb on success or
 * errCb on failure.
 */
using System;
using UnityEngine.Networking;

/// <summary>
/// 网络请求管理器接口
/// </summary>
public interface IWebManager : IMgr
{
    void SendWebRequest(string url, Action<string> cb, Action<string> errCb);

    void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb);
}
