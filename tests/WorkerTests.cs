using UnityEngine;
using Xunit;
using static LevelScene;

// The auto workers in a level scene: the host's level (GameRun.Boot) with the machines and
// the workers as the level root holds them, enabled by BaseIncGameController at their tech level.
public class WorkerTests
{

    // A fresh run saved at level 1 with this tech level (and what setup changes), booted into its
    // level scene with the level root's feed box and cow templates.
    static void BootAt(int tech, System.Action<PlayerModel> setup = null)
    {
        GameRun.BootSaved(p => { p.SetUnlockLevel(tech); setup?.Invoke(p); });
        BaseIncGameController level = BaseIncGameController.ins;
        level.FeedBox = Template<FeedBoxCom>("FeedBox");
        level.Cow = Child(Level, "Cow", false);
        level.Cow.AddComponent<Animator>();
        level.Cow.AddComponent<CowCom>();
    }

    // The milk machine "MilkMachime" under the level root: its stall Milks01 (its cow walking in when
    // `cow`), the zone of the next stall, 40 storage slots at -z, the export path, pipe and animator.
    static MilkMachiemCom MilkMachine(Vector3 pos, bool cow)
    {
        GameObject go = Child(Level, "MilkMachime", false);
        go.transform.position = pos;
        Child(go.transform, "Model").AddComponent<Animator>();
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        Zone<MilkMachiemLevelUpUse>(go.transform, "MilkMachiemLevelUpUse", Vector3.zero, false);
        Child(go.transform, "MilkMachineClass/OpenItemRoot/Open02", false);
        Transform slots = Child(go.transform, "PackageRoot01").transform;
        for (int i = 0; i < 40; i++) Child(slots, "Slot" + i).transform.localPosition = new Vector3(i % 5 * 0.5f - 6, 0, -3 - i / 5 * 0.5f);
        GameObject stall = Child(go.transform, "MilkMachineClass/MilkUnitCopy/Milks01", false);
        stall.transform.localPosition = new Vector3(3, 0, 0);
        Child(stall.transform, "Taizi/caoliao");
        Child(stall.transform, "CowMoveTrans/In").transform.localPosition = new Vector3(0, 0, -6);
        Child(stall.transform, "CowMoveTrans/Stand");
        stall.AddComponent<MilkMachiemItemCom>();
        stall.SetActive(cow);
        MilkMachiemCom machine = go.AddComponent<MilkMachiemCom>();
        machine.ExportTrans = Path(go.transform, "Export", 2, Vector3.zero);
        go.SetActive(true);
        return machine;
    }

    // A zone of a machine at local: its trigger and its component T; hidden for a level-up zone.
    static void Zone<T>(Transform machine, string name, Vector3 local, bool active = true) where T : Component
    {
        GameObject go = Child(machine, name, active);
        go.transform.localPosition = local;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
    }

    // The package machine "PackageMachiem" under the level root: its level models, pipe, level-up
    // zone, milk intake zone, enter/exit paths, 5 milk places and 20 package places at -z.
    static PackageMachiemCom PackageMachine(Vector3 pos)
    {
        GameObject go = Child(Level, "PackageMachiem", false);
        go.transform.position = pos;
        foreach (string name in new[] { "Machiem1", "Machiem2", "Machiem3" }) Child(go.transform, name, false);
        Zone<PackageMachiemLevelUpUse>(go.transform, "PackageMachiemLvUpUse", Vector3.zero, false);
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        Zone<PackageMachiemUse>(go.transform, "PackageMachiemUse", new Vector3(3, 0, 0));
        PackageMachiemCom machine = go.AddComponent<PackageMachiemCom>();
        machine.ContainRoot = Path(go.transform, "Contain", 5, new Vector3(3, 1, 0));
        machine.EnterTrans = Path(go.transform, "Enter", 3, new Vector3(1, 1, 0));
        machine.ExitTrans = Path(go.transform, "Exit", 3, new Vector3(-1, 0, 0));
        Path(go.transform, "PackageRoot01", 20, new Vector3(0, 0, -3));
        go.SetActive(true);
        return machine;
    }

