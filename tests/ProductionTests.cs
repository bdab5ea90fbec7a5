/*
 * Drives each production job through frames stepped by EngineHost: a test boots the level, uses
 * the builders here to add the hierarchy a job's components look up, walks the player by WalkTo,
 * waits with EngineHost.Run and asserts on components and save. Each machine builder makes its
 * root inactive and adds its children and components before anything activates it, so the
 * components wake with their tree in place; all but MilkMachine return the root inactive for a
 * zone or the test to open. BootOver and SavedWorld round-trip through PlayerInfo (Save, then
 * Restart over the same folder), so a test starts from, or checks, only what persisted.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// The farm's production jobs in a level scene: the host's level (GameRun.Boot) with only the
// objects the jobs' components look up added to it, the player walking by the joystick.
public class ProductionTests
{
    // The level root's feed box and cow templates, wired in the scene's Inspector.
    static void LevelTemplates()
    {
        // Writes the template fields on the booted level root; both objects end up inactive, so
        // their own components do not run in the scene.
        BaseIncGameController level = BaseIncGameController.ins;
        level.Cow = new GameObject("Cow");
        // The cow is hidden before CowCom is added, so CowCom does not wake on the template
        // itself.
        level.Cow.SetActive(false);
        level.Cow.AddComponent<Animator>();
        level.Cow.AddComponent<CowCom>();
        // Box builds the feed box active, so FeedBoxCom wakes before the next line hides it.
        level.FeedBox = Box<FeedBoxCom>(Vector3.zero, level.transform);
        level.FeedBox.SetActive(false);
    }

    // A cow stall "Milks0<n>": its table with the trough's hay and the cow's walk in.
    static GameObject Stall(Transform units, int n, bool active)
    {
        // Made inactive so that MilkMachiemItemCom, added after the trough hay and the walk
        // points, wakes with them in place; a stall built with active false stays hidden until
        // something activates it.
        GameObject stall = Child(units, "Milks0" + n, false);
        // Stalls sit 3 apart on x, stall n at 3n, so Milks01 is at 3 and Milks02 at 6 from the
        // machine.
        stall.transform.localPosition = new Vector3(3 * n, 0, 0);
        Child(stall.transform, "Taizi/caoliao");
        // The cow walks in from In, 6 behind the stall on -z, to Stand.
        Child(stall.transform, "CowMoveTrans/In").transform.localPosition = new Vector3(0, 0, -6);
        Child(stall.transform, "CowMoveTrans/Stand");
        stall.AddComponent<MilkMachiemItemCom>();
        stall.SetActive(active);
        return stall;
    }

    // The first milk machine as its scene holds it at level 1: the stalls Milks01 (open, its cow
    // walking in) to Milks04 under MilkUnitCopy, the zones that open stalls 2-4 under OpenItemRoot,
    // 40 storage slots under PackageRoot01, the export path, the pipe, the animator and the
    // level-up zone.
    static MilkMachiemCom MilkMachine(Vector3 pos)
    {
        // Inactive until the end, so no component under it, stall 1's included, wakes before every
        // child and ExportTrans exist.
        GameObject go = new GameObject("MilkMachiem");
        go.SetActive(false);
        go.transform.position = pos;
        Child(go.transform, "Model").AddComponent<Animator>();
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        Child(go.transform, "MilkMachiemLevelUpUse", false);
        Transform export = Child(go.transform, "Export").transform;
        Child(export, "Out0");
        Child(export, "Out1").transform.localPosition = new Vector3(0, 0, -2);
        Transform slots = Child(go.transform, "PackageRoot01").transform;
        // Five columns 0.5 apart at x -6 to -4 and eight rows stepping back from z -3: slot 0 is
        // at (-6, 0, -3) and slot 39 (i / 5 = 7) at (-4, 0, -6.5). With the machine at z 10, the
        // store covers the (-5, 0, 6) that the tests walk to.
        for (int i = 0; i < 40; i++) Child(slots, "Slot" + i).transform.localPosition = new Vector3(i % 5 * 0.5f - 6, 0, -3 - i / 5 * 0.5f);
        Transform units = Child(go.transform, "MilkMachineClass/MilkUnitCopy").transform;
        Transform openRoot = Child(go.transform, "MilkMachineClass/OpenItemRoot").transform;
        // Only stall 1 is active; stalls 2 to 4 each get a hidden open zone in front of them.
        for (int n = 1; n <= 4; n++)
        {
            GameObject stall = Stall(units, n, n == 1);
            if (n == 1) continue;
            OpenMilkMachiemItemUse open = Scenes.Zone<OpenMilkMachiemItemUse>(Vector3.zero, openRoot);
            open.gameObject.SetActive(false);
            // Every parent here has local position zero, so the world position is pos plus (3n, 0,
            // -4): for a machine at (0, 0, 10), stall 2's zone is at (6, 0, 6), where the
            // milk-machine test walks.
            open.transform.localPosition = new Vector3(3 * n, 0, -4);
            // Zero-based: stall 2 gets index 1, the index the milk-machine test reads
            // AppStatic.MilkMachiemIndexCount with.
            open.MilkMachiemIndex = n - 1;
            open.Target = stall;
        }
        MilkMachiemCom machine = go.AddComponent<MilkMachiemCom>();
        // Set while the object is still inactive, so the field is ready when MilkMachiemCom wakes
        // on the activation below.
        machine.ExportTrans = export;
        go.SetActive(true);
        return machine;
    }

    // A box of another kind lying on the ground (PackageBoxCom, CheeseBoxCom, FeedBoxCom...).
    static GameObject Box<T>(Vector3 pos, Transform parent = null) where T : BaseBoxCom
    {
        // Named after the type without Com, so PackageBoxCom gives PackageBox and FeedBoxCom gives
        // FeedBox.
        GameObject go = new GameObject(typeof(T).Name.Replace("Com", ""));
        go.transform.SetParent(parent);
        // Set after parenting and in world space, so the box lies at pos whatever its parent.
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    // The feed field as its scene holds it: the field mesh, its level-up zone and `grass` patches
    // in a row from pos towards +z, each with its full and growing models.
    static FeedFieldCom FeedField(Vector3 pos, int grass = 9)
    {
        // Returned inactive: the field shows only once its FeedFieldUse opens it or a test
        // activates it.
        GameObject go = new GameObject("FeedField");
        go.SetActive(false);
        go.transform.position = pos;
        Child(go.transform, "tian/pCube2996").AddComponent<MeshRenderer>();
        Child(go.transform, "FeedFieldLvUpUse", false);
        for (int i = 0; i < grass; i++)
        {
            GameObject patch = Child(go.transform, "Grass" + i);
            // Patches lie 0.5 apart towards +z: nine at z 9 cover 9 to 13, so walking from z 5 to
            // 14 crosses them all. The tests expect one feed box per nine patches cut, and 27
            // patches give 3.
            patch.transform.localPosition = new Vector3(0, 0, i * 0.5f);
            patch.AddComponent<BoxCollider>().isTrigger = true;
            FeedGrassCom com = patch.AddComponent<FeedGrassCom>();
            // The full and growing models are assigned while the field is inactive, before the
            // grass component wakes.
            com.FullGo = Child(patch.transform, "Full");
            com.GrowGo = Child(patch.transform, "Grow");
        }
        return go.AddComponent<FeedFieldCom>();
    }

    // The package machine as its scene holds it: its level models, pipe, level-up zone, the milk
    // intake zone (PackageMachiemUse) with 5 milk slots, the enter and exit paths and 20 package
    // slots under PackageRoot01 at -z of it.
    static PackageMachiemCom PackageMachine(Vector3 pos)
    {
        // Inactive like the other machines; the level models Machiem1 to 3 start hidden under it.
        GameObject go = new GameObject("PackageMachiem");
        go.SetActive(false);
        go.transform.position = pos;
        foreach (string name in new[] { "Machiem1", "Machiem2", "Machiem3" }) Child(go.transform, name, false);
        Child(go.transform, "PackageMachiemLvUpUse", false);
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        // The intake zone sits 3 along +x from the machine: with the machine at (-3, 0, 10), it is
        // at (0, 0, 10), where the tests carry milk.
        Scenes.Zone<PackageMachiemUse>(pos + new Vector3(3, 0, 0), go.transform);
        PackageMachiemCom machine = go.AddComponent<PackageMachiemCom>();
        // Five points from local (3, 1, 0), stepping 0.5 along -x, one for each of the five places
        // the intake holds.
        machine.ContainRoot = Path(go.transform, "Contain", 5, new Vector3(3, 1, 0));
        machine.EnterTrans = Path(go.transform, "Enter", 3, new Vector3(1, 1, 0));
        machine.ExitTrans = Path(go.transform, "Exit", 3, new Vector3(-1, 0, 0));
        // Twenty points from local (0, 0, -3) along -x, with no field assigned here. For a machine
        // at (-3, 0, 10), they run from (-3, 0, 7) to (-12.5, 0, 7), the line the tests walk along
        // to pick up packages.
        Path(go.transform, "PackageRoot01", 20, new Vector3(0, 0, -3));
        return machine;
    }

    // The conveyor as its scene holds it: the belt's trigger where milk is put on, its level-up
    // zone, its animation and nine stops under MoveTrans from the start (+x) to the end (-x).
    static TranslateMachiemCom Conveyor(Vector3 pos)
    {
        GameObject go = new GameObject("TranslateMachiem");
        go.SetActive(false);
        go.transform.position = pos;
        // The root's own trigger is the belt, which the player steps onto at the conveyor's
        // position.
        go.AddComponent<BoxCollider>().isTrigger = true;
        Child(go.transform, "TranslateMachiemLevelUpUse", false);
        Child(go.transform, "Model").AddComponent<Animation>();
        // Nine stops run from local (-1, 1, 0) to (-5, 1, 0): for a conveyor at x 0 the last stop
        // is at x -5, where the intake of a package machine at x -8 sits (3 along +x from it).
        Path(go.transform, "MoveTrans", 9, new Vector3(-1, 1, 0));
        return go.AddComponent<TranslateMachiemCom>();
    }

    // The cheese machine as its scene holds it, under a yard that also holds the ship worker it
    // walks in: the press (yeti, zhuan with its DOTween animation, jiyaji), the milk intake zone,
    // the level-up zone, the exit path and 20 cheese slots.
    static CheeseMachiemCom CheeseMachine(Vector3 pos)
    {
        Transform yard = new GameObject("CheeseYard").transform;
        // The worker and its use zone start hidden; the cheese-opening test expects ShipWorkerUse
        // active once cheese is made.
        GameObject worker = Child(yard, "ShipWorkerCom/ShopWom", false);
        worker.AddComponent<Animator>();
        worker.AddComponent<PlayerAnimCom>();
        Path(worker.transform, "Pos", 2, new Vector3(-6, 0, 0));
        Child(yard, "ShipWorkerCom/ShipWorkerUse", false);
        // Child leaves the machine inactive, and it is returned that way for an open zone or the
        // test to activate.
        GameObject go = Child(yard, "CheeseMachiem", false);
        go.transform.position = pos;
        Child(go.transform, "nailaoji/yeti");
        Child(go.transform, "nailaoji/zhuan").AddComponent<DG.Tweening.DOTweenAnimation>();
        Child(go.transform, "nailaoji/jiyaji");
        // The intake sits 3 along +x, as on the package machine; the cheese slots run along -x
        // from 3 behind the machine, so a machine at (-3, 0, 10) has them from (-3, 0, 7).
        Scenes.Zone<CheeseMachiemUse>(pos + new Vector3(3, 0, 0), go.transform);
        Child(go.transform, "CheeseMachiemLvUpUse", false);
        CheeseMachiemCom machine = go.AddComponent<CheeseMachiemCom>();
        machine.ExitTrans = Path(go.transform, "Exit", 3, new Vector3(-1, 0, 0));
        machine.CheeseRoot = Path(go.transform, "CheeseRoot", 20, new Vector3(0, 0, -3));
        return machine;
    }

    // The game started over a save that `change` made to a fresh run's world.
    static string BootOver(System.Action<BaseWorldModel> change)
    {
        // A first run makes a fresh save, and change edits its current world before Save writes
        // PlayerInfo.
        string dir = GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        change(DataStatic.player.GetCurrentWorld());
        DataStatic.player.Save();
        // The second run reuses the folder, so Boot reads the edited save; LevelTemplates comes
        // after Boot because it writes to the booted level root.
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        LevelTemplates();
        return dir;
    }

    // The world as the next run reads it from PlayerInfo after Save.
    static BaseWorldModel SavedWorld(string dir)
    {
        // Save first, so everything the live game holds is written; the new run then sees only
        // what persisted. It resets the running game, so the tests call it last.
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        return DataStatic.player.GetCurrentWorld();
    }

    [Fact]
    public void MilkBoxesCarriedToTheStartStationOpenTheFirstMilkMachine()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        // GameObject.Find sees only active objects; this pile belongs to the boot scene, and the
        // saved-openings test finds it hidden once the start is saved as unlocked.
        Transform pile = GameObject.Find("StartMilkBox").transform;
        // Eight boxes fit in one bag of 10, and the station takes them all.
        for (int i = 0; i < 8; i++) MilkBox(new Vector3(0, 0, 2), pile);
        GameObject machine = new GameObject("MilkMachiem");
        machine.SetActive(false);
        StartOpenMilkUse station = Scenes.Zone<StartOpenMilkUse>(new Vector3(0, 0, 6));
        station.MilkMachiem = machine;
        bool opened = false;
        EvtDispatcher.AddListener(Events.OnOpenMilkMachiem, a => opened = true);
        // Ten frames let the new boxes and the zone start before the player moves.
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));
        EngineHost.Run(30);
        Assert.Equal(8, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(120);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        Assert.True(opened);
        Assert.True(machine.activeSelf);
        Assert.False(station.gameObject.activeSelf);
        MachineDirection direction = Mgr.uiMgr.Get<MachineDirection>();
        Assert.NotNull(direction);
        // The start station shows child 1 of the direction panel's center image; the package and
        // cheese tests expect children 2 and 3.
        Assert.True(direction.m_panel.centerImage.GetChild(1).gameObject.activeSelf);
        Assert.True(SavedWorld(dir).GetStartBaseUnlock());
    }

    [Fact]
    public void TheMilkMachineMilksItsCowIntoStorageAndOpensAStallForMilk()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 10));
        int cows = 0;
        EvtDispatcher.AddListener(Events.OnAddCow, a => cows++);

        EngineHost.Run(60 * 16);   // the cow walks in for 10 s, then a box every 5 s
        Assert.NotNull(machine.milkMachiemItems[0].feedUse);
        Assert.InRange(machine.MilkGo.Count, 2, 3);
        // The model's stored count matches the boxes in store one for one.
        Assert.Equal(machine.MilkGo.Count, machine.info.CurContainBaseBoxCount);
        EngineHost.Run(60 * 20);
        int made = machine.MilkGo.Count;

        WalkTo(new Vector3(-5, 0, 6));   // the storage
        EngineHost.Run(30);
        Assert.Equal(made, Player.GetBoxCount(BoxType.Base));
        Assert.Empty(machine.MilkGo);
        WalkTo(new Vector3(6, 0, 6));    // the zone of stall 2 (5 milk)
        EngineHost.Run(60);

        // Opening stall 2 costs 5 milk from the bag.
        Assert.Equal(made - 5, Player.GetBoxCount(BoxType.Base));
        Assert.Equal(1, cows);
        Assert.True(machine.transform.Find("MilkMachineClass/MilkUnitCopy/Milks02").gameObject.activeSelf);
        Assert.Equal(5, AppStatic.MilkMachiemIndexCount[1][0]);   // the price stays for the next scene
        // CurIndex 2 means two stalls are open once stall 2 opens.
        Assert.Equal(2, SavedWorld(dir).milkMachiemModel.GetInfo().CurIndex);
    }

    [Fact]
    public void PackagesOpenTheFeedFieldWhoseGrassCutFillsACowsTrough()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        // Stall 1's trough is set to half in the live model before the machine is built; each feed
        // box then adds 0.25.
        DataStatic.player.GetCurrentWorld().milkMachiemModel.GetInfo().milkFeedInfos[0].Content = 0.5f;
        MilkMachiemCom machine = MilkMachine(new Vector3(-3, 0, 20));
        // Five packages on the pile, carried into the field's zone at z 5, open the field.
        for (int i = 0; i < 5; i++) Box<PackageBoxCom>(new Vector3(0, 0, 2));
        FeedFieldCom field = FeedField(new Vector3(0, 0, 9));
        FeedFieldUse fieldUse = Scenes.Zone<FeedFieldUse>(new Vector3(0, 0, 5));
        fieldUse.FeedField = field.gameObject;
        EngineHost.Run(60 * 11);   // the cow walks into its stall and gets its trough
        FeederUse trough = machine.milkMachiemItems[0].feedUse;
        float content = trough.content;

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 5));
        EngineHost.Run(60);
        Assert.True(field.gameObject.activeSelf);
        WalkTo(new Vector3(0, 0, 14));   // through the grass
        // The nine patches give one feed box, and every patch is left cut.
        Assert.Equal(1, Player.GetBoxCount(BoxType.Feed));
        Assert.All(field.GetComponentsInChildren<FeedGrassCom>(), g => Assert.False(g.isFull));
        WalkTo(trough.transform.position);
        EngineHost.Run(30);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Feed));
        // One feed box adds 0.25 to the trough, and the save keeps the same value.
        Assert.Equal(content + 0.25f, trough.content, 3);
        BaseWorldModel saved = SavedWorld(dir);
        Assert.True(saved.GetFeedUnlock());
        Assert.Equal(content + 0.25f, saved.milkMachiemModel.GetInfo().milkFeedInfos[0].Content, 3);
    }

    [Fact]
    public void MilkOpensThePackageMachineWhichPacksTheMilkItIsGiven()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        // 23 milk: two bags of 10 make the 20 that open the machine, and the 3 left are for
        // packing.
        for (int i = 0; i < 23; i++) MilkBox(new Vector3(0, 0, 2));
        PackageMachiemCom machine = PackageMachine(new Vector3(-3, 0, 10));
        OpenPackageMachiemUse open = Scenes.Zone<OpenPackageMachiemUse>(new Vector3(0, 0, 5));
        open.PackageMachiem = machine.gameObject;
        bool opened = false;
        EvtDispatcher.AddListener(Events.OnOpenPackageMachiem, a => opened = true);
        EngineHost.Run(10);

        for (int trip = 0; trip < 2; trip++)   // 10 boxes a bag
        {
            WalkTo(new Vector3(0, 0, 2));
            WalkTo(new Vector3(0, 0, 5));
            EngineHost.Run(90);
        }
        WalkTo(new Vector3(0, 0, 2));
        // The third pickup holds the 3 boxes still lying.
        Assert.Equal(3, Player.GetBoxCount(BoxType.Base));
        Assert.True(opened);
        Assert.True(Mgr.uiMgr.Get<MachineDirection>().m_panel.centerImage.GetChild(2).gameObject.activeSelf);
        WalkTo(new Vector3(0, 0, 10));   // the milk intake
        EngineHost.Run(60 * 18);         // three packs of 5.7 s
        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        // Three milk become three packages.
        Assert.Equal(3, machine.PackageGo.Count);

        WalkTo(new Vector3(-4, 0, 7));   // the packages
        EngineHost.Run(30);
        Assert.Equal(3, Player.GetBoxCount(BoxType.Package));
        Assert.Empty(machine.PackageGo);
        BaseWorldModel saved = SavedWorld(dir);
        Assert.True(saved.GetPackageMachiemUnlock());
        // No milk is left in the machine's save.
        Assert.Equal(0, saved.packageMachiemModel.GetBaseBoxCount());
    }

    [Fact]
    public void MilkOpensTheConveyorWhichCarriesMilkPutOnItIntoThePackageMachine()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        // 13 milk: one bag of 10 opens the conveyor, and the 3 left go on the belt.
        for (int i = 0; i < 13; i++) MilkBox(new Vector3(0, 0, 2));
        PackageMachiemCom packer = PackageMachine(new Vector3(-8, 0, 10));
        // Activated directly, because no zone opens it in this test.
        packer.gameObject.SetActive(true);
        TranslateMachiemCom conveyor = Conveyor(new Vector3(0, 0, 10));
        OpenTranslateMachiemUse open = Scenes.Zone<OpenTranslateMachiemUse>(new Vector3(0, 0, 5));
        open.Machiem = conveyor.gameObject;
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 5));
        EngineHost.Run(90);
        Assert.True(conveyor.gameObject.activeSelf);
        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 10));   // the belt
        EngineHost.Run(30);
        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        Assert.Equal(3, conveyor.cotains.Count);
        // In 25 s the belt carries the three boxes to its last stop at the packer's intake, where
        // they are packed.
        EngineHost.Run(60 * 25);

        Assert.Empty(conveyor.cotains);
        Assert.Equal(3, packer.PackageGo.Count);
        BaseWorldModel saved = SavedWorld(dir);
        Assert.True(saved.GetTranslateMachiemUnlock());
        Assert.Equal(3, saved.packageMachiemModel.GetPackageBoxCount());
    }

    [Fact]
    public void MilkAndPackagesOpenTheCheeseMachineWhichMakesCheeseFromMilk()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        world.GetCheeseMachiemUnlockUseList()[0] = 37;   // 3 milk and 2 packages still to give
        world.GetCheeseMachiemUnlockUseList()[1] = 28;
        // Five milk: 3 with the 2 packages open the machine, and 2 stay in the bag for the intake.
        for (int i = 0; i < 5; i++) MilkBox(new Vector3(0, 0, 2));
        for (int i = 0; i < 2; i++) Box<PackageBoxCom>(new Vector3(0, 0, 2));
        CheeseMachiemCom machine = CheeseMachine(new Vector3(-3, 0, 10));
        OpenCheeseMachiemUse open = Scenes.Zone<OpenCheeseMachiemUse>(new Vector3(0, 0, 5));
        open.CheeseMachiem = machine.gameObject;
        bool opened = false;
        EvtDispatcher.AddListener(Events.OnUnlockCheeseMachiem, a => opened = true);
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 5));
        EngineHost.Run(60);
        Assert.True(opened);
        Assert.True(machine.gameObject.activeSelf);
        Assert.True(Mgr.uiMgr.Get<MachineDirection>().m_panel.centerImage.GetChild(3).gameObject.activeSelf);
        Assert.Equal(2, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 10));   // the milk intake
        EngineHost.Run(60 * 22);         // a cheese every 10 s

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        // Two milk become two cheese.
        Assert.Equal(2, machine.CheeseGo.Count);
        // The ship worker's zone under the yard shows once cheese is made.
        Assert.True(machine.transform.parent.Find("ShipWorkerCom/ShipWorkerUse").gameObject.activeSelf);
        WalkTo(new Vector3(-4, 0, 7));   // the cheese
        EngineHost.Run(30);
        Assert.Equal(2, Player.GetBoxCount(BoxType.Cheese));
        BaseWorldModel saved = SavedWorld(dir);
        Assert.True(saved.GetCheeseMachiemUnlock());
        Assert.Equal(0, saved.cheeseMachiemModel.GetBaseBoxCount());
    }

    [Fact]
    public void OpeningsSavedAsDoneFinishAtStartWithoutTheirExplanation()
    {
        BootOver(w =>
        {
            // All five openings are saved as done before the second run starts.
            w.SetStartBaseUnlock(true);
            w.SetFeedUnlock(true);
            w.SetPackageMachiemUnlock(true);
            w.SetTranslateMachiemUnlock(true);
            w.SetCheeseMachiemUnlock(true);
        });
        // Transform.Find, unlike GameObject.Find, also finds the hidden pile.
        Assert.False(BaseIncGameController.ins.SceneRoot.Find("StartMilkBox").gameObject.activeSelf);
        StartOpenMilkUse start = Scenes.Zone<StartOpenMilkUse>(new Vector3(0, 0, 6));
        start.MilkMachiem = new GameObject("MilkMachiem");
        start.MilkMachiem.SetActive(false);
        FeedFieldUse feed = Scenes.Zone<FeedFieldUse>(new Vector3(5, 0, 6));
        feed.FeedField = FeedField(new Vector3(5, 0, 9)).gameObject;
        OpenPackageMachiemUse package = Scenes.Zone<OpenPackageMachiemUse>(new Vector3(10, 0, 6));
        package.PackageMachiem = PackageMachine(new Vector3(10, 0, 12)).gameObject;
        OpenTranslateMachiemUse conveyor = Scenes.Zone<OpenTranslateMachiemUse>(new Vector3(15, 0, 6));
        conveyor.Machiem = Conveyor(new Vector3(15, 0, 12)).gameObject;
        OpenCheeseMachiemUse cheese = Scenes.Zone<OpenCheeseMachiemUse>(new Vector3(20, 0, 6));
        cheese.CheeseMachiem = CheeseMachine(new Vector3(20, 0, 12)).gameObject;
        // No box is carried here, so each opening finishes from the save alone within ten frames.
        EngineHost.Run(10);

        Assert.True(start.MilkMachiem.activeSelf);
        Assert.True(feed.FeedField.activeSelf);
        Assert.True(package.PackageMachiem.activeSelf);
        Assert.True(conveyor.Machiem.activeSelf);
        Assert.True(cheese.CheeseMachiem.activeSelf);
        Assert.All(new UseResourse[] { start, feed, package, conveyor, cheese }, z => Assert.False(z.gameObject.activeSelf));
        // No direction panel shows, because the openings come from the save.
        Assert.Null(Mgr.uiMgr.Get<MachineDirection>());
    }

    [Fact]
    public void TheIntroWorkerWalksInWithTheCameraAndTheGuideGoesWithTheFirstMilk()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        BasePlayerCtrl player = Player;
        GameObject worker = new GameObject("TestWorker");
        // Built inactive so TestWorkerCom gets EnterTrans before it wakes.
        worker.SetActive(false);
        worker.AddComponent<Animator>();
        worker.AddComponent<PlayerAnimCom>();
        TestWorkerCom walk = worker.AddComponent<TestWorkerCom>();
        // Three points from (-4, 0, 8) along -x, ending at (-5, 0, 8), where the worker stops;
        // with a null parent, the path is a scene root.
        walk.EnterTrans = Path(null, "EnterTrans", 3, new Vector3(-4, 0, 8));
        worker.SetActive(true);
        GameObject guide = new GameObject("StartGuideArrow");
        guide.AddComponent<StartGuideArrowCom>();
        StartOpenMilkUse station = Scenes.Zone<StartOpenMilkUse>(new Vector3(0, 0, 6));
        station.MilkMachiem = new GameObject("MilkMachiem");
        GameObject stationArrow = Child(station.transform, "jiantou", false);
        MilkBox(new Vector3(0, 0, 2));
        // After 1 s the worker is still walking: the joystick is hidden and the camera follows the
        // worker.
        EngineHost.Run(60);
        Assert.False(player.joyStick.gameObject.activeSelf);
        Assert.Same(worker, CameraFollow.Get().follow_target);

        // After four more seconds the walk is over, and the joystick and the camera belong to the
        // player again.
        EngineHost.Run(60 * 4);
        Assert.Equal(new Vector3(-5, 0, 8), worker.transform.position);
        Assert.True(player.joyStick.gameObject.activeSelf);
        Assert.Same(player.gameObject, CameraFollow.Get().follow_target);
        // Picking up the one milk box hides the start guide and shows the station's own arrow.
        WalkTo(new Vector3(0, 0, 2));
        Assert.False(guide.activeSelf);
        Assert.True(stationArrow.activeSelf);
    }

    [Fact]
    public void FiveMilkAtTheBuildSiteOpenItsBuildings()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        // Five milk, all handed to the site, open the chicken house, the truck and the worker, and
        // hide the site.
        for (int i = 0; i < 5; i++) MilkBox(new Vector3(0, 0, 2));
        ChickHouseBoxCom site = Scenes.Zone<ChickHouseBoxCom>(new Vector3(0, 0, 6));
        GameObject[] buildings = { site.ChickenHouse = new GameObject("ChickenHouse"), site.truck = new GameObject("Truck"), site.worker = new GameObject("Worker") };
        foreach (GameObject b in buildings) b.SetActive(false);
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(60);
        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        Assert.All(buildings, b => Assert.True(b.activeSelf));
        Assert.False(site.gameObject.activeSelf);
    }

    // Boxes the milk machine made in the first `seconds` after its cows stood in their stalls.
    static int MilkMadeIn(float seconds, int level, float secondTrough)
    {
        BootOver(w =>
        {
            // Two stalls are open; stall 2's trough comes from the parameter, and stall 1's is
            // left as saved.
            w.milkMachiemModel.GetInfo().CurIndex = 2;
            w.milkMachiemModel.GetInfo().milkFeedInfos[1].Content = secondTrough;
        });
        // The level is set in the live player after Boot and before the machine is built.
        DataStatic.player.SetLevel(level);
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 10));
        EngineHost.Run(45);   // saved stalls' cows walk in for 0.5 s
        // One item for each of the two open stalls.
        Assert.Equal(2, machine.milkMachiemItems.Count);
        EngineHost.Run((int)(seconds * 60));
        // MilkGo counts all the milk in store, boxes made during the first 45 frames included.
        return machine.MilkGo.Count;
    }

    [Fact]
    public void MilkComesFasterWithEveryFedCowAndTwiceAsFastInLevelTwo()
    {
        Assert.Equal(3, MilkMadeIn(12, 1, 0));   // the second cow's trough is empty: a box every 5 s
        Assert.Equal(5, MilkMadeIn(12, 1, 1));   // two fed cows: every 2.5 s
        Assert.Equal(10, MilkMadeIn(12, 2, 1));   // level 2: every 1.25 s
    }

    [Fact]
    public void AFullMilkStoreStopsTheMachineAndItsCowsEatingAndShowsTheBadgeUntilMilkIsTaken()
    {
        // 39 boxes in a store of 40 slots, so one more box fills it.
        string dir = BootOver(w => w.milkMachiemModel.GetInfo().CurContainBaseBoxCount = 39);
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 10));
        EngineHost.Run(10);
        BaseFullShowCom badge = Object.FindObjectOfType<BaseFullShowCom>();
        Assert.Equal(39, machine.MilkGo.Count);
        Assert.False(badge.root.activeSelf);

        EngineHost.Run(60 * 31);   // the cow comes at 10 s and fills the store
        FeederUse trough = machine.milkMachiemItems[0].feedUse;
        Assert.Equal(40, machine.MilkGo.Count);
        Assert.True(badge.root.activeSelf);
        // A full store stops the cow eating, so the trough stays full.
        Assert.Equal(1f, trough.content);

        WalkTo(new Vector3(-5, 0, 6));
        EngineHost.Run(30);
        // The bag takes 10 of the 40, leaving 30, so the 31 asserted next means one box was made
        // as milking restarted.
        Assert.Equal(10, Player.GetBoxCount(BoxType.Base));
        Assert.Equal(31, machine.MilkGo.Count);   // and milking again
        Assert.False(badge.root.activeSelf);
        EngineHost.Run(60 * 11);
        Assert.Equal(33, machine.MilkGo.Count);
        // Milking again draws the trough down from 1 to 0.95 over these 11 s.
        Assert.Equal(0.95f, trough.content, 3);
        // The save holds what is in store.
        Assert.Equal(33, SavedWorld(dir).milkMachiemModel.GetInfo().CurContainBaseBoxCount);
    }

    [Fact]
    public void ATroughTakesFeedBelowThreeQuartersAndThenUpToFull()
    {
        BootOver(w =>
        {
            w.milkMachiemModel.GetInfo().CurIndex = 2;
            // Stall 1 starts below three quarters at 0.7, and stall 2 above it at 0.8.
            w.milkMachiemModel.GetInfo().milkFeedInfos[0].Content = 0.7f;
            w.milkMachiemModel.GetInfo().milkFeedInfos[1].Content = 0.8f;
        });
        MilkMachiemCom machine = MilkMachine(new Vector3(0, 0, 20));
        // 27 patches run from z 2 to 15, and walking to z 16 cuts them all for three feed boxes.
        FeedFieldCom field = FeedField(new Vector3(0, 0, 2), 27);
        field.gameObject.SetActive(true);
        EngineHost.Run(45);
        FeederUse hungry = machine.milkMachiemItems.Find(i => i.name == "Milks01").feedUse;
        FeederUse fed = machine.milkMachiemItems.Find(i => i.name == "Milks02").feedUse;
        // The hungry trough's bubble, matched by its id among all the bubbles.
        GameObject bubble = System.Array.Find(Object.FindObjectsOfType<FeedBoxShowCom>(), b => b.id == hungry.BubbleId).Root;
        Assert.True(bubble.activeSelf);
        WalkTo(new Vector3(0, 0, 16));   // through the grass: three feed boxes
        Assert.Equal(3, Player.GetBoxCount(BoxType.Feed));

        WalkTo(new Vector3(6, 0, 16));
        WalkTo(fed.transform.position);
        EngineHost.Run(30);
        Assert.Equal(3, Player.GetBoxCount(BoxType.Feed));
        // At 0.8 the trough takes nothing.
        Assert.Equal(0.8f, fed.content, 3);
        WalkTo(hungry.transform.position);
        EngineHost.Run(30);
        Assert.Equal(1, Player.GetBoxCount(BoxType.Feed));
        // The hungry trough takes two boxes: 0.7 plus 0.25 is 0.95, already past three quarters,
        // yet it takes another, and 1.2 ends at 1.
        Assert.Equal(1f, hungry.content);
        Assert.False(bubble.activeSelf);
    }

    // Seconds until a cut grass patch of a field of the saved level is full again.
    static float GrassRegrowsIn(int fieldLevel)
    {
        BootOver(w => w.feedFieldModel.SetLevel(fieldLevel));
        // One patch at z 2, crossed by walking to z 4.
        FeedFieldCom field = FeedField(new Vector3(0, 0, 2), 1);
        field.gameObject.SetActive(true);
        FeedGrassCom grass = field.GetComponentInChildren<FeedGrassCom>();
        WalkTo(new Vector3(0, 0, 4));   // across it
        Assert.False(grass.isFull);
        float seconds = 0;
        // The patch is checked every 30 frames, so the result is a multiple of 0.5 s, up to 60;
        // this is why the ranges below are one second wide.
        for (; !grass.isFull && seconds < 60; seconds += 0.5f) EngineHost.Run(30);
        return seconds;
    }

    [Fact]
    public void CutGrassGrowsBackFasterOnAFieldOfAHigherSavedLevel()
    {
        Assert.InRange(GrassRegrowsIn(1), 39, 40);   // 16 steps of 2.5 s, counted from after the cut
        // 1.875 s is 2.5 s times 0.75, and 16 of those steps make 30 s.
        Assert.InRange(GrassRegrowsIn(2), 29, 30);   // of 1.875 s
    }

    [Fact]
    public void AFullPackageMachineTakesNoMoreMilkAndStopsPackingUntilPackagesAreTaken()
    {
        // 19 of the 20 package slots are full.
        string dir = BootOver(w => w.packageMachiemModel.SetPackageBoxCount(19));
        for (int i = 0; i < 8; i++) MilkBox(new Vector3(0, 0, 2));
        PackageMachiemCom machine = PackageMachine(new Vector3(-3, 0, 10));
        machine.gameObject.SetActive(true);
        EngineHost.Run(30);
        PackageFullShowCom badge = Object.FindObjectOfType<PackageFullShowCom>();
        Assert.Equal(19, machine.PackageGo.Count);
        Assert.False(badge.root.activeSelf);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 10));   // the milk intake: 5 places
        EngineHost.Run(60);
        // The intake takes 5 of the 8, and 3 stay in the bag.
        Assert.Equal(3, Player.GetBoxCount(BoxType.Base));
        // The player steps off the intake before the wait.
        WalkTo(new Vector3(0, 0, 3));
        EngineHost.Run(60 * 12);
        // One package fills the slots at 20, using one of the 5 milk, so 4 wait and packing stops.
        Assert.Equal(20, machine.PackageGo.Count);
        Assert.Equal(4, machine.ContainGo.Count);
        Assert.True(badge.root.activeSelf);

        WalkTo(new Vector3(-4, 0, 7));   // along the packages, with room for 7 in the bag
        WalkTo(new Vector3(-10, 0, 7));
        EngineHost.Run(60 * 7);
        // 20 less 7 leaves 13 packages; packing again makes one more, so the save has 14 packages
        // and 3 milk.
        Assert.Equal(7, Player.GetBoxCount(BoxType.Package));
        Assert.False(badge.root.activeSelf);
        Assert.Equal(3, machine.ContainGo.Count);   // packing again
        BaseWorldModel saved = SavedWorld(dir);
        Assert.Equal(3, saved.packageMachiemModel.GetBaseBoxCount());
        Assert.Equal(14, saved.packageMachiemModel.GetPackageBoxCount());
    }

    [Fact]
    public void TheConveyorHoldsNineAndItsButtonStopsAndRestartsIt()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        LevelTemplates();
        // Ten milk, for the belt to take while it is stopped.
        for (int i = 0; i < 10; i++) MilkBox(new Vector3(0, 0, 2));
        PackageMachiemCom packer = PackageMachine(new Vector3(-8, 0, 10));
        packer.gameObject.SetActive(true);
        TranslateMachiemCom conveyor = Conveyor(new Vector3(0, 0, 10));
        conveyor.gameObject.SetActive(true);
        GameObject button = new GameObject("TranslateButton");
        button.transform.position = new Vector3(4, 0, 4);
        button.AddComponent<BoxCollider>().isTrigger = true;
        button.AddComponent<TranslateButtonCom>().trans = Child(button.transform, "Btn").AddComponent<MeshRenderer>().transform;
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(4, 0, 4));    // on the button and off it: stopped
        WalkTo(new Vector3(4, 0, 6));
        Assert.False(conveyor.isOpen);
        WalkTo(new Vector3(0, 0, 10));
        EngineHost.Run(60 * 6);
        Assert.Equal(1, Player.GetBoxCount(BoxType.Base));
        // The belt takes nine, one for each stop, and the tenth stays in the bag; the stopped belt
        // passes nothing to the packer.
        Assert.Equal(9, conveyor.cotains.Count);
        Assert.Empty(packer.ContainGo);

        WalkTo(new Vector3(4, 0, 4));    // on and off again: running
        WalkTo(new Vector3(4, 0, 6));
        EngineHost.Run(60 * 8);
        Assert.True(conveyor.isOpen);
        Assert.Equal(5, packer.ContainGo.Count);   // full, the rest waits on the belt
        Assert.NotEmpty(conveyor.cotains);
    }

    // Packages and cheese made in `seconds` from saved milk, with the player in role `role`.
    static (int, int) MadeByRoleIn(int role, float seconds)
    {
        BootOver(w =>
        {
            // Five milk in each machine's save, turned into products by time alone; both machines
            // are activated directly.
            w.packageMachiemModel.SetBaseBoxCount(5);
            w.cheeseMachiemModel.SetBaseBoxCount(5);
        });
        // The role is set in the live player after Boot and before the machines are built.
        DataStatic.player.SetCurRoleIndex(role);
        PackageMachiemCom packer = PackageMachine(new Vector3(-3, 0, 10));
        packer.gameObject.SetActive(true);
        CheeseMachiemCom cheese = CheeseMachine(new Vector3(10, 0, 10));
        cheese.gameObject.SetActive(true);
        EngineHost.Run((int)(seconds * 60));
        return (packer.PackageGo.Count, cheese.CheeseGo.Count);
    }

    [Fact]
    public void TheRoleSpeedsUpPackingAndCheeseMaking()
    {
        Assert.Equal((2, 1), MadeByRoleIn(0, 12));    // 5.7 s a package, 10.5 s a cheese
        Assert.Equal((3, 2), MadeByRoleIn(2, 12));    // role 2 takes half the time
        Assert.Equal((3, 2), MadeByRoleIn(17, 20));   // role 17 nine tenths: 9.5 s a cheese
    }

    [Fact]
    public void AFullCheeseMachineTakesNoMoreMilkAndStopsMakingCheeseUntilCheeseIsTaken()
    {
        BootOver(w =>
        {
            // The intake is full with 20 milk, and 19 of the 20 cheese slots are filled.
            w.cheeseMachiemModel.SetBaseBoxCount(20);
            w.cheeseMachiemModel.SetCheeseBoxCount(19);
        });
        for (int i = 0; i < 2; i++) MilkBox(new Vector3(0, 0, 2));
        CheeseMachiemCom machine = CheeseMachine(new Vector3(-3, 0, 10));
        machine.gameObject.SetActive(true);
        EngineHost.Run(10);
        CheeseFullShowCom badge = Object.FindObjectOfType<CheeseFullShowCom>();
        Assert.False(badge.root.activeSelf);

        WalkTo(new Vector3(0, 0, 2));
        WalkTo(new Vector3(0, 0, 10));   // the milk intake, full with 20
        EngineHost.Run(60);
        // The full intake takes neither of the 2 milk.
        Assert.Equal(2, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 3));
        EngineHost.Run(60 * 20);
        // One cheese fills the slots and uses one milk, so 19 wait.
        Assert.Equal(20, machine.CheeseGo.Count);
        Assert.Equal(19, machine.ContainGo.Count);
        Assert.True(badge.root.activeSelf);

        WalkTo(new Vector3(-4, 0, 7));   // along the cheese, with room for 8 in the bag
        WalkTo(new Vector3(-10, 0, 7));
        // With 2 milk in the bag, there is room for 8 of the 20 cheese.
        Assert.Equal(8, Player.GetBoxCount(BoxType.Cheese));
        Assert.False(badge.root.activeSelf);
        EngineHost.Run(60 * 11);
        // Making cheese again uses one more milk.
        Assert.Equal(18, machine.ContainGo.Count);   // making cheese again
    }

    [Fact]
    public void CheeseTakenFromTheMachineStaysTakenInTheSave()
    {
        // 19 cheese saved; an empty bag takes 10, which leaves 9 in the save.
        string dir = BootOver(w => w.cheeseMachiemModel.SetCheeseBoxCount(19));
        CheeseMachine(new Vector3(-3, 0, 10)).gameObject.SetActive(true);
        EngineHost.Run(10);
        WalkTo(new Vector3(-4, 0, 7));   // along the cheese, with room for 10 in the bag
        WalkTo(new Vector3(-10, 0, 7));
        Assert.Equal(10, Player.GetBoxCount(BoxType.Cheese));
        Assert.Equal(9, SavedWorld(dir).cheeseMachiemModel.GetCheeseBoxCount());
    }
}
