using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

// The ad car and the drop balloon in a level scene: the host's level (GameRun.Boot)
// with only the objects their components look up added to it, the player walking by the joystick,
// rewarded ads answered by the phone's ad service through "OppoReceiver".
public class RewardTests
{
    static readonly Vector3 Button = new Vector3(6, 0, 0), Pile = new Vector3(-6, 0, 0), CarBegin = new Vector3(0, 0, 30);

    static ADRewardModel Ads => DataStatic.player.GetCurrentWorld().adRewardModel;

    // A fresh run saved at this level, booted into its level scene with the ad service up; returns the data folder.
    static string BootAt(int level)
    {
        string dir = GameRun.BootSaved(p => { p.SetLevel(level); p.ChangeWorld(); });
        EngineHost.Run(90);   // the ad service comes up 1 s after the managers
        return dir;
    }

    // The ad corner as a level holds it: the 3D ad button (blue and gray caps, the cooldown ring, the
    // ad worker with its walk-in points, the bubble's ShowVideoCom), the car "car01" (wheels, door,
    // its stops and the load's path), the pile "reward" with its pick-up zone (AddReward), and
    // "rewardPrefab", the car's load with its 12 slots and box looks.
    static advertisement AdSite()
    {
        Transform site = new GameObject("AdSite").transform;
        Child(site, "reward").AddComponent<ADReward>().transform.position = Pile;
        GameObject load = Child(site, "rewardPrefab");
        load.transform.position = new Vector3(0, -50, 0);
        for (int i = 0; i < 12; i++) Child(load.transform, "Slot" + i).transform.localPosition = new Vector3(i % 4, 0, i / 4);
        ADReward loadReward = load.AddComponent<ADReward>();
        loadReward.BaseBox = Child(site, "MilkLook", false);
        loadReward.PackageBox = Child(site, "PackageLook", false);

        GameObject car = Child(site, "car01");
        car.AddComponent<ADCar>().carBegin = Child(site, "CarBegin");
        car.GetComponent<ADCar>().carBegin.transform.position = CarBegin;

        GameObject zone = Child(site, "RewardZone");
        zone.transform.position = Pile;
        Child(zone.transform, "ResPos");
        zone.AddComponent<BoxCollider>().isTrigger = true;

        GameObject go = Child(site, "advertisement", false);
        go.transform.position = Button;
        go.AddComponent<BoxCollider>().isTrigger = true;
        Child(go.transform, "Button_Blue/pCubeBlue");
        Child(go.transform, "Button_Blue/pCubeBlueImg");
        Child(go.transform, "Button_Gray/pCubeGray");
        GameObject worker = Child(go.transform, "adWom");
        worker.AddComponent<Animator>();
        worker.AddComponent<PlayerAnimCom>();
        Transform enter = Child(site, "WorkerEnter").transform;
        for (int i = 0; i < 3; i++) Child(enter, "P" + i).transform.position = Button + new Vector3(4 - 2 * i, 0, 3);
        worker.AddComponent<ADWorkerCom>().EnterTrans = enter;
        go.AddComponent<ShowVideoCom>();
        advertisement ad = go.AddComponent<advertisement>();
        ad.CD = Child(go.transform, "CD").AddComponent<Image>();
        ad.car = car;
        ad.wheel1 = Child(car.transform, "wheel1");
        ad.wheel2 = Child(car.transform, "wheel2");
        ad.door = Child(car.transform, "door");
        ad.target = Stop(site, "target", new Vector3(0, 0, 4));
        ad.target2 = Stop(site, "target2", new Vector3(-30, 0, 4));
        ad.NPpos1 = Stop(site, "NPpos1", new Vector3(-3, 0, 2));
        ad.NPpos2 = Stop(site, "NPpos2", Pile);
        ad.AR = zone.AddComponent<AddReward>();
        go.SetActive(true);
        return ad;
    }

    static GameObject Stop(Transform site, string name, Vector3 pos)
    {
        GameObject go = Child(site, name);
        go.transform.position = pos;
        return go;
    }

    static bool Blue(advertisement ad) => ad.transform.Find("Button_Blue/pCubeBlue").gameObject.activeSelf;

    static string Bubble => Object.FindObjectOfType<WatchVideoResShowCom>() is WatchVideoResShowCom c
        ? c.MilkCountText.text + "/" + c.PackageCountText.text : null;

    [Fact]
    public void AfterTheAdTheCarBringsAPileAndThePlayerCarriesBoxesAway()
    {
        BootAt(1);
        advertisement ad = AdSite();
        Wait(1);
        Assert.False(Blue(ad));
        Assert.Equal("0/0", Bubble);
        Assert.Equal(Vector3.zero, ad.AR.transform.Find("ResPos/VideoRes(Clone)").localScale);
        Wait(5);                                          // a new world's cooldown starts at 170 of 180 s
        Assert.True(Ads.GetADWorkerArrive());
        Wait(5);
        Assert.True(Blue(ad));
        Assert.NotNull(Object.FindObjectOfType<VideoBoxShowCom>());

        WalkTo(Button);
        Wait(2.5f);                                       // the ad plays to its end
        Assert.False(Blue(ad));
        Assert.Null(Object.FindObjectOfType<VideoBoxShowCom>());
        Assert.False(Player.joyStick.gameObject.activeSelf);
        Assert.Same(ad.car, CameraFollow.Get().follow_target);
        Wait(6);
        Assert.Equal(new[] { 60, 40, 1 }, new[] { Ads.GetBaseBoxCount(), Ads.GetPackageBoxCount(), Ads.GetWatchTimes() });
        Assert.Equal("60/40", Bubble);
        Wait(0.5f);
        Assert.Equal(Vector3.one, ad.AR.transform.Find("ResPos/VideoRes(Clone)").localScale);
        Assert.True(Player.joyStick.gameObject.activeSelf);
        Wait(5);
        Assert.Equal(CarBegin, ad.car.transform.position);

        WalkTo(Pile);
        Wait(2);                                          // half of the 10-box bag with milk, the rest with packages
        Assert.Equal(5, Player.GetBoxCount(BoxType.Base));
        Assert.Equal(5, Player.GetBoxCount(BoxType.Package));
        Assert.Equal("55/35", Bubble);
    }

