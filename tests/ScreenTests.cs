/*
 * Drives the booted game through its real screens and engine loop, then asserts on the resulting
 * scene, saves, audio and HUD. Every test first calls GameRun.Restart, which returns a save
 * folder; passing that folder to a later Restart starts a new run over the same saves, which is
 * how the persistence tests see what an earlier run stored. Time is advanced by stepping the
 * engine through Wait, Run, Until or Tracks, so timed effects are checked at set elapsed seconds.
 * Helpers find UI by hierarchy path (Shown), sounds by playing AudioSource name (Playing) and the
 * HUD by component (Hud), and Saved rereads the stored settings on each use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;
using static LevelScene;

// The start's screens, the level bootstrap, saves, data, texts, sounds, settings,
// the cheat page, the HUD and the camera, driven from the start by taps as a player does.
public class ScreenTests
{
    /// <summary>
    /// Path prefixes for the HUD, the settings grid and the cheat page; row and button names are
    /// appended to them, and Shown strips their "UIRoot/" head.
    /// </summary>
    const string Main = "UIRoot/MainGamePanel/Root/";
    const string Grid = "UIRoot/SettingPanel/Root/Grid/";
    const string Cheat = "UIRoot/SettingPanel/CheatRoot/";

    /// <summary>
    /// The concrete UI manager, through which the panel tests read the mask and the m_currentUI
    /// list.
    /// </summary>
    static PririTo.UIManager UI => (PririTo.UIManager)Mgr.uiMgr;


    /// <summary>
    /// Searches from UIRoot itself: Substring(7) drops "UIRoot/" and TrimEnd drops a trailing
    /// slash, so Cheat becomes "SettingPanel/CheatRoot". Transform.Find also reaches inactive
    /// children, and activeInHierarchy then decides visibility; a missing child gives false, but
    /// GameObject.Find skips an inactive UIRoot, which would make this throw.
    /// </summary>
    static bool Shown(string path) => GameObject.Find("UIRoot").transform.Find(path.Substring(7).TrimEnd('/')) is Transform t && t.gameObject.activeInHierarchy;

    // the AudioSource the game's audio manager plays under this clip name, while it plays
    static AudioSource Playing(string name) =>
        Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.name == name && a.isPlaying);

    /// <summary>
    /// Found again on each use, so it follows the HUD of whatever level is loaded.
    /// </summary>
    static MainGamePanelCom Hud => Object.FindObjectOfType<MainGamePanelCom>();

    /// <summary>
    /// Calls Load on every read, so assertions see the stored record rather than a SettingInfo the
    /// test holds.
    /// </summary>
    static SettingInfo Saved => Mgr.saveMgr.Load<SettingInfo>();

    // frames of real time, for the HUD's coin flight (ResourceAnimEffCom waits with Task.Delay)
    static void Until(System.Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Gives up after five seconds of wall time without failing, so the assertion after each
        // call is what reports a condition never met.
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            // Engine time moves one frame per pass, while the short sleep lets real-time delays
            // elapse between frames.
            EngineHost.Step(1f / 60);
            System.Threading.Thread.Sleep(5);
        }
    }

    // ---- boot and the UI framework ----

    [Fact]
    public void TheSettingsPanelOpensAboveTheMainPanelOverTheMaskAndCloses()
    {
        // After boot the loading panel is gone and the main panel sits at layer 2; a masked panel
        // opened above it gets order 4, with the mask at 3 placed directly before it among the
        // siblings.
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Assert.Null(Mgr.uiMgr.Get<LoadingPanel>());
        Assert.Equal(2, Mgr.uiMgr.Get<MainGamePanel>().GetCurrentSortLayer());

        Tap(Main + "Top/Left/SettingBtn");
        SettingPanel settings = Mgr.uiMgr.Get<SettingPanel>();
        Assert.Equal(4, settings.m_go.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(3, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(settings.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());
        // PrintScreen's indented tree shows the mask, with its BG child, immediately above the
        // panel.
        Assert.Contains("  Mask\n    BG\n  SettingPanel\n", EngineHost.PrintScreen());

        // Closing the only masked panel removes both the panel and the mask from the manager and
        // from the screen.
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
        // A second masked panel raises the order by two again, 6 for the panel and 5 for the mask,
        // and the mask moves to just below it.
        QuitPanel quit = Mgr.uiMgr.Add<QuitPanel>();
        Assert.Equal(6, quit.GetCurrentSortLayer());
        Assert.Equal(5, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(quit.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());

        // a second Add of an open panel shows the same one again
        Assert.Same(settings, Mgr.uiMgr.Add<SettingPanel>());
        // Main, settings and quit: the repeated Add created no new entry.
        Assert.Equal(3, UI.m_currentUI.Count);

        Tap("UIRoot/QuitPanel/CloseBtn");
        Assert.Null(Mgr.uiMgr.Get<QuitPanel>());
        // With quit closed the mask falls back to order 3 under the settings panel.
        Assert.Equal(3, UI.mask.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(settings.m_go.transform.GetSiblingIndex() - 1, UI.mask.transform.GetSiblingIndex());

        // closing what is not open does nothing; a system panel is only hidden unless forced
        Mgr.uiMgr.Close<QuitPanel>();
        Mgr.uiMgr.Add<LoadingPanel>();
        // The loading panel draws at order 10000, above any panel stacked from the main one.
        Assert.Equal(10000, Mgr.uiMgr.Get<LoadingPanel>().m_go.GetComponent<Canvas>().sortingOrder);
        Mgr.uiMgr.Close<LoadingPanel>();
        Assert.NotNull(Mgr.uiMgr.Get<LoadingPanel>());
        // Close with both flags set removes it, where the plain Close above left it registered.
        Mgr.uiMgr.Close<LoadingPanel>(true, true);
        Assert.Null(Mgr.uiMgr.Get<LoadingPanel>());
    }

    // ---- entering a level ----

    [Fact]
    public void TheNextLevelsSceneStartsWithItsMusicItsTruckAndShadowsBySetting()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // a level's end, as ShipUse ends level 4: the next level, shadows off from level 5, the world carried on
        DataStatic.player.GetCurrentWorld().SetStartBaseUnlock(true);
        DataStatic.player.SetLevel(5);
        SettingInfo setting = Saved;
        setting.shadow = false;
        Mgr.saveMgr.Save(setting);
        DataStatic.player.ChangeWorld();
        SceneStatic.ChangeToDefaultScene();
        // Steps at most 600 frames, ten seconds at 1/60, until the main panel shows and the new
        // controller, named S105 for level 5, is in place.
        for (int i = 0; i < 600 && !(Scenes.MainPanelShown() && BaseIncGameController.ins.name == "S105"); i++) EngineHost.Step(1f / 60);

        Transform level = BaseIncGameController.ins.transform;
        Assert.Equal("S105", level.name);
        // At level 5 the track is bgm_level3_1.
        Assert.NotNull(Playing("bgm_level3_1"));
        Assert.Null(Playing("bgm_level1_1"));   // the last level's track ends
        Assert.True(BaseIncGameController.ins.TruckUse.activeSelf);   // hidden at load, shown by the open start zone
        // Unlike a new game, this level loads with the start milk box hidden.
        Assert.False(level.Find("SceneRoot/StartMilkBox").gameObject.activeSelf);
        // The saved shadow=false reaches QualitySettings when the scene starts.
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);

        // the loaded coin effect is what a coin event puts in the world
        EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, new Vector3(1, 2, 3));
        GameObject coin = GameObject.Find("SingleCoin(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), coin.transform.position);
        // The spawned coin removes itself within 3.1 seconds of engine time.
        Wait(3.1f);
        Assert.Null(GameObject.Find("SingleCoin(Clone)"));
    }

    [Fact]
    public void ANewGameKeepsItsStartBoxAndShadowsAndTheTruckComesAtLevelThreeOnlyFromQuestTitleEight()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // A fresh run keeps the start milk box and full shadows.
        Assert.True(BaseIncGameController.ins.transform.Find("SceneRoot/StartMilkBox").gameObject.activeSelf);
        Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
        GameObject truck = BaseIncGameController.ins.TruckUse;
        // At the starting level an unlock level-up shows the truck.
        EvtDispatcher.Trigger(Events.OnUnlockLevelUp);
        Assert.True(truck.activeSelf);

        // Hidden again to see which event shows it at level 3: with quest title 7 neither the
        // unlock nor the quest event does, at 8 the quest event does.
        truck.SetActive(false);
        DataStatic.player.SetLevel(3);
        DataStatic.player.GetQuestInfo().CurQuestTitle = 7;
        EvtDispatcher.Trigger(Events.OnUnlockLevelUp);
        EvtDispatcher.Trigger(Events.OnAddQuestTitle);
        Assert.False(truck.activeSelf);
        DataStatic.player.GetQuestInfo().CurQuestTitle = 8;
        EvtDispatcher.Trigger(Events.OnAddQuestTitle);
        Assert.True(truck.activeSelf);
    }

    // ---- save and load ----

    [Fact]
    public void CoinsLevelAndSettingsComeBackInTheNextRun()
    {
        // The returned folder is kept so the second run loads what the first one saved.
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        Tap(Main + "Top/Left/SettingBtn");
        // Tapping a row's OnBtn turns that setting off.
        Tap(Grid + "Music/OnBtn");
        Tap(Grid + "Vibration/OnBtn");
        Tap("UIRoot/SettingPanel/Root/CloseBtn");
        DataStatic.player.SetCoin(2500);
        DataStatic.player.SetLevel(2);
        // The quit event is what stores the unforced coins and level here; a plain restart loses
        // unforced coins, as the next test shows.
        EngineHost.RaiseApplicationQuit();

        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal("S102", BaseIncGameController.ins.name);
        Assert.Equal(2500, DataStatic.player.GetCoin());
        // Music was saved off, so the level 2 track stays silent.
        Assert.Null(Playing("bgm_level2_1"));
        Tap(Main + "Top/Left/SettingBtn");
        Assert.True(Shown(Grid + "Music/OffBtn"));
        Assert.True(Shown(Grid + "Vibration/OffBtn"));
        // Sound was never tapped and still shows its OnBtn.
        Assert.True(Shown(Grid + "Sound/OnBtn"));
    }

    [Fact]
    public void CoinsSetWithoutASaveAreLostUnlessForcedOrTheGameLosesFocus()
    {
        // Three passes over one folder: an unforced SetCoin is lost on restart, a forced one is
        // stored at once, and a focus loss stores an unforced one.
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetCoin(500);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal(0, DataStatic.player.GetCoin());

        DataStatic.player.SetCoin(700, force: true);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal(700, DataStatic.player.GetCoin());

        DataStatic.player.SetCoin(900);
        EngineHost.RaiseApplicationFocus(false);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal(900, DataStatic.player.GetCoin());
    }

    // ---- static data ----

    [Fact]
    public void ATableCopyInTheDataFolderIsReadBeforeTheShippedOne()
    {
        // Restart without Boot, so the table copy is in place before the data loads.
        string dir = GameRun.Restart();
        DataSources shipped;
        using (FileStream f = File.OpenRead(Application.streamingAssetsPath + "/Protos/DataSources.bytes"))
            shipped = ProtoBuf.Serializer.Deserialize<DataSources>(f);
        // Renames the first character in a copy of the shipped table written to the run folder's
        // Protos; after boot the lookup by that id returns the new name.
        shipped.m_CharacterData[0].Name = "Updated";
        Directory.CreateDirectory(dir + "/Protos");
        using (FileStream f = File.Create(dir + "/Protos/DataSources.bytes"))
            ProtoBuf.Serializer.Serialize(f, shipped);

        Assert.True(GameRun.Boot());
        Assert.Equal("Updated", DicStatic.GetCharacterById(shipped.m_CharacterData[0].Id).Name);
    }

    // ---- localization ----

    static Dictionary<string, string> Zh() =>
        File.ReadAllLines(Application.dataPath + "/Resources/Localization/zh.txt")
            .Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);

    [Fact]
    public void TheMainScreensTextsComeFromTheChineseFile()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // Zh splits each line at its first '=' only, so a value may itself hold '='; lines without
        // '=' are skipped, and a repeated key would make ToDictionary throw.
        Dictionary<string, string> zh = Zh();
        string screen = EngineHost.PrintScreen();
        // PrintScreen lists a text element as its name and quoted text, so these find the quest
        // title and two quest descriptions on the HUD.
        Assert.Contains("Txt \"" + zh["QuestTitle_0"] + "\"", screen);
        Assert.Contains("desTxt \"" + zh["Quest_1"] + "\"", screen);
        Assert.Contains("desTxt \"" + zh["Quest_2"] + "\"", screen);
        // The loaded dictionary has as many entries as the file has key lines.
        Assert.Equal(zh.Count, Mgr.localizationMgr.GetCurDic().Count);
    }

    [Fact]
    public void AMissingKeyThrowsAndEveryLanguageFallsBackToChinese()
    {
        GameRun.Restart();
        // Only the managers start, without loading a level.
        Assert.True(GameRun.StartManagers());
        // An unknown key throws instead of returning a fallback text.
        Assert.Throws<KeyNotFoundException>(() => Mgr.localizationMgr.GetStr("NoSuchKey"));
        var loc = (PririTo.LocalizationManager)Mgr.localizationMgr;
        // English, French and both Chinese codes all resolve to ChineseSimplified.
        foreach (SystemLanguage lang in new[] { SystemLanguage.English, SystemLanguage.Chinese, SystemLanguage.French, SystemLanguage.ChineseSimplified })
            Assert.Equal(SystemLanguage.ChineseSimplified, loc.GetFinalLang(lang));
    }

    // ---- music and sounds ----

    [Fact]
    public void TheLevelsMusicPlaysTapsSoundAndTheSwitchesAndSliderRuleThem()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // The level music loops from boot.
        Assert.True(Playing("bgm_level1_1").loop);
        Tap(Main + "Top/Left/SettingBtn");
        // Tapping a switch plays the tap sound while sounds are on.
        Tap(Grid + "Vibration/OnBtn");
        Assert.NotNull(Playing("tap"));

        // Sounds off; after two seconds for the last tap sound to end, another tap plays nothing
        // while the music goes on.
        Tap(Grid + "Sound/OnBtn");
        Wait(2);
        Tap(Grid + "Vibration/OffBtn");
        Assert.Null(Playing("tap"));
        Assert.NotNull(Playing("bgm_level1_1"));

        // The music switch stops and restarts the level track.
        Tap(Grid + "Music/OnBtn");
        Assert.Null(Playing("bgm_level1_1"));
        Tap(Grid + "Music/OffBtn");
        Assert.NotNull(Playing("bgm_level1_1"));

        Object.FindObjectOfType<UnityEngine.UI.Slider>().value = 0.3f;   // the volume slider dragged
        // The slider sets both the playing track's volume and the saved voiceAdjust.
        Assert.Equal(0.3f, Playing("bgm_level1_1").volume);
        Assert.Equal(0.3f, Saved.voiceAdjust);
    }

    // the playing music track at each change over `seconds`, with the time it started
    static List<(float at, string track)> Tracks(float seconds)
    {
        // Samples every half second of engine time, so 160 seconds gives 320 samples and the
        // recorded start times are accurate only to that step.
        var seen = new List<(float, string)>();
        for (float t = 0; t < seconds; t += 0.5f)
        {
            // Joins the names of all playing bgm sources, so two at once would appear as one
            // combined entry.
            string now = string.Join(",", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.name.StartsWith("bgm")).Select(a => a.name));
            if (now != "" && (seen.Count == 0 || seen[^1].Item2 != now)) seen.Add((Time.time, now));   // a track's end may leave a frame of silence
            EngineHost.Step(0.5f);
        }
        return seen;
    }

    [Fact]
    public void TheMusicTurnsThroughTheThreeTracksFromTheLevelsOwnEvenWithSoundsOff()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        // Over 160 seconds the music goes level 1, 2, 3 and back to 1.
        var seen = Tracks(160);
        Assert.Equal(new[] { "bgm_level1_1", "bgm_level2_1", "bgm_level3_1", "bgm_level1_1" }, seen.Select(s => s.track));
        // Precision 0 rounds to whole seconds: about 43 s between the second and third starts,
        // about 74 s between the third and fourth.
        Assert.Equal(43f, seen[2].at - seen[1].at, 0);
        Assert.Equal(74f, seen[3].at - seen[2].at, 0);

        // Sounds off and level 2 saved explicitly, because the restart below raises no quit or
        // focus event; the next run still plays level 2's track.
        SettingInfo setting = Saved;
        setting.sound = false;
        Mgr.saveMgr.Save(setting);
        DataStatic.player.SetLevel(2);
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.NotNull(Playing("bgm_level2_1"));
    }

    // ---- settings ----

    [Fact]
    public void EachSettingsToggleSavesAndShowsItsOtherButtonAndTheVolumeIsKept()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Tap(Main + "Top/Left/SettingBtn");
        // Each switch starts on, showing OnBtn; one tap swaps the pair and saves the setting off.
        foreach (string row in new[] { "Music", "Sound", "Vibration", "Shadow" })
        {
            Assert.False(Shown(Grid + row + "/OffBtn"));
            Tap(Grid + row + "/OnBtn");
            Assert.True(Shown(Grid + row + "/OffBtn"));
            Assert.False(Shown(Grid + row + "/OnBtn"));
        }
        SettingInfo saved = Saved;
        Assert.False(saved.music || saved.sound || saved.vibrate || saved.shadow);
        // Vibration and shadows take effect at once on VibrationUtils and QualitySettings.
        Assert.False(VibrationUtils.vibrate);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        // The volume set here survives closing and reopening the panel, as the slider's printed
        // value shows.
        Object.FindObjectOfType<UnityEngine.UI.Slider>().value = 0.4f;
        Tap("UIRoot/SettingPanel/Root/CloseBtn");
        Assert.Null(Mgr.uiMgr.Get<SettingPanel>());

        Tap(Main + "Top/Left/SettingBtn");
        Assert.Contains("Slider [slider 0.4]", EngineHost.PrintScreen());
        Assert.True(Shown(Grid + "Music/OffBtn"));
        // Turning shadows back on saves the setting and restores full shadows.
        Tap(Grid + "Shadow/OffBtn");
        Assert.True(Shown(Grid + "Shadow/OnBtn"));
        Assert.True(Saved.shadow);
        Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
    }

    // ---- the cheat page ----

    [Fact]
    public void SixTapsOnTheSettingsTitleOpenTheCheatPageWhoseButtonsWork()
    {
        GameRun.Restart();
        AppStatic.isCheat = true;   // as cpc.json's kouzhongzhihu sets it
        Assert.True(GameRun.Boot());
        Wait(1);   // the ads load
        Tap(Main + "Top/Left/SettingBtn");
        // Five taps on the title leave the cheat page hidden; the sixth opens it.
        for (int i = 0; i < 5; i++) Tap("UIRoot/SettingPanel/Root/Title/TitleTxt");
        Assert.False(Shown(Cheat));
        Tap("UIRoot/SettingPanel/Root/Title/TitleTxt");
        Assert.True(Shown(Cheat));
        SettingPanelCom page = Object.FindObjectOfType<SettingPanelCom>();
        // After the second of waiting both ad statuses read Ready.
        Assert.Equal("Ready", page.VideoStatusTxt.text);
        Assert.Equal("Ready", page.IntersitialTxt.text);

        // The money button adds 1000 coins at once, while the HUD counter reaches 1K only after
        // its animation, hence Until.
        Tap(Cheat + "Grid/MoreMoneyItem/ClickBtn");
        Assert.Equal(1000, DataStatic.player.GetCoin());
        Until(() => Hud.MoneyTxt.text == "1K");
        Assert.Equal("1K", Hud.MoneyTxt.text);

        // The speed buttons set Time.timeScale to 5 and back to 1.
        Tap(Cheat + "Grid/SpdUpItem/Click5Btn");
        Assert.Equal(5f, Time.timeScale);
        Tap(Cheat + "Grid/SpdUpItem/Click1Btn");
        Assert.Equal(1f, Time.timeScale);

        bool interstitialShown = false;
        // Set when any OnInterstitialReady event carries false, read here as the interstitial
        // having been shown.
        EvtDispatcher.AddListener(Events.OnInterstitialReady, args => interstitialShown |= !(bool)args[0]);
        Tap(Cheat + "Grid/RewardVideo/ClickBtn");
        Tap(Cheat + "Grid/Intersitial/ClickBtn");
        Wait(3);
        Assert.Equal("True", page.VideoStatusTxt.text);   // watched to the end
        Assert.True(interstitialShown);

        // Hiding the UI makes GameObject.Find miss UIRoot; a world tap near the top-right corner
        // brings it back.
        Tap(Cheat + "Grid/ToggleUIItem/ClickBtn");
        Assert.Null(GameObject.Find("UIRoot"));
        EngineHost.TapWorld(new Vector2(Screen.width - 10, Screen.height - 10));
        EngineHost.Run(2);
        Assert.NotNull(GameObject.Find("UIRoot"));
        Tap(Cheat + "CheatCloseBtn");
        Assert.False(Shown(Cheat));
    }

    [Fact]
    public void WithoutTheCheatFlagTheTitleTakesNoTapsAndTheBoxButtonsFollowTheLevel()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Tap(Main + "Top/Left/SettingBtn");
        // Without AppStatic.isCheat, TapUI returns false for every tap on the title and the page
        // stays hidden.
        for (int i = 0; i < 6; i++) Assert.False(EngineHost.TapUI("UIRoot/SettingPanel/Root/Title/TitleTxt"));
        Assert.False(Shown(Cheat));

        // the page's box buttons, as they would go on it
        SettingPanelCom page = Object.FindObjectOfType<SettingPanelCom>();
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        // Invoked directly: at the starting level the cheese button adds no box and the milk
        // button adds one base box.
        page.AddCheeseBtn.onClick.Invoke();
        Assert.Equal(0, player.GetBoxCount(BoxType.Cheese));
        page.AddMilkBtn.onClick.Invoke();
        Assert.Equal(1, player.GetBoxCount(BoxType.Base));
    }

    // ---- the HUD ----

    [Fact]
    public void TheHudCountsTheCarriedBoxesAndTheCoins()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        // The package counter stays hidden until the player carries a package box.
        Assert.False(Hud.PackageBox.activeSelf);
        player.AddPackageBox();
        player.AddPackageBox();
        player.AddBaseBox();
        Assert.True(Hud.PackageBox.activeSelf);
        Assert.Equal("2", Hud.PackageTxt.text);
        Assert.Equal("1", Hud.BaseBoxTxt.text);

        DataStatic.player.SetCoin(2400, true, player.transform.position);   // a sale's coins fly to the HUD
        // The coins fly first, so the counter is awaited rather than read at once.
        Until(() => Hud.MoneyTxt.text == "2.4K");
        Assert.Equal("2.4K", Hud.MoneyTxt.text);
    }

    [Fact]
    public void CoinsShowAsThemselvesBelowAThousandThenInKAndMWithOneDecimal()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // Starting at int.MaxValue makes each value below a spend.
        DataStatic.player.SetCoin(int.MaxValue);
        // each spend refreshes the counter at once
        foreach (var (coins, text) in new[] { (2345678, "2.3M"), (1000000, "1M"), (1550, "1.6K"), (1000, "1K"), (999, "999"), (0, "0") })
        {
            // Worked: 2345678 rounds to 2.3M and 1550 to 1.6K, a whole 1000000 shows 1M with no
            // .0, and 999 stays as digits.
            DataStatic.player.SetCoin(coins);
            Assert.Equal(text, Hud.MoneyTxt.text);
        }
    }

    // ---- the camera ----

    [Fact]
    public void TheCameraFollowsThePlayerAndPansToANewUnlockAndBackWithTheJoystickHidden()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        Transform cam = CameraFollow.Get().transform;
        // Full forward input for two seconds, then five idle seconds so the camera catches up with
        // the stopped player.
        player.joyStick.axisY.axisValue = 1;
        Wait(2);
        player.joyStick.axisY.axisValue = 0;
        Wait(5);
        Assert.True(player.transform.position.z > 2);
        // The camera rests at an offset of (0, 12, -9) from the player, within 0.1.
        Assert.True(Vector3.Distance(player.transform.position + new Vector3(0, 12, -9), cam.position) < 0.1f);

        Vector3 from = cam.position;
        EvtDispatcher.Trigger(Events.OnFirstUnlockLevelUp, new object[] { 2 });   // as WorkTableUse at tech level 2
        // During the pan the joystick is hidden; 1.1 s later the camera is at the unlock's view
        // point, and 2.6 s after that it is back where it started, with the joystick shown again.
        Assert.False(player.joyStick.gameObject.activeSelf);
        Wait(1.1f);
        Assert.True(Vector3.Distance(new Vector3(10.43739f, -0.37f, -16.93557f), cam.position) < 0.001f);
        Wait(2.6f);
        Assert.True(Vector3.Distance(from, cam.position) < 0.001f);
        Assert.True(player.joyStick.gameObject.activeSelf);
    }

    [Fact]
    public void AWorldTapReachesTheClickableThereButNotThroughAPanel()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Camera cam = Camera.main;
        GameObject root = new GameObject("BalloonRoot");
        GameObject balloon = new GameObject("DropBalloon");
        balloon.transform.SetParent(root.transform);
        balloon.transform.position = cam.transform.position + cam.transform.forward * 10 + Vector3.down * 3;   // below the HUD's views
        balloon.AddComponent<BoxCollider>();
        balloon.AddComponent<DropBalloonCom>();
        GameObject box = new GameObject("Box");
        box.transform.SetParent(balloon.transform, false);
        // The box's collider starts disabled; the last assert shows it enabled 2.1 s after the
        // pop.
        box.AddComponent<BoxCollider>().enabled = false;
        box.AddComponent<DropBalloonBoxItemCom>();
        // The balloon's screen point, used for both taps.
        Vector2 at = cam.WorldToScreenPoint(balloon.transform.position);

        Tap(Main + "Top/Left/SettingBtn");
        Wait(0.2f);
        // With the settings panel open the tap is blocked: the balloon survives and no click
        // plays.
        EngineHost.TapWorld(at);
        EngineHost.Run(2);
        // Unity's == reports a destroyed object as null, which Assert.Null would not see, hence
        // the comparisons.
        Assert.False(balloon == null);
        Assert.Null(Playing("click"));

        Tap("UIRoot/SettingPanel/Root/CloseBtn");
        Wait(0.2f);
        EngineHost.TapWorld(at);
        EngineHost.Run(2);
        // With the panel closed the same tap destroys the balloon, plays click and moves the box
        // up to the balloon's parent.
        Assert.True(balloon == null);
        Assert.NotNull(Playing("click"));
        Assert.Same(root.transform, box.transform.parent);
        Wait(2.1f);
        Assert.True(box.GetComponent<BoxCollider>().enabled);
    }
}
