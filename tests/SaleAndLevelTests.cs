/*
 * Boots the host's level and adds only the components each job looks up, then moves the player
 * with WalkTo and frame runs. It checks sales, the truck, the ship, the bin, land plots, the train
 * and statues. Results are read from DataStatic.player, from bubbles found by type, and from the
 * save folder through Saved. Box and PickUp lay boxes and walk over them, and RunUntilNextScene
 * steps frames until BaseIncGameController.ins changes. Lands, Train and Statues build the objects
 * those components find by name, so their names and nesting must stay as written. StartAgain saves
 * through a focus loss and boots again over the same folder.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;
using static LevelScene;

// Selling, statues, the garbage bin, the end of a level and land expansion in a level scene: the
// host's level (GameRun.Boot) with only the objects the jobs' components look up added to it, the
// player walking by the joystick.
public class SaleAndLevelTests
{
    // A box lying where a machine put it out: the trigger the player walks into, the renderer and
    // the closed-box child that MilkBoxCom.OnFix swaps.
    static T Box<T>(Vector3 pos) where T : BaseBoxCom
    {
        // The object is named after the box type, for example "MilkBoxCom".
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = pos;
        go.AddComponent<MeshRenderer>();
        // This trigger is what the player walks into to pick the box up.
        go.AddComponent<BoxCollider>().isTrigger = true;
        // "Fix" is parented with worldPositionStays false, so it sits at the box's own origin.
        new GameObject("Fix").transform.SetParent(go.transform, false);
        // T is added last so that the renderer, collider and "Fix" child already exist when it
        // starts.
        return go.AddComponent<T>();
    }

    // n boxes laid at pos, picked up by walking over them.
    static void PickUp<T>(int n, Vector3 pos) where T : BaseBoxCom
    {
        // All n boxes go to the same spot, so one walk collects them all.
        for (int i = 0; i < n; i++) Box<T>(pos);
        WalkTo(pos);
        // Runs four frames per box plus ten, for example 50 frames for ten boxes.
        EngineHost.Run(n * 4 + 10);
    }

    static int Coins => DataStatic.player.GetCoin();

    // Frames of 1/60 s until the next level scene is loaded, at most 20 s; its name.
    static string RunUntilNextScene()
    {
        // Keeps the current level's controller so that the loop below can stop as soon as a new
        // level sets `ins`.
        BaseIncGameController level = BaseIncGameController.ins;
        // At most 1200 steps of 1/60 s, which is 20 s. If no level loads in that time, the old
        // level's name is returned and the caller's name check fails.
        for (int i = 0; i < 1200 && BaseIncGameController.ins == level; i++) EngineHost.Step(1f / 60);
        return BaseIncGameController.ins.gameObject.name;
    }

    /// <summary>
    /// Three milk boxes are picked up and one tap sells one of them for 2 coins, leaving two.
    /// </summary>
    [Fact]
    public void MilkSoldAtTheShopWorkerPaysItsPrice()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Scenes.Zone<ShopWorkerUse>(new Vector3(0, 0, 6));
        EngineHost.Run(130);   // its bubble shows 2 s after the worker is there
        PickUp<MilkBoxCom>(3, new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(30);
        SaleResourcesShowCom bubble = Object.FindObjectOfType<SaleResourcesShowCom>();
        Assert.Equal(Vector3.one, bubble.MilkBtn.transform.localScale);   // grown as the player came in
        int coins = Coins;

        // A single tap sells a single box: coins rise by 2.
        Assert.True(EngineHost.TapUI(bubble.MilkBtn.gameObject));
        Assert.Equal(coins + 2, Coins);
        Assert.Equal(2, Player.GetBoxCount(BoxType.Base));
    }

    /// <summary>
    /// With the package goods level at 2, packages are priced at 12 and milk stays at 2. The player
    /// holds one package, so the second tap pays nothing; its hint shows fully after 30 frames and
    /// is faded out 120 frames later.
    /// </summary>
    [Fact]
    public void ShopPricesFollowTheGoodsLevelAndASaleWithoutTheGoodsOnlyHints()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // BoxType values are used as the goods index, here setting packages to level 2.
        DataStatic.player.GetCurrentWorld().worldGoodsModel.SetGoodsLevel((int)BoxType.Package, 2);
        Scenes.Zone<ShopWorkerUse>(new Vector3(0, 0, 6));
        EngineHost.Run(130);   // its bubble shows 2 s after the worker is there
        PickUp<PackageBoxCom>(1, new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(30);
        SaleResourcesShowCom bubble = Object.FindObjectOfType<SaleResourcesShowCom>();
        Assert.Equal("12", bubble.PackagePriceTxt.text);
        Assert.Equal("2", bubble.MilkPriceTxt.text);
        Assert.False(bubble.FeedBtn.gameObject.activeSelf);   // the feed field's plot is not open
        int coins = Coins;

        Assert.True(EngineHost.TapUI(bubble.PackageBtn.gameObject));
        Assert.Equal(coins + 12, Coins);
        // No package is left, so this tap leaves the coins at +12.
        Assert.True(EngineHost.TapUI(bubble.PackageBtn.gameObject));
        Assert.Equal(coins + 12, Coins);
        EngineHost.Run(30);
        Assert.Equal(1f, bubble.canvasGroup.alpha);   // "not enough" shows, then fades
        EngineHost.Run(120);
        Assert.Equal(0f, bubble.canvasGroup.alpha);
    }

    /// <summary>
    /// With the cheese machine unlocked, the ship worker's bubble offers cheese. One tap sells one
    /// of two boxes for 6.
    /// </summary>
    [Fact]
    public void CheeseSoldAtTheShipWorkerPaysItsPrice()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        // Unlocks the cheese machine so that the ship worker's bubble offers cheese.
        DataStatic.player.GetCurrentWorld().SetCheeseMachiemUnlock(true);
        Scenes.Zone<ShipWorkerUse>(new Vector3(0, 0, 6));
        EngineHost.Run(130);   // its bubble shows 2 s after the worker is there
        PickUp<CheeseBoxCom>(2, new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(30);
        SaleTwoResourcesShowCom bubble = Object.FindObjectOfType<SaleTwoResourcesShowCom>();
        Assert.False(bubble.EggBtn.gameObject.activeSelf);    // no hens before plot 6
        Assert.False(bubble.CakeBtn.gameObject.activeSelf);   // no cake line before plot 7
        int coins = Coins;

        Assert.True(EngineHost.TapUI(bubble.CheeseBtn.gameObject));
        Assert.Equal(coins + 6, Coins);
        Assert.Equal(1, Player.GetBoxCount(BoxType.Cheese));
    }

    /// <summary>
    /// The shop bonus pays 150 after its ad and its button stays. With no-ads set, the ship bonus
    /// pays 150 at once (coins + 300 in all) and its button hides. It is still hidden after 179
    /// one-second steps and back after two more, so the rest ends between 179 and 181 s.
    /// </summary>
    [Fact]
    public void TheSaleBubblesAdBonusPays150AndWithNoAdsRestsThreeMinutes()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Scenes.Zone<ShopWorkerUse>(new Vector3(0, 0, 6));
        Scenes.Zone<ShipWorkerUse>(new Vector3(6, 0, 6));
        EngineHost.Run(150);
        Button shop = Object.FindObjectOfType<SaleResourcesShowCom>().RewardBtn;
        Button ship = Object.FindObjectOfType<SaleTwoResourcesShowCom>().RewardBtn;
        int coins = Coins;

        Assert.True(EngineHost.TapUI(shop.gameObject));
        EngineHost.Run(180);   // the ad plays
        Assert.Equal(coins + 150, Coins);
        Assert.True(shop.gameObject.activeSelf);

        DataStatic.shop.SetNoad(true);
        Assert.True(EngineHost.TapUI(ship.gameObject));
        Assert.Equal(coins + 300, Coins);
        Assert.False(ship.gameObject.activeSelf);
        // Runs 179 steps of one second each, a second argument that Run(n) alone does not give.
        EngineHost.Run(179, 1f);
        Assert.False(ship.gameObject.activeSelf);
        EngineHost.Run(2, 1f);
        Assert.True(ship.gameObject.activeSelf);
    }

    // The level's truck, as the host's level scene holds it.
    static TruckUse Truck => BaseIncGameController.ins.TruckUse.GetComponent<TruckUse>();

    // The tech table raising the tech level by one: the level's truck and bin show.
    static void NextTechLevel() => DataStatic.player.SetUnlockLevel(DataStatic.player.GetUnlockLevel() + 1);

    /// <summary>
    /// The truck is preloaded with fifteen milk, and after the tech level rises it needs five more.
    /// Bringing those five ends level 1: the level becomes 2 and scene "S102" loads. The package
    /// machine unlock carries over, and the truck list is reset to three zeros, both live and in
    /// the saved file.
    /// </summary>
    [Fact]
    public void LoadingTheTrucksLastBoxesEndsTheLevelAndOpensTheNext()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        world.SetPackageMachiemUnlock(true);
        // ChangeTruckUseList counts one box per call, here fifteen milk.
        for (int i = 0; i < 15; i++) world.ChangeTruckUseList((int)BoxType.Base);   // loaded before
        TruckUse truck = Truck;
        NextTechLevel();
        EngineHost.Run(10);
        Assert.Equal(5, truck.need[0]);
        Assert.Equal(15 + 45, Player.truck.childCount);

        // Five milk is exactly the truck's remaining need[0].
        PickUp<MilkBoxCom>(5, new Vector3(0, 0, 2));
        WalkTo(truck.transform.position);
        EngineHost.Run(60);
        Assert.Equal(2, DataStatic.player.GetLevel());
        Assert.Equal("S102", RunUntilNextScene());
        Assert.True(DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlock());
        Assert.Equal(new[] { 0, 0, 0 }, DataStatic.player.GetCurrentWorld().GetTruckUseList());

        // Saved reads the player back from the folder that Restart returned.
        PlayerModel saved = Saved(dir);
        Assert.Equal(2, saved.GetLevel());
        Assert.True(saved.GetCurrentWorld().GetPackageMachiemUnlock());
    }

    /// <summary>
    /// Level 3 has 70 milk and 39 packages loaded, which leaves need {0, 1, 0}. Bringing the last
    /// package loads "S104" and marks the truck as over. In that level, raising the tech level
    /// opens AfterTruckDirectionPanel within 5 s. It also turns the truck's collider off, shows its
    /// MoneyRoot and puts a shop worker with its sale bubble there.
    /// </summary>
    [Fact]
    public void FinishingLevelThreeParksTheTruckAsAShopForTheLevelsAfter()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(3);
        DataStatic.player.ChangeWorld();
        DataStatic.player.GetQuestInfo().CurQuestTitle = 8;   // level 3 shows its truck from quest title 8 on
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        for (int i = 0; i < 70; i++) world.ChangeTruckUseList((int)BoxType.Base);
        for (int i = 0; i < 39; i++) world.ChangeTruckUseList((int)BoxType.Package);
        TruckUse truck = Truck;
        NextTechLevel();
        EngineHost.Run(10);
        Assert.Equal(new[] { 0, 1, 0 }, truck.need);

        PickUp<PackageBoxCom>(1, new Vector3(0, 0, 2));
        WalkTo(truck.transform.position);
        Assert.Equal("S104", RunUntilNextScene());
        Assert.True(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsTruckOver());

        // The truck is read again because the new scene has its own controller.
        truck = Truck;
        NextTechLevel();
        EngineHost.Run(60 * 5);
        Assert.NotNull(Mgr.uiMgr.Get<AfterTruckDirectionPanel>());
        Assert.False(truck.GetComponent<BoxCollider>().enabled);
        Assert.True(truck.truck.Find("MoneyRoot").gameObject.activeSelf);
        ShopWorkerUse shop = Object.FindObjectOfType<ShopWorkerUse>();
        Assert.NotNull(shop);
        Assert.NotNull(Object.FindObjectOfType<SaleResourcesShowCom>());
    }

    /// <summary>
    /// At level 4 with 1000 coins, walking into the ship's zone pays 688 and loads "S105".
    /// Afterwards the shadow setting is off and the save holds level 5 and 312 coins.
    /// </summary>
    [Fact]
    public void PayingTheShipEndsTheLevelAndOpensTheNext()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(4);
        DataStatic.player.ChangeWorld();
        DataStatic.player.SetCoin(1000);
        Transform ship = new GameObject("Ship").transform;
        // The zone's ship field gets a bare transform so ShipUse has something to act on.
        Scenes.Zone<ShipUse>(new Vector3(0, 0, 6)).ship = ship;
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 6));
        Assert.Equal("S105", RunUntilNextScene());
        Assert.Equal(1000 - 688, Coins);
        Assert.False(Mgr.saveMgr.Load<SettingInfo>().shadow);   // from level 5 on

        PlayerModel saved = Saved(dir);
        Assert.Equal(5, saved.GetLevel());
        Assert.Equal(1000 - 688, saved.GetCoin());
    }

    /// <summary>
    /// At level 6 each ship payment costs 5888, reloads "S106" and leaves the level at 6. 20000
    /// coins covers both passes: 20000 - 2 × 5888 = 8224.
    /// </summary>
    [Fact]
    public void TheLastLevelEndsByShipAgainAndAgain()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(6);
        DataStatic.player.ChangeWorld();
        DataStatic.player.SetCoin(20000);
        for (int run = 1; run <= 2; run++)
        {
            // Each pass builds a fresh zone and ship before walking in.
            Scenes.Zone<ShipUse>(new Vector3(0, 0, 6)).ship = new GameObject("Ship").transform;
            EngineHost.Run(10);
            WalkTo(new Vector3(0, 0, 6));
            Assert.Equal("S106", RunUntilNextScene());
            Assert.Equal(20000 - run * 5888, Coins);
            Assert.Equal(6, DataStatic.player.GetLevel());
        }
    }

    /// <summary>
    /// The bin takes three milk and two packages and pays nothing. Its lid opens to -120 degrees
    /// about x while the player is in the zone and is upright again after the player leaves.
    /// </summary>
    [Fact]
    public void TheGarbageBinTakesEveryBoxForNothing()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Transform bin = new GameObject("Garbage").transform;
        // The lid is found by this nested path under the bin object.
        Transform lid = Child(bin, "Garbage/polySurface9150").transform;
        Scenes.Zone<GarbageUse>(new Vector3(0, 0, 6), bin);
        PickUp<MilkBoxCom>(3, new Vector3(0, 0, 2));
        PickUp<PackageBoxCom>(2, new Vector3(0, 0, 3));
        int coins = Coins;

        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(60);
        Assert.Equal(0, Player.GetBoxCount(BoxType.Base) + Player.GetBoxCount(BoxType.Package));
        Assert.Equal(coins, Coins);
        // Compares where each rotation sends the up vector, within 0.01, rather than comparing
        // quaternions directly.
        Assert.True(Vector3.Distance(lid.localRotation * Vector3.up, Quaternion.Euler(-120, 0, 0) * Vector3.up) < 0.01f);   // the lid opens
        Assert.NotNull(Object.FindObjectOfType<GarbageBoxShowCom>());

        // z = 10 is outside the zone at z = 6, so the lid is expected to close.
        WalkTo(new Vector3(0, 0, 10));
        EngineHost.Run(60);
        Assert.True(Vector3.Distance(lid.localRotation * Vector3.up, Vector3.up) < 0.01f);
    }

    // The farm's twelve plots as a level scene holds them: under LandExpandCom each plot's art (its
    // "Land" sign, countdown sign, fence and, on plot 4, the dock with the ship's zone), beside it
    // the twelve plot zones (LandExpandUse, shut until offered) under LandExpandUseCom.
    static LandExpandUseCom Lands()
    {
        // Plot art and plot zones are siblings under one root. LandExpandUseCom's zones are its
        // children in plot order.
        Transform root = new GameObject("Lands").transform;
        Transform art = Child(root, "LandExpandCom").transform;
        art.gameObject.AddComponent<LandExpandCom>();
        Transform zones = Child(root, "LandExpandUseCom").transform;
        for (int i = 0; i < 12; i++)
        {
            // Plot art is named "Land01" to "Land12" by the "00" format, since i + 1 runs from 1
            // to 12.
            Transform plot = Child(art, "Land" + (i + 1).ToString("00")).transform;
            Child(plot, "Land");
            Child(plot, "CountDown", false);
            Child(plot, "zhalan_Width", false);
            // Each zone starts inactive, at z = 6 + 10 i: plot 0 at 6, plot 1 at 16.
            Scenes.Zone<LandExpandUse>(new Vector3(0, 0, 6 + 10 * i), zones, false);
        }
        // The dock's ship zone sits inactive under plot 4's art until that plot opens.
        Child(art, "Land04/ShipUse", false);
        // LandExpandUseCom is added only after all twelve zones exist under its object.
        return zones.gameObject.AddComponent<LandExpandUseCom>();
    }

    /// <summary>
    /// At level 3, tech level 5 offers plot zone 0 with need {10, 5, 0, 0, 0}. Paying it unlocks
    /// the zone, but land 1 opens only after its countdown, which the ad button here skips within 4
    /// s. Then the fence shows, the "Land" sign hides, zone 1 is offered and the save holds land 1
    /// as open.
    /// </summary>
    [Fact]
    public void APlotGetsItsGoodsThenOpensAfterItsCountdownSkippedByAnAd()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(3);
        DataStatic.player.ChangeWorld();
        LandExpandUseCom lands = Lands();
        EngineHost.Run(2);
        DataStatic.player.SetUnlockLevel(5);   // the tech level that offers the first plot
        LandExpandUse plot = lands.transform.GetChild(0).GetComponent<LandExpandUse>();
        Assert.True(plot.gameObject.activeSelf);
        EngineHost.Run(2);
        Assert.Equal(new[] { 10, 5, 0, 0, 0 }, plot.need);

        PickUp<MilkBoxCom>(10, new Vector3(0, 0, 2));
        PickUp<PackageBoxCom>(5, new Vector3(0, 0, 3));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(120);
        LandExpandModel land = DataStatic.player.GetCurrentWorld().landExpandModel;
        // The zone is asked by index 0, while the land it opens is asked as 1.
        Assert.True(land.GetLandUseUnlock(0));
        Assert.False(land.GetIsLandUnlock(1));
        Transform art = GameObject.Find("Land01").transform;
        Assert.True(art.Find("CountDown").gameObject.activeSelf);
        CountDownContainerCom countdown = Object.FindObjectOfType<CountDownContainerCom>();

        Assert.True(EngineHost.TapUI(countdown.RewardBtn.gameObject));
        EngineHost.Run(60 * 4);
        Assert.True(land.GetIsLandUnlock(1));
        Assert.True(art.Find("zhalan_Width").gameObject.activeSelf);
        Assert.False(art.Find("Land").gameObject.activeSelf);
        Assert.True(lands.transform.GetChild(1).gameObject.activeSelf);   // the next plot is offered
        Assert.True(Saved(dir).GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
    }

    // The train as a level scene holds it: its start and station points, the station sign, and
    // beside the train the two limited-sale workers, Eve with her ad pad and the statue worker,
    // each with the paths they walk in and out along and their zone (shut until they arrive).
    static TrainCom Train()
    {
        // The train starts at x = 40 and stops at the middle point x = 0.
        Transform root = new GameObject("TrainRoot").transform;
        Child(root, "TrainStartPos").transform.localPosition = new Vector3(40, 0, 30);
        Child(root, "TrainMiddlePos").transform.localPosition = new Vector3(0, 0, 30);
        Transform sign = Child(root, "TrainStationSign", false).transform;
        // The four sign words are created hidden. The tests check which one shows as the train
        // arrives and leaves.
        foreach (string word in new[] { "LOCKED", "CHECK_IN", "DEPARTED", "ON_TIME" }) Child(sign, "Word/" + word, false);
        // The sign is still inactive when TrainStationSignCom is added. Its Awake therefore waits
        // until SetActive(true) below, by which time the timer field is set.
        sign.gameObject.AddComponent<TrainStationSignCom>().timer = Child(sign, "Timer").AddComponent<Text>();
        sign.gameObject.SetActive(true);
        string[] coms = { "LimitShopWorkerCom", "LimitShopWorker2Com", "LimitStatueWorkerCom", "LimitUnlockRoleCom" };
        for (int i = 0; i < coms.Length; i++)
        {
            // The first three workers are "ShopWom" and the fourth is "Eve", each hidden. Their in
            // and out points go to x = -4, -10, -16 and -22, at z = 0 and z = 30.
            GameObject worker = Child(root, coms[i] + (i < 3 ? "/ShopWom" : "/Eve"), false);
            worker.AddComponent<Animator>();
            worker.AddComponent<PlayerAnimCom>();
            Child(worker.transform, "Pos_in/P0").transform.position = new Vector3(-4 - 6 * i, 0, 0);
            Child(worker.transform, "Pos_out/P0").transform.position = new Vector3(-4 - 6 * i, 0, 30);
        }
        // The three worker zones sit on the first three workers' walk-in points and stay shut
        // until they arrive.
        Scenes.Zone<LimitShopWorkerUse>(new Vector3(-4, 0, 0), root.Find("LimitShopWorkerCom"), false);
        Scenes.Zone<LimitShopWorkerUse>(new Vector3(-10, 0, 0), root.Find("LimitShopWorker2Com"), false);
        Scenes.Zone<LimitStatueWorkerUse>(new Vector3(-16, 0, 0), root.Find("LimitStatueWorkerCom"), false);
        GameObject pad = Child(root, "LimitUnlockRoleCom/Unlockrole", false);
        foreach (string part in new[] { "Button_Blue/pCubeBlue", "Button_Blue/pCubeBlueImg", "Button_Gray/pCubeGray" }) Child(pad.transform, part);
        UnlockRoleOnSceneCom eve = pad.AddComponent<UnlockRoleOnSceneCom>();
        eve.CD = Child(pad.transform, "CD").AddComponent<Image>();
        eve.unlockText = Child(pad.transform, "Text").AddComponent<Text>();
        GameObject train = Child(root, "Train");
        // The train starts at its start point x = 40, so arriving means reaching x = 0.
        train.transform.localPosition = new Vector3(40, 0, 30);
        return train.AddComponent<TrainCom>();
    }

    /// <summary>
    /// At level 3 the sign shows LOCKED until land expansion level 3 unlocks the train. Within 8 s
    /// the train is at x = 0 with CHECK_IN shown, two sellers and their bubbles. After 300
    /// one-second steps and 12 s more, the train is back at x = 40 with DEPARTED shown and no
    /// sellers.
    /// </summary>
    [Fact]
    public void TheThirdPlotBringsTheTrainWithItsSellersWhoLeaveWithItFiveMinutesLater()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(3);
        DataStatic.player.ChangeWorld();
        TrainCom train = Train();
        Lands();
        EngineHost.Run(2);
        Transform words = GameObject.Find("TrainStationSign").transform.Find("Word");
        Assert.True(words.Find("LOCKED").gameObject.activeSelf);

        DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(3);
        TrainModel model = DataStatic.player.GetCurrentWorld().trainModel;
        Assert.True(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsTrainUnlock());
        EngineHost.Run(60 * 8);
        Assert.Equal(0, train.transform.localPosition.x, 2);
        Assert.True(words.Find("CHECK_IN").gameObject.activeSelf);
        Assert.True(model.GetMiddleState());
        Assert.Equal(2, Object.FindObjectsOfType<LimitShopWorkerUse>().Length);
        Assert.Equal(2, Object.FindObjectsOfType<LimitSaleResourcesShowCom>().Length);

        // 300 one-second steps are the five minutes at the station; the following 720 frames let
        // the train leave.
        EngineHost.Run(300, 1f);
        EngineHost.Run(60 * 12);
        Assert.True(model.GetStartState());
        Assert.True(words.Find("DEPARTED").gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<LimitShopWorkerUse>());
        Assert.Empty(Object.FindObjectsOfType<LimitSaleResourcesShowCom>());
        Assert.Equal(40, train.transform.localPosition.x, 2);
    }

    /// <summary>
    /// The save has the train at the station and the player away six minutes. On boot it arrives
    /// again within 8 s with both sellers.
    /// </summary>
    [Fact]
    public void ATrainLeftAtTheStationFiveMinutesAgoComesAgainWithItsSellers()
    {
        BootSaved(p =>
        {
            p.SetLevel(3);
            p.ChangeWorld();
            p.GetCurrentWorld().landExpandModel.SetLandExpandLevel(3);
            p.GetCurrentWorld().landExpandModel.SetIsTrainUnlock(true);
            p.GetCurrentWorld().trainModel.SetState(false, true);
            SystemsTests.LeftMinutesAgo(6);
        });
        TrainCom train = Train();
        Lands();
        EngineHost.Run(60 * 8);
        TrainModel model = DataStatic.player.GetCurrentWorld().trainModel;
        Assert.Equal(0, train.transform.localPosition.x, 2);
        Assert.True(model.GetMiddleState());
        Assert.Equal(2, Object.FindObjectsOfType<LimitShopWorkerUse>().Length);
    }

    /// <summary>
    /// A milk seller set up by hand sells five boxes per tap for 20 coins. Of seven boxes two stay,
    /// and a second tap with fewer than five pays and takes nothing.
    /// </summary>
    [Fact]
    public void ATrainSellerBuysFiveAtATimeForTenTimesThePrice()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        LimitShopWorkerUse seller = Scenes.Zone<LimitShopWorkerUse>(new Vector3(0, 0, 6));
        // SetType before Init, in the order used when the train's first seller arrives.
        seller.SetType((int)BoxType.Base);   // as the train's first seller arrives
        seller.Init();
        PickUp<MilkBoxCom>(7, new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(30);
        LimitSaleResourcesShowCom bubble = Object.FindObjectOfType<LimitSaleResourcesShowCom>();
        Assert.True(bubble.MilkBtn.gameObject.activeSelf);
        Assert.False(bubble.CheeseBtn.gameObject.activeSelf);
        Assert.Equal("20", bubble.MilkPriceTxt.text);
        int coins = Coins;

        Assert.True(EngineHost.TapUI(bubble.MilkBtn.gameObject));
        Assert.Equal(coins + 20, Coins);
        Assert.Equal(2, Player.GetBoxCount(BoxType.Base));
        Assert.True(EngineHost.TapUI(bubble.MilkBtn.gameObject));
        Assert.Equal(coins + 20, Coins);
        Assert.Equal(2, Player.GetBoxCount(BoxType.Base));
    }

    // The statue plinths with their five statues and the x/5 progress sign.
    static StatueCom Statues()
    {
        GameObject go = new GameObject("Statue");
        // The object is inactive while StatueCom's fields are set. Its Awake therefore runs only
        // at SetActive(true), after those fields are set.
        go.SetActive(false);
        StatueCom statues = go.AddComponent<StatueCom>();
        statues.StatueRoot = Child(go.transform, "StatueRoot").transform;
        for (int i = 0; i < 5; i++) Child(statues.StatueRoot, "Statue" + i);
        statues.ProgressSign = Child(go.transform, "ProgressSign");
        statues.ProgressTxt = Child(go.transform, "ProgressTxt").AddComponent<Text>();
        go.SetActive(true);
        return statues;
    }

    // Level 6 with the train at the station (plot 3 open) and statue number `statue` under way:
    // `left` of its 50 milk and 50 coins still to give.
    static void AtTheStationWithAStatueToFinish(int statue, int left)
    {
        // Need index 0 is milk and index 4 is coins. For example left = 5 counts 45 milk and 45
        // coins as given, so the worker asks {5, 0, 0, 0, 5} and 100 coins drop to 95.
        DataStatic.player.SetLevel(6);
        DataStatic.player.ChangeWorld();
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        world.landExpandModel.SetLandExpandLevel(3);
        world.landExpandModel.SetIsTrainUnlock(true);
        world.trainModel.SetState(false, true);
        DataStatic.player.SetUnlockStatueIndex(statue);
        DataStatic.player.SetStatueUnlockNeed(new System.Collections.Generic.List<int> { 50, 0, 0, 0, 50 });
        for (int i = 0; i < 50 - left; i++) DataStatic.player.ChangeUnlockStatueLastUse((int)BoxType.Base);
        DataStatic.player.ChangeUnlockStatueLastMoneyUse(50 - left);
        DataStatic.player.SetCoin(100);
        // Closes UnlockStatuePanel so that a panel found later must come from the unlock under
        // test.
        Mgr.uiMgr.Close<UnlockStatuePanel>(true, false);
    }

    /// <summary>
    /// Giving the last five milk (and five coins) to statue 0 moves the index to 1 and shows the
    /// unlock panel. Statue 0 appears, statue 1 stays hidden and the sign reads "1/5". The worker
    /// leaves within 3 s, and the save holds index 1.
    /// </summary>
    [Fact]
    public void GoodsGivenToTheTrainsStatueWorkerUnlockAStatue()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        AtTheStationWithAStatueToFinish(0, 5);
        StatueCom statues = Statues();
        Train();
        EngineHost.Run(60 * 3);   // the statue worker walks in
        LimitStatueWorkerUse worker = Object.FindObjectOfType<LimitStatueWorkerUse>();
        Assert.Equal(new[] { 5, 0, 0, 0, 5 }, worker.need);
        Assert.NotNull(Object.FindObjectOfType<StatueResourcesShowCom>());

        PickUp<MilkBoxCom>(5, new Vector3(0, 0, 2));
        WalkTo(worker.transform.position);
        EngineHost.Run(120);
        Assert.Equal(1, DataStatic.player.GetUnlockStatueIndex());
        Assert.Equal(95, Coins);
        Assert.NotNull(Mgr.uiMgr.Get<UnlockStatuePanel>());
        Assert.True(statues.StatueRoot.GetChild(0).gameObject.activeSelf);
        Assert.False(statues.StatueRoot.GetChild(1).gameObject.activeSelf);
        Assert.Equal("1/5", statues.ProgressTxt.text);
        EngineHost.Run(60 * 3);
        Assert.False(worker.gameObject.activeSelf);   // he leaves with his statue done
        Assert.Equal(1, Saved(dir).GetUnlockStatueIndex());
    }

    /// <summary>
    /// With one milk left on statue 4, the set completes: the progress sign hides and all five
    /// statues show. The next need list has four to six entries, exactly two of them 300.
    /// </summary>
    [Fact]
    public void TheFifthStatueCompletesTheSetAndTheNextNeedsAreTwoRandomGoods()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        AtTheStationWithAStatueToFinish(4, 1);
        StatueCom statues = Statues();
        Train();
        EngineHost.Run(60 * 3);
        PickUp<MilkBoxCom>(1, new Vector3(0, 0, 2));
        WalkTo(Object.FindObjectOfType<LimitStatueWorkerUse>().transform.position);
        EngineHost.Run(60);

        Assert.True(DataStatic.player.GetUnlockStatue());
        Assert.False(statues.ProgressSign.activeSelf);
        foreach (Transform statue in statues.StatueRoot) Assert.True(statue.gameObject.activeSelf);
        System.Collections.Generic.List<int> next = DataStatic.player.GetStatueUnlockNeed();
        Assert.True(next.Count >= 4 && next.Count <= 6);   // plots 7 and 9 are shut: the first six goods only
        Assert.Equal(new[] { 300, 300 }, next.FindAll(n => n != 0));
    }

    // The game saved on losing focus and started again over the same data folder.
    static void StartAgain(string dir)
    {
        // Losing focus saves the game, and Restart over the same folder loads that save on boot.
        EngineHost.RaiseApplicationFocus(false);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
    }

    /// <summary>
    /// Plot 0 is paid (10 milk, then 5 packages), unlocked, and its countdown ran out a second
    /// before. After a restart land 1 is open and zone 1 needs {65, 50, 0, 0, 0}. After three milk
    /// and another restart, zone 0 is hidden and zone 1 needs {62, 50, 0, 0, 0}.
    /// </summary>
    [Fact]
    public void PlotProgressOutlastsARestart()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(3);
        DataStatic.player.ChangeWorld();
        LandExpandModel land = DataStatic.player.GetCurrentWorld().landExpandModel;
        land.SetLandExpandUseLevel(0);
        // The first ten calls count milk and the last five count packages, matching plot 0's {10,
        // 5} need.
        for (int i = 0; i < 15; i++) land.ChangeUnlockLevelLastUse(0, i < 10 ? (int)BoxType.Base : (int)BoxType.Package);
        land.SetLandUnlock(0, true);
        land.SetLandCountDownTime(0, TimeUtils.GetDateTimeStr(System.DateTime.Now.AddSeconds(-1)));   // ran out while away

        StartAgain(dir);
        LandExpandUseCom lands = Lands();
        EngineHost.Run(5);
        Assert.True(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        LandExpandUse next = lands.transform.GetChild(1).GetComponent<LandExpandUse>();
        Assert.Equal(new[] { 65, 50, 0, 0, 0 }, next.need);
        PickUp<MilkBoxCom>(3, new Vector3(0, 0, 2));
        WalkTo(next.transform.position);
        EngineHost.Run(30);

        StartAgain(dir);
        lands = Lands();
        EngineHost.Run(5);
        Assert.False(lands.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(new[] { 62, 50, 0, 0, 0 }, lands.transform.GetChild(1).GetComponent<LandExpandUse>().need);
    }

    /// <summary>
    /// At level 5, land expansion level 4 shows plot 4's ship zone. Levels 6 and 7 unlock the cake
    /// line and show the fifth machine icon, and level 10 unlocks the factory and shows the sixth.
    /// </summary>
    [Fact]
    public void PlotsOpenTheDockTheCakeLineAndTheFactory()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(5);
        DataStatic.player.ChangeWorld();
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        Lands();
        EngineHost.Run(2);

        world.landExpandModel.SetLandExpandLevel(4);   // as the plot's countdown ends
        Assert.True(GameObject.Find("Land04").transform.Find("ShipUse").gameObject.activeSelf);
        world.landExpandModel.SetLandExpandLevel(6);
        world.landExpandModel.SetLandExpandLevel(7);
        Assert.True(world.GetCakeUnlock());
        Assert.True(Mgr.uiMgr.Get<MachineDirection>().m_panel.centerImage.GetChild(4).gameObject.activeSelf);
        world.landExpandModel.SetLandExpandLevel(10);
        Assert.True(world.GetFactoryUnlock());
        Assert.True(Mgr.uiMgr.Get<MachineDirection>().m_panel.centerImage.GetChild(5).gameObject.activeSelf);
    }

    /// <summary>
    /// At level 4 with only 100 coins, the ship takes them all and the level stays 4. After a
    /// restart need[4] holds the coins still owed: 688 - 100 = 588.
    /// </summary>
    [Fact]
    public void CoinsPaidToTheShipAreKeptForTheNextStart()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.SetLevel(4);
        DataStatic.player.ChangeWorld();
        DataStatic.player.SetCoin(100);
        Scenes.Zone<ShipUse>(new Vector3(0, 0, 6)).ship = new GameObject("Ship").transform;
        EngineHost.Run(10);
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(60);
        Assert.Equal(0, Coins);
        Assert.Equal(4, DataStatic.player.GetLevel());

        StartAgain(dir);
        ShipUse ship = Scenes.Zone<ShipUse>(new Vector3(0, 0, 6));
        EngineHost.Run(2);
        Assert.Equal(688 - 100, ship.need[4]);
    }
}
