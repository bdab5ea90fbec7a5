using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-7, 9-11: the start's screens, the level bootstrap, saves, data, texts, sounds, settings,
// the cheat page, the HUD and the camera, driven from the start by taps as a player does.
public class ScreenTests
{
    const string Main = "UIRoot/MainGamePanel/Root/";
    const string Grid = "UIRoot/SettingPanel/Root/Grid/";
    const string Cheat = "UIRoot/SettingPanel/CheatRoot/";

    static PririTo.UIManager UI => (PririTo.UIManager)Mgr.uiMgr;

    static void Tap(string path)
    {
        Assert.True(EngineHost.TapUI(path), "tap " + path);
        EngineHost.Step(1f / 60);
    }

    static void Seconds(float s) => EngineHost.Run((int)(s * 60));

    static bool Shown(string path) => GameObject.Find("UIRoot").transform.Find(path.Substring(7)) is Transform t && t.gameObject.activeInHierarchy;

    // the AudioSource the game's audio manager plays under this clip name, while it plays
    static AudioSource Playing(string name) =>
        Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.name == name && a.isPlaying);

    static MainGamePanelCom Hud => Object.FindObjectOfType<MainGamePanelCom>();

    static SettingInfo Saved => Mgr.saveMgr.Load<SettingInfo>();

    // frames of real time, for the HUD's coin flight (ResourceAnimEffCom waits with Task.Delay)
    static void Until(System.Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            EngineHost.Step(1f / 60);
            System.Threading.Thread.Sleep(5);
        }
    }

    // ---- 1 boot and the UI framework ----

    [Fact]
    public void TheSettingsPanelOpensAboveTheMainPanelOverTheMaskAndCloses()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Assert.Null(Mgr.uiMgr.Get<LoadingPanel>());
        Assert.Equal(2, Mgr.uiMgr.Get<MainGamePanel>().GetCurrentSortLayer());

        Tap(Main + "Top/Left/SettingBtn");
        SettingPanel settings = Mgr.uiMgr.Get<SettingPanel>();
        Assert.Equal(4, settings.m_go.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(3, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(settings.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());
        Assert.Contains("  Mask\n    BG\n  SettingPanel\n", EngineHost.PrintScreen());

        Tap("UIRoot/SettingPanel/Root/CloseBtn");
        Assert.Null(Mgr.uiMgr.Get<SettingPanel>());
        Assert.Null(UI.mask);
        Assert.DoesNotContain("SettingPanel", EngineHost.PrintScreen());
        Assert.DoesNotContain("Mask", EngineHost.PrintScreen());
    }

    [Fact]
    public void TheMaskFollowsTheNewestMaskedPanelAndAPanelOpensOnce()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Tap(Main + "Top/Left/SettingBtn");
        SettingPanel settings = Mgr.uiMgr.Get<SettingPanel>();
        QuitPanel quit = Mgr.uiMgr.Add<QuitPanel>();
        Assert.Equal(6, quit.GetCurrentSortLayer());
        Assert.Equal(5, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(quit.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());

        // a second Add of an open panel shows the same one again
        Assert.Same(settings, Mgr.uiMgr.Add<SettingPanel>());
        Assert.Equal(3, UI.m_currentUI.Count);

        Tap("UIRoot/QuitPanel/Root/CloseBtn");
        Assert.Null(Mgr.uiMgr.Get<QuitPanel>());
        Assert.Equal(3, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(settings.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());

        // closing what is not open does nothing; a system panel is only hidden unless forced
        Mgr.uiMgr.Close<QuitPanel>();
        Mgr.uiMgr.Add<LoadingPanel>();
        Assert.Equal(10000, Mgr.uiMgr.Get<LoadingPanel>().m_go.GetComponent<Canvas>().sortingOrder);
        Mgr.uiMgr.Close<LoadingPanel>();
        Assert.NotNull(Mgr.uiMgr.Get<LoadingPanel>());
        Mgr.uiMgr.Close<LoadingPanel>(true, true);
        Assert.Null(Mgr.uiMgr.Get<LoadingPanel>());
    }
}