    // The milk worker's post: the milk machine without a cow, the package machine, the path to the
    // shop and the worker (hidden until tech 8).
    static MilkWorkerCom MilkPost()
    {
        MilkMachine(new Vector3(0, 0, 20), false);
        PackageMachine(new Vector3(-10, 0, 20));
        Path(Level, "PackageToShop", 2, new Vector3(-10, 0, 30));
        MilkWorkerCom worker = Worker<MilkWorkerCom>("MilkWorkerOne", new Vector3(-5, 0, 5), "enterTrans");
        BaseIncGameController.ins.MilkWorkerOne = worker.gameObject;
        return worker;
    }

    // The cheese worker's post beside a milk machine: the cheese machine "CheeseMachine" with its
    // press, milk intake, level-up zone, exit path and 20 cheese places, the ship seller it walks
    // in, the path to the shop and the worker (hidden until tech 11).
    static CheeseWorkCom CheesePost()
    {
        GameObject seller = Child(Level, "ShipWorkerCom/ShopWom", false);
        seller.AddComponent<Animator>();
        seller.AddComponent<PlayerAnimCom>();
        Path(seller.transform, "Pos", 2, new Vector3(-6, 0, 0));
        Child(Level, "ShipWorkerCom/ShipWorkerUse", false);
        GameObject go = Child(Level, "CheeseMachine", false);
        go.transform.position = new Vector3(10, 0, 20);
        Child(go.transform, "nailaoji/yeti");
        Child(go.transform, "nailaoji/zhuan").AddComponent<DG.Tweening.DOTweenAnimation>();
        Child(go.transform, "nailaoji/jiyaji");
        Zone<CheeseMachiemUse>(go.transform, "CheeseMachiemUse", new Vector3(3, 0, 0));
        Zone<CheeseMachiemLevelUpUse>(go.transform, "CheeseMachiemLvUpUse", Vector3.zero, false);
        CheeseMachiemCom machine = go.AddComponent<CheeseMachiemCom>();
        machine.ExitTrans = Path(go.transform, "Exit", 3, new Vector3(-1, 0, 0));
        machine.CheeseRoot = Path(go.transform, "CheeseRoot", 20, new Vector3(0, 0, -3));
        go.SetActive(true);
        Path(Level, "CheeseToShop", 2, new Vector3(10, 0, 30));
        CheeseWorkCom worker = Worker<CheeseWorkCom>("CheeseWorkerOne", new Vector3(5, 0, 5), "enterTrans");
        worker.CheeseMachine = go.transform;
        BaseIncGameController.ins.CheeseWorkerOne = worker.gameObject;
        return worker;
    }

    // A worker of the level root, hidden until its tech level: 20 characters with their animators
    // and the sickle in the right hand, the bag on its neck, a walk-in path `path`.
    static T Worker<T>(string name, Vector3 pos, string path) where T : MonoBehaviour
    {
        GameObject go = Child(Level, name, false);
        go.transform.position = pos;
        for (int i = 0; i < 20; i++)
        {
            GameObject c = Child(go.transform, "Character/C" + i, false);
            c.AddComponent<Animator>();
            Child(c.transform, "QuickRigCharacter_Hips/QuickRigCharacter_Spine/QuickRigCharacter_RightShoulder/QuickRigCharacter_RightArm/QuickRigCharacter_RightForeArm/QuickRigCharacter_RightHand/Sickle", false);
        }
        Path(go.transform, path, 3, new Vector3(0, 0, 3));
        T worker = go.AddComponent<T>();
        typeof(T).GetField("NeckTrans").SetValue(worker, Child(go.transform, "Neck").transform);
        return worker;
    }

