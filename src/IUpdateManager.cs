/*
 * Checks local files and returns an UpdateFile list, or checks and updates files with finish,
 * progress and error callbacks.
 */
using System;
using System.Collections.Generic;
using PririTo;

/// <summary>
/// 更新管理器接口
/// </summary>
public interface IUpdateManager : IMgr
{
    void CheckAllLocalFiles(Action<List<UpdateFile>> finishCb, Action<string> errorCb);

    void CheckAndUpdateFiles(Action finishCb, Action<float> progressCb, Action<string> errorCb);
}