    [Fact]
    public void TheButtonWaitsOutItsCooldownAndTheCarsStateComesBackAfterARestart()
    {
        string dir = BootAt(1);
        advertisement ad = AdSite();
        Wait(11);
        WalkTo(Button);
        Wait(12);                                         // one ad, its car and pile
        WalkTo(Vector3.zero);
        WalkTo(Button);
        Wait(3);
        Assert.Equal(1, Ads.GetWatchTimes());             // no ad while the button cools down
        Assert.False(Blue(ad));

        EngineHost.RaiseApplicationFocus(false);          // the level saves as the app leaves
        float cd = Ads.GetWatchCD();
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        EngineHost.Run(90);
        ad = AdSite();
        Wait(0.1f);
        Assert.Equal(new[] { 60, 40, 1 }, new[] { Ads.GetBaseBoxCount(), Ads.GetPackageBoxCount(), Ads.GetWatchTimes() });
        Assert.Equal("60/40", Bubble);
        Assert.Equal(Button + new Vector3(0, 0, 3), ad.transform.Find("adWom").position);   // the worker stands at his place
        Assert.InRange(Ads.GetWatchCD(), cd, cd + 1);
        Wait(178 - cd);
        Assert.False(Blue(ad));
        Wait(3);
        Assert.True(Blue(ad));
        WalkTo(Vector3.zero);
        WalkTo(Button);
        Wait(12);
        Assert.Equal(new[] { 120, 80, 2 }, new[] { Ads.GetBaseBoxCount(), Ads.GetPackageBoxCount(), Ads.GetWatchTimes() });

        // a No-Ads purchase sends the car with its 60 milk and 40 package boxes, not counted as a watch
        EvtDispatcher.Trigger(Events.OnAddResources, new List<int> { 60, 40 });
        Wait(6);
        Assert.Equal(new[] { 180, 120, 2 }, new[] { Ads.GetBaseBoxCount(), Ads.GetPackageBoxCount(), Ads.GetWatchTimes() });
        Assert.Equal("180/120", Bubble);
    }

    // The balloon spawner as a level holds it: CreatDropBalloon with the balloon's start and end
    // points, in front of the camera over the player's start.
    static void BalloonSpawner()
    {
        GameObject go = new GameObject("CreatDropBalloon");
        Child(go.transform, "BalloonStart").transform.localPosition = new Vector3(-3, 3, 2);
        Child(go.transform, "BalloonEnd").transform.localPosition = new Vector3(3, 3, 2);
        go.AddComponent<CreatDropBalloon>();
    }

    static void TapAt(Vector3 world)
    {
        EngineHost.TapWorld(Camera.main.WorldToScreenPoint(world));
        EngineHost.Run(2);
    }

    static DropBalloonCom Balloon => Object.FindObjectOfType<DropBalloonCom>();

    // Waits up to the spawner's 40 s for a balloon, pops it and taps its box once it has landed.
    static void PopAndTapTheBox()
    {
        for (int i = 0; i < 41 && !Balloon; i++) Wait(1);
        Vector3 at = Balloon.transform.position;
        TapAt(at);
        Assert.Null(Balloon);
        Wait(2.1f);
        TapAt(new Vector3(at.x, 1.92f, at.z));
    }

    [Fact]
    public void ABalloonComesOnItsTimerItsBoxGivesRole16FirstThenCoins()
    {
        BootAt(4);
        BalloonSpawner();
        Wait(19);
        Assert.Null(Balloon);
        PopAndTapTheBox();
        Assert.True(DataStatic.player.CotainUnlockRole(16));
        Assert.True(EngineHost.TapUI("UIRoot/GetCharacterPanel/Root/ConfirmBtn"));
        Assert.Null(Object.FindObjectOfType<DropBalloonBoxItemCom>());

        int coins = DataStatic.player.GetCoin();
        Wait(19);
        Assert.Null(Balloon);                             // the next one comes 20-40 s after
        PopAndTapTheBox();
        Assert.InRange(DataStatic.player.GetCoin() - coins, 20, 99);
    }

    [Fact]
    public void BalloonsComeFromLevel4AndOneLeftAloneFloatsAwayForTheNext()
    {
        BootAt(3);
        BalloonSpawner();
        Wait(41);
        Assert.Null(Balloon);

        BootAt(4);
        BalloonSpawner();
        Wait(40);
        DropBalloonCom first = Balloon;
        Assert.NotNull(first);
        Wait(60);
        Assert.True(first == null);
        Wait(40);
        Assert.NotNull(Balloon);
    }
}