    // The feed field: a first child, then the 99 grass patches of the worker's 9 x 11 table, in
    // rows of 11 from pos towards +z; wired as the level's FeedField1.
    static GameObject FeedField(Vector3 pos)
    {
        GameObject go = Child(Level, "FeedField");
        go.transform.position = pos;
        Child(go.transform, "tian");
        for (int i = 0; i < 99; i++)
        {
            GameObject patch = Child(go.transform, "Grass" + i, false);
            patch.transform.localPosition = new Vector3(i % 11 * 0.5f, 0, i / 11 * 0.5f);
            patch.AddComponent<BoxCollider>().isTrigger = true;
            FeedGrassCom grass = patch.AddComponent<FeedGrassCom>();
            grass.FullGo = Child(patch.transform, "Full");
            grass.GrowGo = Child(patch.transform, "Grow");
            patch.SetActive(true);
        }
        BaseIncGameController.ins.FeedField1 = go;
        return go;
    }

    static FeedWorkerCom FeedWorker(GameObject field)
    {
        FeedWorkerCom worker = Worker<FeedWorkerCom>("FeedWorkerOne", new Vector3(-10, 0, 0), "path");
        worker.grass1P = field;
        BaseIncGameController.ins.feedWorkerOne = worker.gameObject;
        return worker;
    }

