// The guides, offline time, screen fits and widgets, the panels nothing in the game opens, daily
// sign-in and the asset/web infrastructure: from the start (GameRun.Boot) and by taps where a
// player has them, otherwise through the calls the game's own code offers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemsTests
{
    static void NewRun()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
    }

    static Transform UI(string path) => GameObject.Find("UIRoot").transform.Find(path);
    static bool Shows(string path) => UI(path)?.gameObject.activeInHierarchy == true;

    // The player's last leave, as saved, moved `mins` minutes back (the clock of a test does not move).
    internal static void LeftMinutesAgo(int mins)
    {
        PlayerRecordInfo record = Mgr.saveMgr.Load<PlayerRecordInfo>();
        record.lastLeaveGameDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddMinutes(-mins));
        Mgr.saveMgr.Save(record);
    }

    // A UI object on the main panel: inactive, so that Awake waits for the fields a scene would set.
    static GameObject Widget(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent ?? UI("MainGamePanel/Root"), false);
        return go;
    }

    static PlayerRecordModel SavedRecord() => PlayerRecordModel.GetPlayerRecord(Mgr.saveMgr.Load<PlayerRecordInfo>());

    // A run that starts at `level`, saved so by the run before it.
    static void BootAtLevel(int level)
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(level);
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
    }

    // The machine dialog, as WorkTableUse, StartOpenMilkUse, OpenPackage/CheeseMachiemUse and
    // LandExpandUseCom open it: the title, text and picture of the machine type; Get closes it.
    [Fact]
    public void TheMachineDialogShowsThePageOfEachMachineType()
    {
        NewRun();
        string[] pictures = { "tech", "milk", "package", "cheese", "cake", "factory" };
        for (int type = 0; type < 6; type++)
        {
            Mgr.uiMgr.Add<MachineDirection>().ChangePanel(type, type != 0);
            Assert.Equal(Mgr.localizationMgr.GetStr("MachineDirection_Title" + type), UI("MachineDirection/Root/Title").GetComponent<Text>().text);
            Assert.Equal(Mgr.localizationMgr.GetStr("MachineDirection_Des" + type), UI("MachineDirection/Root/Center/centerTextMain").GetComponent<Text>().text);
            foreach (string p in pictures) Assert.Equal(p == pictures[type], Shows("MachineDirection/Root/Center/centerImg/" + p));
            Assert.Equal(type != 0, Shows("MachineDirection/Root/Center/Icon"));
        }
        Assert.Contains("Title \"工厂\"", EngineHost.PrintScreen());
        Assert.True(EngineHost.TapUI("MachineDirection/Root/GetButton"));
        EngineHost.Run(1);
        Assert.Null(Mgr.uiMgr.Get<MachineDirection>());
        Assert.Null(UI("MachineDirection"));
    }

    // At level 4 the truck opens its three-page guide once: pages by taps, one lit dot per
    // page (none on the last), Get closes it and its mask; the truck's next start does not reopen it.
    [Fact]
    public void TheTruckAtLevel4ShowsItsThreePagesOnce()
    {
        BootAtLevel(4);
        TruckUse truck = BaseIncGameController.ins.TruckUse.GetComponent<TruckUse>();   // the level's truck, hidden until the first unlock
        EvtDispatcher.Trigger(Events.OnUnlockLevelUp);
        EngineHost.Run(2);

        const string root = "AfterTruckDirectionPanel/Root/";
        Assert.True(Shows(root + "First") && Shows(root + "Bottom/PointSet/gray/blue") && Shows("Mask"));
        Assert.True(EngineHost.TapUI(root + "First"));
        Assert.True(Shows(root + "Second") && !Shows(root + "First") && Shows(root + "Bottom/PointSet/gray (1)/blue") && !Shows(root + "Bottom/PointSet/gray/blue"));
        Assert.True(EngineHost.TapUI(root + "Second"));
        Assert.True(Shows(root + "third") && !Shows(root + "Second") && !Shows(root + "Bottom/PointSet"));
        Assert.True(EngineHost.TapUI(root + "third/Center/Get"));
        EngineHost.Run(2);
        Assert.Null(Mgr.uiMgr.Get<AfterTruckDirectionPanel>());
        Assert.Null(UI("Mask"));
        Assert.True(DataStatic.player.GetOpenAfterTruckDirectionPanel());

        truck.Init();
        Assert.Null(Mgr.uiMgr.Get<AfterTruckDirectionPanel>());
    }

    // The guide after the feed worker's unlock, opened as FeedWorkerCom.StopFollow opens it:
    // its button starts it, each page takes taps only once its picture has faded in, and the third
    // tap on the second page closes it.
    [Fact]
    public void TheWorkerGuideTurnsItsPagesAfterTheFadesAndClosesOnTheThirdTap()
    {
        NewRun();
        Mgr.uiMgr.Add<AfterWorkerUnlockDirection>(true).Open();
        const string root = "AfterWorkerUnlockDirection/Root/";
        Assert.True(Shows(root + "open") && !Shows(root + "First"));

        Assert.True(EngineHost.TapUI(root + "open"));
        Assert.True(Shows(root + "First") && Shows("Mask") && !Shows(root + "open"));
        EngineHost.TapUI(root + "First");                    // before the fade: nothing
        Assert.True(Shows(root + "First"));
        EngineHost.Run(40);
        Assert.True(Shows(root + "First/Center/centerImg/finger"));
        Assert.True(EngineHost.TapUI(root + "First"));
        Assert.True(Shows(root + "Second") && !Shows(root + "First") && !Shows(root + "Bottom/PointSet"));
        EngineHost.Run(40);
        Assert.True(EngineHost.TapUI(root + "Second"));
        Assert.True(EngineHost.TapUI(root + "Second"));
        Assert.NotNull(Mgr.uiMgr.Get<AfterWorkerUnlockDirection>());
        Assert.True(EngineHost.TapUI(root + "Second"));
        EngineHost.Run(1);
        Assert.Null(Mgr.uiMgr.Get<AfterWorkerUnlockDirection>());
        Assert.Null(UI("Mask"));
    }

    // In level 1 the drag guide shows until the player moves, and again after 3 s standing still;
    // from level 2 on it never shows.
    [Fact]
    public void TheDragGuideShowsInLevel1UntilThePlayerMovesAndAfterStandingStill()
    {
        NewRun();
        const string guide = "MainGamePanel/Root/Bottom/Middle/DragGuide";
        ETCJoystick stick = UnityEngine.Object.FindObjectOfType<BasePlayerCtrl>().joyStick;
        Assert.True(Shows(guide));
        stick.axisY.axisValue = 1;
        EngineHost.Run(10);
        Assert.False(Shows(guide));
        stick.axisY.axisValue = 0;
        EngineHost.Run(150);
        Assert.False(Shows(guide));
        EngineHost.Run(40);
        Assert.True(Shows(guide));

        BootAtLevel(2);
        Assert.False(Shows(guide));
        EngineHost.Run(200);
        Assert.False(Shows(guide));
    }

    // The next start counts the minutes since the player left (what TrainCom reads at its
    // start); switching away and quitting record a new leave time.
    [Fact]
    public void LeavingRecordsTheLeaveTimeAndTheNextStartCountsTheMinutesAway()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LeftMinutesAgo(7);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal(7, DataStatic.playerRecord.GetOfflineMins());

        EngineHost.RaiseApplicationFocus(false);
        Assert.Equal(0, DataStatic.playerRecord.GetOfflineMins());
        Assert.Equal(0, SavedRecord().GetOfflineMins());
        EngineHost.RaiseApplicationFocus(true);

        LeftMinutesAgo(30);
        EngineHost.RaiseApplicationQuit();
        Assert.Equal(0, SavedRecord().GetOfflineMins());
    }

    [Fact]
    public void OfflineMinutesAreWholeMinutesAndNoneWhenTheLeaveTimeIsAhead()
    {
        PlayerRecordInfo record = new PlayerRecordInfo();
        record.InitDefault();
        record.lastLeaveGameDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddSeconds(-150));
        Assert.Equal(2, PlayerRecordModel.GetPlayerRecord(record).GetOfflineMins());
        record.lastLeaveGameDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddHours(1));
        Assert.Equal(0, PlayerRecordModel.GetPlayerRecord(record).GetOfflineMins());
    }

    // The rating panel as its code offers it: "like it?" first; yes opens the store page, and
    // after any answer it is not offered again.
    [Fact]
    public void TheRatingPanelOpensTheStorePageOnYesAndIsNotOfferedAgain()
    {
        NewRun();
        Assert.True(DataStatic.playerRecord.CanRatingPopup());
        bool closed = false;
        Mgr.uiMgr.Add<RatingPanel>().AddCloseAct(() => closed = true);
        Assert.True(Shows("RatingPanel/DoYouLikeRoot") && !Shows("RatingPanel/DoYou5StarRoot") && Shows("Mask"));

        string log = GameRun.Log(() => Assert.True(EngineHost.TapUI("RatingPanel/DoYouLikeRoot/DoYouLikeYesBtn")));
        Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, log);
        EngineHost.Run(1);
        Assert.True(closed);
        Assert.Null(UI("RatingPanel"));
        Assert.Null(UI("Mask"));
        Assert.False(DataStatic.playerRecord.CanRatingPopup());
    }

    [Fact]
    public void RatingIsNotOfferedAfterANoOrAfterThreeShows()
    {
        NewRun();
        Mgr.uiMgr.Add<RatingPanel>();
        string log = GameRun.Log(() => Assert.True(EngineHost.TapUI("RatingPanel/DoYouLikeRoot/DoYouLikeNoBtn")));
        Assert.DoesNotContain("OpenURL", log);
        Assert.Null(Mgr.uiMgr.Get<RatingPanel>());
        Assert.False(SavedRecord().CanRatingPopup());

        NewRun();
        DataStatic.playerRecord.AddRatingPopupTimes();
        DataStatic.playerRecord.AddRatingPopupTimes();
        Assert.True(DataStatic.playerRecord.CanRatingPopup());
        DataStatic.playerRecord.AddRatingPopupTimes();
        Assert.False(SavedRecord().CanRatingPopup());
    }

    // The quit panel as its code offers it: yes saves the player and quits the application.
    [Fact]
    public void QuitYesSavesThePlayerAndQuits()
    {
        NewRun();
        DataStatic.player.SetCoin(321);
        Mgr.uiMgr.Add<QuitPanel>();
        Assert.True(EngineHost.TapUI("QuitPanel/Root/YesBtn"));
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal(321, Mgr.saveMgr.Load<PlayerInfo>().coinStr);
    }

    [Fact]
    public void QuitNoAndCloseOnlyCloseThePanel()
    {
        NewRun();
        foreach (string button in new[] { "QuitPanel/Root/NoBtn", "QuitPanel/CloseBtn" })
        {
            Mgr.uiMgr.Add<QuitPanel>();
            Assert.True(EngineHost.TapUI(button));
            EngineHost.Run(1);
            Assert.Null(UI("QuitPanel"));
            Assert.Null(UI("Mask"));
        }
        Assert.False(EngineHost.QuitRequested);
    }

    // Daily sign-in through SignupUtils: once a day, counting the days.
    [Fact]
    public void SignInWorksOnceADay()
    {
        NewRun();
        Assert.True(SignupUtils.CanSignup());
        Assert.True(SignupUtils.Signup());
        Assert.Equal(1, SignupUtils.GetSignupDays());
        Assert.False(SignupUtils.CanSignup());
        Assert.False(SignupUtils.Signup());
        Assert.Equal(1, SignupUtils.GetSignupDays());
    }

    [Fact]
    public void SignInOpensAgainOnALaterDayOrYear()
    {
        PlayerRecordInfo record = new PlayerRecordInfo();
        record.InitDefault();
        foreach (DateTime last in new[] { DateTime.Now.AddDays(-1), new DateTime(DateTime.Now.Year - 1, 12, 31) })
        {
            record.lastSignupDate = TimeUtils.GetDateTimeStr(last);
            Assert.True(PlayerRecordModel.GetPlayerRecord(record).CanSignup());
        }
        record.lastSignupDate = TimeUtils.GetDateTimeStr(DateTime.Now.Date);
        Assert.False(PlayerRecordModel.GetPlayerRecord(record).CanSignup());
    }

    // The drop-resource offer as its code offers it: the resource's picture, title and amount;
    // the video's reward runs the offer's action and closes it.
    [Fact]
    public void TheDropOfferGivesItsRewardAfterTheVideo()
    {
        NewRun();
        bool rewarded = false;
        GetResourcesPanel.AddGetResources(2, 5, 1, () => rewarded = true);
        const string content = "GetResourcesPanel/Root/Content/";
        Assert.True(Shows(content + "Icons/Cheese") && !Shows(content + "Icons/Milk") && Shows(content + "Contain/Icons/Cheese"));
        string screen = EngineHost.PrintScreen();
        Assert.Contains("TitleTxt [btn] \"奶酪\"", screen);
        Assert.Contains("desTxt \"观看视频获得5块奶酪\"", screen);
        Assert.Contains("CountText \"5\"", screen);

        Assert.True(EngineHost.TapUI(content + "RewardBtn"));
        Assert.False(rewarded);
        EngineHost.Run(200);
        Assert.True(rewarded);
        Assert.Null(UI("GetResourcesPanel"));
    }

    [Fact]
    public void TheDropOfferClosedWithoutTheVideoGivesNothing()
    {
        NewRun();
        bool rewarded = false;
        foreach (string button in new[] { "GetResourcesPanel/Root/CloseBtn", "GetResourcesPanel/Root/Content/CancelBtn" })
        {
            GetResourcesPanel.AddGetResources(0, 3, 1, () => rewarded = true);
            Assert.True(EngineHost.TapUI(button));
            EngineHost.Run(200);
            Assert.Null(UI("GetResourcesPanel"));
        }
        Assert.False(rewarded);
    }

    // The tip toast shows its text, plays its animation back after its time and closes.
    [Fact]
    public void TheTipToastShowsItsTextForItsTimeAndCloses()
    {
        NewRun();
        TipPanel.Add("tip", 1f);
        Assert.Contains("InfoTxt \"tip\"", EngineHost.PrintScreen());
        EngineHost.Run(50);
        Assert.NotNull(UI("TipPanel"));
        EngineHost.Run(120);
        Assert.Null(UI("TipPanel"));
    }

    // The finger effect jumps to the finger on OnClickSpeedUp and fades out.
    [Fact]
    public void TheFingerEffectFollowsTheFingerAndFades()
    {
        NewRun();
        Mgr.uiMgr.Add<FingerEffPanel>();
        Image finger = UI("FingerEffPanel/Root/FingerEff").GetComponent<Image>();
        Assert.Equal(0, finger.color.a);
        EngineHost.TapWorld(new Vector2(560, 840));
        EngineHost.Step(1f / 60);
        EvtDispatcher.Trigger(Events.OnClickSpeedUp);
        float rate = 720 / 1125f;
        Assert.Equal(new Vector3(200 / rate, 200 / rate, 0), finger.transform.localPosition);
        EngineHost.Run(8);
        Assert.True(finger.color.a > 0.5f);
        EngineHost.Run(30);
        Assert.Equal(0, finger.color.a, 3);
        Assert.Equal(0.8f, finger.transform.localScale.x, 3);
    }

    // The screen fits on the stand-in's screen (an Android phone): the iPad and iPhone-notch
    // fits leave their panel alone.
    [Fact]
    public void TheScreenFitsFollowTheStandInsScreen()
    {
        NewRun();
        RectTransform device = (RectTransform)Widget("Device").transform;
        device.sizeDelta = new Vector2(400, 600);
        device.localPosition = new Vector3(0, 50, 0);
        device.gameObject.AddComponent<IPadFitCom>().maxHeightPercent = 0.2f;
        IOSShapedScreenFitCom notch = device.gameObject.AddComponent<IOSShapedScreenFitCom>();
        device.gameObject.SetActive(true);
        EngineHost.Run(150);

        Assert.True(notch.isInited);
        Assert.Equal(new Vector2(400, 600), device.sizeDelta);
        Assert.Equal(new Vector3(0, 50, 0), device.localPosition);
    }

    // Progress bars: the sized bar jumps to its value (clamped, two decimals) or glides there
    // when smooth, the fill bars fill, and the circle fills over its time and goes.
    [Fact]
    public void ProgressBarsShowTheirValues()
    {
        NewRun();
        GameObject barGo = Widget("Bar");
        Image fg = Widget("Fg", barGo.transform).AddComponent<Image>();
        fg.gameObject.SetActive(true);
        fg.rectTransform.sizeDelta = new Vector2(200, 20);
        UGUIProgressBarCom bar = barGo.AddComponent<UGUIProgressBarCom>();
        bar.fg = fg;
        barGo.SetActive(true);
        EngineHost.Step(1f / 60);
        bar.SetProgress(0.456f);
        Assert.Equal(92, fg.rectTransform.sizeDelta.x, 3);
        bar.SetProgress(7);
        Assert.Equal(200, fg.rectTransform.sizeDelta.x, 3);
        bar.smooth = 0.2f;
        bar.SetProgress(0.25f);
        EngineHost.Step(1f / 60);
        Assert.InRange(fg.rectTransform.sizeDelta.x, 51, 199);
        EngineHost.Run(30);
        Assert.Equal(50, fg.rectTransform.sizeDelta.x, 3);

        Image fill = Widget("Fill").AddComponent<Image>();
        fill.gameObject.AddComponent<UGUIProgressFillBarCom>();
        fill.gameObject.SetActive(true);
        fill.GetComponent<UGUIProgressFillBarCom>().SetProgress(-1);
        Assert.Equal(0, fill.fillAmount);

        GameObject circleGo = Widget("Circle");
        CircleProgressCom circle = circleGo.AddComponent<CircleProgressCom>();
        circle.fillImage = fill;
        circle.SetProgress(Vector3.up, BaseIncGameController.ins.transform, 1, true, 1);
        EngineHost.Run(30);
        Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
        EngineHost.Run(40);
        Assert.True(circleGo == null);
    }

    // The roll number spins up, and once a result is chosen slows down to it and reports it.
    [Fact]
    public void TheRollNumberStopsOnTheChosenText()
    {
        NewRun();
        GameObject num = Widget("Num", Widget("Roll").transform);
        ((RectTransform)num.transform).sizeDelta = new Vector2(100, 50);
        new GameObject("TextNum", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(num.transform, false);
        RollNumCom roll = num.transform.parent.gameObject.AddComponent<RollNumCom>();
        roll.prefab = num;
        roll.gameObject.SetActive(true);
        roll.SetRandOptions(new Dictionary<string, float> { { "1", 50 }, { "2", 50 } });
        EngineHost.Run(60);
        Assert.Equal(RollNumCom.MAX_ROLL_SPEED, roll.currentSpeed);
        string result = null;
        roll.Select(t => result = t, "7");
        EngineHost.Run(600);
        Assert.Equal("7", result);
        Assert.Equal(eRollNumState.Stop, roll.currentState);
        Assert.Contains(roll.textObjs, o => o.transform.Find("TextNum").GetComponent<Text>().text == "7" && Mathf.Abs(o.transform.localPosition.y) < roll.num_height / 2);
    }

    // Red points: a tap on a button toggles its point; a lit point lights its parents, which
    // clear only once none of their children is lit.
    [Fact]
    public void RedPointsLightTheirParentsUntilAllChildrenAreClear()
    {
        NewRun();
        GameObject menu = null;
        foreach (string path in new[] { "menu", "menu/role", "menu/worker" })
        {
            GameObject go = Widget(path.Substring(path.LastIndexOf('/') + 1), menu?.transform);
            go.AddComponent<Image>();
            RedPointCom com = go.AddComponent<RedPointCom>();
            com.path = path;
            com.redPointGo = Widget("redPoint", go.transform);
            go.SetActive(true);
            menu = menu ?? go;
        }
        const string role = "MainGamePanel/Root/menu/role", worker = "MainGamePanel/Root/menu/worker";
        Assert.True(EngineHost.TapUI(role));
        Assert.True(RedPointHandler.IsNodeRed("menu/role") && RedPointHandler.IsNodeRed("menu") && Shows("MainGamePanel/Root/menu/redPoint"));
        Assert.True(EngineHost.TapUI(worker));
        Assert.True(EngineHost.TapUI(role));
        Assert.False(RedPointHandler.IsNodeRed("menu/role"));
        Assert.True(RedPointHandler.IsNodeRed("menu"));
        Assert.True(EngineHost.TapUI(worker));
        Assert.False(RedPointHandler.IsNodeRed("menu") || Shows("MainGamePanel/Root/menu/redPoint") || Shows(worker + "/redPoint"));

        GameObject.Destroy(UI(worker).gameObject);   // the button's screen unloaded and loaded again
        EngineHost.Run(1);
        GameObject again = Widget("worker", menu.transform);
        again.AddComponent<Image>();
        RedPointCom point = again.AddComponent<RedPointCom>();
        point.path = "menu/worker";
        point.redPointGo = Widget("redPoint", again.transform);
        again.SetActive(true);
        Assert.True(EngineHost.TapUI(worker));
        Assert.True(Shows(worker + "/redPoint") && Shows("MainGamePanel/Root/menu/redPoint"));
    }

    // A file of this run's data folder (the device's own storage), written with `text`.
    static string DataFile(string name, string text)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    // A scene that lists bundles: the scene manager has the cache load each one from the data
    // folder (asset manager, load manager, local loader) and finishes only once they are in.
    [Fact]
    public void ASceneChangeLoadsItsBundlesFromTheDataFolderFirst()
    {
        NewRun();
        DataFile("AssetBundle/farm.ab", "bundle");
        SceneData scene = new SceneData();
        scene.sceneNames.Add("S1");
        scene.requirePrefabs.Add("farm");
        bool done = false;
        Mgr.sceneMgr.ChangeScene(scene, null, () => done = true, 0);
        EngineHost.Step(1f / 60);
        Assert.True(Mgr.cacheMgr.IsLoadingAsset() && !done);
        EngineHost.Run(30);
        Assert.True(done);
        Assert.False(Mgr.cacheMgr.IsLoadingAsset());
    }

    // Web loads run on local file URLs (the stand-in's web reaches files only): the file is
    // saved to its path (folders made), two callers of one URL share the download, a failed one
    // reports its error and can be tried again, the list form reports all paths, and UpdateFile
    // replaces its old copy.
    [Fact]
    public void WebLoadsSaveTheirFilesAndUpdateFileReplacesItsCopy()
    {
        NewRun();
        string url = "file://" + DataFile("server/a.txt", "new");
        string save = Path.Combine(Application.persistentDataPath, "got/a.txt");
        var got = new List<string>();
        Mgr.loadMgr.LoadFromWeb(url, save, p => { }, got.Add, e => got.Add("error " + e));
        Mgr.loadMgr.LoadFromWeb(url, save, p => { }, got.Add, e => got.Add("error " + e));
        EngineHost.Run(5);
        Assert.Equal(new[] { save, save }, got);
        Assert.Equal("new", File.ReadAllText(save));

        string c = "file://" + Path.Combine(Application.persistentDataPath, "server/c.txt");
        string saveC = Path.Combine(Application.persistentDataPath, "got/c.txt");
        Mgr.loadMgr.LoadFromWeb(c, saveC, p => { }, got.Add, e => got.Add("error"));
        EngineHost.Run(5);
        Assert.Equal("error", got[got.Count - 1]);
        DataFile("server/c.txt", "c");
        Mgr.loadMgr.LoadFromWeb(c, saveC, p => { }, got.Add, e => got.Add("error"));
        EngineHost.Run(5);
        Assert.Equal(saveC, got[got.Count - 1]);

        string b = "file://" + DataFile("server/b.txt", "b");
        var paths = new List<string> { Path.Combine(Application.persistentDataPath, "x/a"), Path.Combine(Application.persistentDataPath, "x/b") };
        List<string> all = null;
        Mgr.loadMgr.LoadFromWeb(new List<string> { url, b }, paths, p => { }, l => all = l, e => { });
        EngineHost.Run(5);
        Assert.Equal(paths, all);
        Assert.Equal("b", File.ReadAllText(paths[1]));

        string local = DataFile("UpdateFile/a.txt", "old");
        bool updated = false;
        new PririTo.UpdateFile(Mgr.loadMgr, local, url).UpdateLocalFile(() => updated = true, p => { }, e => { });
        Assert.False(File.Exists(local));
        EngineHost.Run(5);
        Assert.True(updated);
        Assert.Equal("new", File.ReadAllText(local));
    }

    // Local loads: callers of one path share one load and get the finished request; a missing
    // file reports its error; a stopped load calls nobody.
    [Fact]
    public void LocalLoadsShareAPathReportMissingFilesAndStop()
    {
        NewRun();
        string path = DataFile("Text/a.txt", "text");
        var got = new List<string>();
        Action<object> text = r => got.Add(((UnityEngine.Networking.UnityWebRequest)r).downloadHandler.text);
        Mgr.loadMgr.LoadFromLocal(path, eAssetType.Text, p => { }, text, got.Add);
        Mgr.loadMgr.LoadFromLocal(path, eAssetType.Text, p => { }, r => got.Add("second"), got.Add);
        Mgr.loadMgr.LoadFromLocal(path + ".missing", eAssetType.Text, p => { }, text, got.Add);
        Mgr.loadMgr.LoadFromLocal(path + ".stopped", eAssetType.Text, p => { }, text, got.Add);
        Mgr.loadMgr.StopLoadFromLocal(path + ".stopped");
        EngineHost.Run(30);
        Assert.Equal(new[] { "text", "second", "HTTP/1.1 404 Not Found" }, got);
    }

    // The web manager's requests, pointed at this machine's files, give the text or the error.
    [Fact]
    public void WebRequestsGiveTheirTextOrTheirError()
    {
        NewRun();
        string url = "file://" + DataFile("web/a.json", "{}");
        var got = new List<string>();
        Mgr.webMgr.SendWebRequest(url, got.Add, e => got.Add("error " + e));
        Mgr.webMgr.SendWebRequest(url + ".missing", got.Add, e => got.Add("error " + e));
        EngineHost.Run(3);
        Assert.Equal(new[] { "{}", "error HTTP/1.1 404 Not Found" }, got);
    }

    // The install referrer, asked of the phone's Java helper, comes back once.
    [Fact]
    public void TheInstallReferrerComesBackFromTheJavaHelper()
    {
        NewRun();
        JavaUnityManager.inst.Init();
        var got = new List<string>();
        JavaUnityManager.inst.GetInstallRef(got.Add);
        EngineHost.Run(60);
        JavaUnityManager.inst.OnReceiveInstallRef("again");
        Assert.Single(got);
    }
}
