/*
 * Switches scenes through one private path that clears pooled objects and open panels, then loads
 * the target scene together with "S1" behind a loading panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneStatic
{
    public static void ChangeToDefaultScene(Action cb = null)
    {
        ChangeToArchielago(DataStatic.player.GetSceneName(), cb);
    }

    public static void ChangeToScene(Action cb = null)
    {
        ChangeToArchielago(AppStatic.SceneName, cb);
    }

    public static void ChangeToSceneName(string archiSceneName, Action cb = null)
    {
        AppStatic.SceneName = archiSceneName;
        ChangeToArchielago(archiSceneName, cb);
    }

    static void ChangeToArchielago(string archiSceneName, Action cb = null)
    {
        // Pools are disposed and panels closed before loading. The caller's callback runs when
        // loading completes, before the loading panel is closed; MainGamePanel is reopened before
        // the load starts.
        PririTo.Singleton<PririTo.PoolManager>.inst.Dispose();
        CloseAllUI();
        var sceneData = new SceneData();

        sceneData.sceneNames = new List<string> { archiSceneName, "S1" };
        Mgr.uiMgr.Add<LoadingPanel>(true);
        Mgr.uiMgr.Add<MainGamePanel>(true);
        Mgr.sceneMgr.ChangeScene(sceneData, (p) => { }, () => { cb?.Invoke(); Mgr.uiMgr.Close<LoadingPanel>(false, true); }, 2);
    }

    private static void CloseAllUI()
    {
        Mgr.uiMgr.Close<MainGamePanel>(true, false);
        Mgr.uiMgr.Close<PlayInterAdPanel>(true, false);
        Mgr.uiMgr.Close<NoADPanel>(true, false);
        Mgr.uiMgr.Close<NoInterADPanel>(true, false);
        Mgr.uiMgr.Close<SettingPanel>(true, false);
    }
}