    [Fact]
    public void TheFeedWorkerComesAtTech6CutsGrassAndCarriesTheFeedToACowsTrough()
    {
        BootAt(5, p => p.GetCurrentWorld().milkMachiemModel.GetInfo().milkFeedInfos[0].Content = 0);
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 20), true);
        GameObject field = FeedField(new Vector3(-14, 0, 5));
        FeedWorkerCom worker = FeedWorker(field);
        Wait(11);   // the cow in its stall with its empty trough
        FeederUse trough = machine.milkMachiemItems[0].feedUse;
        Assert.Equal(0, trough.content);
        Assert.False(worker.gameObject.activeSelf);

        DataStatic.player.SetUnlockLevel(6);
        Wait(1);
        Assert.True(worker.gameObject.activeSelf);
        Assert.Equal("5", DataStatic.player.GetWorkerRoleIndex("feed_1"));   // its own character recorded
        Assert.Same(worker.gameObject, CameraFollow.Get().follow_target);   // the first time, the camera shows it
        Assert.False(Player.joyStick.gameObject.activeSelf);
        Wait(5);
        Assert.NotNull(Mgr.uiMgr.Get<AfterWorkerUnlockDirection>());
        Assert.True(Player.joyStick.gameObject.activeSelf);
        for (int s = 0; s < 120 && trough.content < 1; s++) Wait(1);

        Assert.Equal(1f, trough.content);   // five boxes of nine patches each
        Assert.Empty(worker.boxs);
        Assert.Equal(99 - 45, System.Array.FindAll(field.GetComponentsInChildren<FeedGrassCom>(), g => g.isFull).Length);
    }

    // Its table reaches the patches of the field's last rows, and after a box with no ripe grass
    // left it keeps looking until the grass grows back.
    [Fact]
    public void TheFeedWorkerCutsInEveryRowAndGoesOnWhenTheGrassGrowsBack()
    {
        BootAt(5);
        FeedGrassCom[] grass = FeedField(new Vector3(-14, 0, 5)).GetComponentsInChildren<FeedGrassCom>();
        grass[86].OnWork();   // row 7, column 9: ripe again alone at 40 s
        Wait(10);
        for (int i = 8; i < 99; i++) grass[i].OnWork();   // the first eight ripe, the rest at 50 s
        FeedWorkerCom worker = FeedWorker(grass[0].transform.parent.gameObject);
        DataStatic.player.SetUnlockLevel(6);
        for (int s = 10; s < 48 && worker.boxs.Count < 1; s++) Wait(1);
        Assert.False(grass[86].isFull);
        Assert.Single(worker.boxs);   // eight cuts, then the ninth when it grew back

        for (int s = 0; s < 30 && worker.boxs.Count < 2; s++) Wait(1);
        Assert.Equal(2, worker.boxs.Count);
    }

    [Fact]
    public void TheMilkWorkerComesAtTech8AndCarriesStoredMilkToThePackageMachine()
    {
        BootAt(7, p => p.GetCurrentWorld().milkMachiemModel.GetInfo().CurContainBaseBoxCount = 4);
        MilkWorkerCom worker = MilkPost();
        MilkMachiemCom milk = Object.FindObjectOfType<MilkMachiemCom>();
        PackageMachiemCom packer = Object.FindObjectOfType<PackageMachiemCom>();
        Wait(1);
        Assert.Equal(4, milk.MilkGo.Count);

        DataStatic.player.SetUnlockLevel(8);
        Wait(1);
        Assert.True(worker.gameObject.activeSelf);
        Assert.Same(worker.gameObject, CameraFollow.Get().follow_target);
        for (int s = 0; s < 60 && packer.PackageGo.Count < 4; s++) Wait(1);

        Assert.Empty(milk.MilkGo);
        Assert.Empty(worker.MilkBoxList);
        Assert.Equal(4, packer.PackageGo.Count);
        Assert.Same(Player.gameObject, CameraFollow.Get().follow_target);
    }

    [Fact]
    public void TheCheeseWorkerComesAtTech11AndCarriesStoredMilkToTheCheeseMachine()
    {
        BootAt(10, p => p.GetCurrentWorld().milkMachiemModel.GetInfo().CurContainBaseBoxCount = 4);
        MilkMachiemCom milk = MilkMachine(new Vector3(0, 0, 20), false);
        CheeseWorkCom worker = CheesePost();
        CheeseMachiemCom cheese = Object.FindObjectOfType<CheeseMachiemCom>();
        Wait(1);

        DataStatic.player.SetUnlockLevel(11);
        Wait(1);
        Assert.True(worker.gameObject.activeSelf);
        Wait(30);

        Assert.Empty(milk.MilkGo);
        Assert.Empty(worker.MilkBoxList);
        Assert.Equal(4, cheese.CheeseGo.Count + cheese.ContainGo.Count);
        Assert.NotEmpty(cheese.CheeseGo);
    }

    [Fact]
    public void EachWorkerComesAtItsTechLevelFromTheSaveAndOnLevelUpAndNotBelow()
    {
        BootAt(7, p => p.GetCurrentWorld().SetStartBaseUnlock(true));
        BaseIncGameController level = BaseIncGameController.ins;
        GameObject[] workers = new GameObject[5];
        for (int i = 0; i < 5; i++) workers[i] = Child(Level, "Worker" + i, false);
        (level.feedWorkerOne, level.feedWorkerTwo, level.MilkWorkerOne, level.MilkWorkerTwo, level.CheeseWorkerOne) = (workers[0], workers[1], workers[2], workers[3], workers[4]);
        int[] at = { 6, 10, 8, 14, 11 };
        GameObject station = Child(Level, "StartOpenMilkUse");
        station.AddComponent<BoxCollider>().isTrigger = true;
        station.AddComponent<StartOpenMilkUse>().MilkMachiem = Child(Level, "MilkMachiem", false);
        Wait(0.1f);   // the open station of the save finishes at start and hires for tech 7

        for (int tech = 7; tech <= 14; tech++)
        {
            DataStatic.player.SetUnlockLevel(tech);
            for (int i = 0; i < 5; i++) Assert.Equal(tech >= at[i], workers[i].activeSelf);
        }
    }

    [Fact]
    public void WorkersWearTheSavedCharacterAndComeWithoutTheCameraTourAfterTheFirstTime()
    {
        BootAt(10, p =>
        {
            p.AddWorkerRoleIndex("feed_1", "18");
            p.AddWorkerRoleIndex("milk_1", "3");
            p.AddWorkerRoleIndex("cheese_1", "17");
            foreach (var state in new[] { PlayerChangeItemCom._State.feed, PlayerChangeItemCom._State.milk, PlayerChangeItemCom._State.cheese }) p.GetFollowWorker(state);
        });
        MilkWorkerCom milker = MilkPost();
        CheeseWorkCom cheeser = CheesePost();
        FeedWorkerCom feeder = FeedWorker(FeedField(new Vector3(-14, 0, 5)));
        Wait(0.1f);

        DataStatic.player.SetUnlockLevel(11);
        Wait(6);
        foreach ((Component worker, int role) in new (Component, int)[] { (feeder, 18), (milker, 3), (cheeser, 17) })
        {
            Transform characters = worker.transform.Find("Character");
            for (int i = 0; i < 20; i++) Assert.Equal(i == role, characters.GetChild(i).gameObject.activeSelf);
        }
        Assert.Same(feeder.transform.Find("Character/C18").gameObject.GetComponentsInChildren<Transform>(true)[7].gameObject, feeder.sickle);   // its sickle
        Assert.Same(Player.gameObject, CameraFollow.Get().follow_target);
        Assert.True(Player.joyStick.gameObject.activeSelf);
        Assert.Null(Mgr.uiMgr.Get<AfterWorkerUnlockDirection>());
    }

    [Fact]
    public void TheFeedWorkerStopsForItsOwnCharacterOnlyDroppingItsFeedAndContinues()
    {
        BootAt(5, p => p.GetCurrentWorld().milkMachiemModel.GetInfo().milkFeedInfos[0].Content = 0);
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 20), true);
        GameObject field = FeedField(new Vector3(-14, 0, 5));
        FeedWorkerCom worker = FeedWorker(field);
        System.Func<int> full = () => System.Array.FindAll(field.GetComponentsInChildren<FeedGrassCom>(), g => g.isFull).Length;
        DataStatic.player.SetUnlockLevel(6);
        for (int s = 0; s < 60 && !worker.isOnMoveFeedMachiem; s++) Wait(0.5f);
        Assert.NotEmpty(worker.boxs);   // on its way to the trough

        EvtDispatcher.Trigger(Events.OnFeedWorkerStop, 4);   // another character's post
        Assert.True(worker.gameObject.activeSelf);
        EvtDispatcher.Trigger(Events.OnFeedWorkerStop, 5);
        Wait(0.1f);
        Assert.False(worker.gameObject.activeSelf);
        Assert.Equal(0, worker.NeckTrans.childCount);
        Assert.Empty(worker.boxs);
        int grass = full();
        Wait(5);
        Assert.Equal(grass, full());
        FeederUse trough = machine.milkMachiemItems[0].feedUse;
        Assert.Equal(0, trough.content);

        EvtDispatcher.Trigger(Events.OnFeedWorkerContinue, 5);
        Assert.Single(EvtDispatcher.evts[Events.OnFeedWorkerContinue], cb => cb.Target == worker);   // listening once, as before the stop
        for (int s = 0; s < 60 && trough.content < 1; s++) Wait(1);
        Assert.True(worker.gameObject.activeSelf);
        Assert.Equal(1f, trough.content);   // five new boxes of feed
    }

    [Fact]
    public void WithTheFactoryOpenTheMilkWorkerTakesPackagesOfAFullPackageMachineToTheFactory()
    {
        BootAt(7, p =>
        {
            p.GetCurrentWorld().milkMachiemModel.GetInfo().CurContainBaseBoxCount = 2;
            p.GetCurrentWorld().packageMachiemModel.SetBaseBoxCount(5);
            p.GetCurrentWorld().packageMachiemModel.SetPackageBoxCount(20);
        });
        MilkWorkerCom worker = MilkPost();
        PackageMachiemCom packer = Object.FindObjectOfType<PackageMachiemCom>();
        GameObject factory = Child(Level, "FactoryMachiem", false);
        factory.transform.position = new Vector3(-20, 0, 40);
        foreach (string c in new[] { "car01", "CarStart", "CarEnd", "FactoryPath/TransPoint" }) Child(factory.transform, c);
        FactoryMachiemPathCom belt = factory.transform.Find("FactoryPath").gameObject.AddComponent<FactoryMachiemPathCom>();
        belt.ExitTrans = Path(belt.transform, "Exit", 2, Vector3.up);
        belt.ContainRoot = Child(belt.transform, "Contain").transform;
        FactoryMachiemCom sold = factory.AddComponent<FactoryMachiemCom>();
        factory.SetActive(true);
        Wait(1);
        Assert.Equal(20, packer.PackageGo.Count);

        DataStatic.player.SetUnlockLevel(8);
        Wait(40);
        Assert.Equal(new[] { (int)BoxType.Package, (int)BoxType.Package }, sold.curContainGo);
        Assert.Empty(worker.PackageBoxList);
        Assert.Empty(worker.MilkBoxList);
    }
}
