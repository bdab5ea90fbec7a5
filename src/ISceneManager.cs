/*
 * Changes scenes by SceneData, by one name or by a list of names. Each overload reports float
 * progress, calls finishCb, and takes a minSec float.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 场景管理器接口
/// </summary>
public interface ISceneManager : IMgr
{
    void ChangeScene(SceneData scene, Action<float> progressCb, Action finishCb, float minSec);

    void ChangeScene(string scene, Action<float> progressCb, Action finishCb, float minSec);

    void ChangeScene(List<string> scene, Action<float> progressCb, Action finishCb, float minSec);

    bool IsLoadingScene();
}
