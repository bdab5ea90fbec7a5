/*
 * Builds each farm job of a level scene from only the objects its components look up, then drives
 * it. A test boots a saved run at a chosen level and tech level, walks the player between trigger
 * zones and waits simulated seconds, then checks carried box counts, the zones' need lists and
 * what the next run reads back. BootAt returns the data folder that Reboot and Saved reuse. Both
 * of those save first and then restart over that folder, so a change made while playing is checked
 * only after it has been written. Builders that set component fields keep their root inactive
 * until the fields are set, because Unity defers a component's Awake on an inactive object until
 * it is activated.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static LevelScene;

// The farm's upgrade jobs in a level scene (the tech table, machine level-ups, the goods table, the
// coin gate) and the chicken, cake, fishing and factory lines: the host's level (GameRun.Boot) with
// only the objects their components look up added to it, the player walking by the joystick.
public class UpgradeTests
{
    // A fresh run saved at this level and tech level (and what setup changes), then booted into its
    // level scene; returns the data folder.
    static string BootAt(int level, int tech, int coins = 0, System.Action<PlayerModel> setup = null)
    {
        // The setup callback runs after SetLevel, ChangeWorld, SetUnlockLevel and SetCoin. It
        // therefore sees the world that ChangeWorld made current and can overwrite any of those
        // four values. With the defaults, the run starts with zero coins and no extra changes.
        return GameRun.BootSaved(p => { p.SetLevel(level); p.ChangeWorld(); p.SetUnlockLevel(tech); p.SetCoin(coins); setup?.Invoke(p); });
    }

    // The game saved, then started again over the same data folder into its level scene.
    static void Reboot(string dir)
    {
        // Saving before the restart is what carries this run's state over. Without it, the
        // restarted run would load the folder as it was last written.
        DataStatic.player.Save();
        GameRun.Restart(dir);
        // Boot reports failure as false. The assert makes a failed boot stop the test here, not at
        // a later scene lookup.
        Assert.True(GameRun.Boot());
    }

    // The run's PlayerInfo as the next run reads it after Save.
    static PlayerModel Saved(string dir)
    {
        // Saved saves just as Reboot does, but it stops after StartManagers and LoadData and never
        // enters the level scene. The model it returns is DataStatic.player after loading, so
        // later reads of DataStatic.player see the loaded values too.
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        return DataStatic.player;
    }

    // Boxes lying at pos as their machine puts them out: the trigger the player walks into, and the
    // renderer and closed-box child that a milk box swaps when it is picked up.
    static void Boxes<T>(int count, Vector3 pos) where T : BaseBoxCom
    {
        // Every box of one call lies at the same point, so the player picks all of them up in a
        // single walk.
        for (int i = 0; i < count; i++)
        {
            // The name is the component's type name without "Com", for example MilkBoxCom gives
            // "MilkBox".
            GameObject go = new GameObject(typeof(T).Name.Replace("Com", ""));
            go.transform.position = pos;
            go.AddComponent<MeshRenderer>();
            // The collider is a trigger so that the player's walk overlaps the box instead of
            // being blocked by it.
            go.AddComponent<BoxCollider>().isTrigger = true;
            // "Fix" is the closed-box child. It is created before the box component is added, so
            // the component finds it as soon as it wakes.
            new GameObject("Fix").transform.SetParent(go.transform, false);
            go.AddComponent<T>();
        }
    }

    /// <summary>
    /// Milk is the Base box type: tests that carry MilkBoxes check
    /// Player.GetBoxCount(BoxType.Base).
    /// </summary>
    static void MilkBoxes(int count, Vector3 pos) => Boxes<MilkBoxCom>(count, pos);

    // ---------------------------------------------------------------- 18 chickens and eggs

    // What hens need around them: the chicken feeder (its two feed levels beside it), the level
    // root's egg template and egg box; what the coop needs: the cows' trough.
    static void HenYard(Vector3 feeder)
    {
        // The egg template is made with the false flag, like the other level-root templates here,
        // and BaseIncGameController.ins.Egg points at it.
        GameObject egg = Child(Level, "Egg", false);
        egg.AddComponent<BoxCollider>().isTrigger = true;
        BaseIncGameController.ins.Egg = egg;
        // Calling Eggs with a count of zero lays no eggs and only builds and wires the egg box
        // template.
        Eggs(0, Vector3.zero);
        GameObject yard = new GameObject("EggFeeder");
        // Unity throws when a tag that is not defined in the project is assigned, so this tag has
        // to exist there.
        yard.tag = "weishiqi";
        yard.transform.position = feeder;
        Child(yard.transform, "pCube709");
        Child(yard.transform, "pCube710");
        Child(yard.transform, "EggFeederUse").AddComponent<BoxCollider>().isTrigger = true;
        // The EggFeederUse component goes onto the child only after its trigger collider is in
        // place.
        yard.transform.Find("EggFeederUse").gameObject.AddComponent<EggFeederUse>();
        GameObject trough = new GameObject("Feeder");
        // The cows' trough stands 20 m along x from the feeder, out of the hens' way between
        // feeder and coop.
        trough.transform.position = feeder + new Vector3(20, 0, 0);
        trough.AddComponent<BoxCollider>().isTrigger = true;
        trough.AddComponent<FeederUse>().upperFeeder = Child(trough.transform, "upper").transform;
    }

    // Eggs lying at pos as hens lay them (the level root's egg and egg box templates wired).
    static void Eggs(int count, Vector3 pos)
    {
        GameObject box = Child(Level, "EggBox", false);
        // The four slots Egg0 to Egg3 are why eggs are carried four to a box.
        for (int i = 0; i < 4; i++) Child(box.transform, "Egg" + i);
        box.AddComponent<EggBoxCom>();
        BaseIncGameController.ins.EggBox = box;
        // Laid eggs are loose objects with their own trigger, not children of the box template.
        for (int i = 0; i < count; i++)
        {
            GameObject egg = new GameObject("Egg");
            egg.transform.position = pos;
            egg.AddComponent<BoxCollider>().isTrigger = true;
            egg.AddComponent<EggCom>();
        }
    }

    // The coop at pos, awake as its scene holds it: its four born points (each with its flight path
    // and its egg sign), its three coop models, its level-up zone at up (hidden until the tech level
    // opens it) and the zone where milk buys hens at buy.
    static ChickenHouse Coop(Vector3 pos, Vector3 up, Vector3 buy)
    {
        GameObject go = new GameObject("ChickenHouse");
        go.transform.position = pos;
        for (int i = 0; i < 4; i++)
        {
            GameObject born = Child(go.transform, "Born" + (i + 1));
            // Integer division places the four born points on a 1 m square around the coop. i=0
            // gives (-0.5,0,-0.5), i=1 gives (0.5,0,-0.5), i=2 gives (-0.5,0,0.5) and i=3 gives
            // (0.5,0,0.5).
            born.transform.localPosition = new Vector3(i % 2 - 0.5f, 0, i / 2 - 0.5f);
            // Each born point gets six flight-path points, p0 to p5.
            for (int j = 0; j < 6; j++) Child(born.transform, "points/p" + j);
            Child(born.transform, "EggSign", false);
            born.AddComponent<FlyToGround>();
        }
        // All three coop models start hidden. The tests expect ChickenCoop1 to show at level 1,
        // and level 2 to swap it for ChickenCoop2.
        for (int i = 1; i <= 3; i++) Child(go.transform, "ChickenCoop" + i, false);
        GameObject levelUp = Child(go.transform, "ChickenHouseLvUp", false);
        levelUp.transform.position = up;
        levelUp.AddComponent<BoxCollider>().isTrigger = true;
        levelUp.AddComponent<ChickenHouseLevelUpUse>();
        // The buy zone is a separate object at buy, not a child of the coop.
        Scenes.Zone<ChickenHouseUse>(buy);
        // The coop root is active, so ChickenHouse wakes as it is added. It is added last, when
        // every child already exists. ChickenHouseLvUp is assigned only after this call.
        ChickenHouse house = go.AddComponent<ChickenHouse>();
        house.ChickenHouseLvUp = levelUp;
        return house;
    }

    [Fact]
    public void HensFlyIntoTheCoopLayEggsAndThePlayerCollectsThemFourToABox()
    {
        BootAt(5, 4);
        HenYard(new Vector3(0, 0, 12));
        ChickenHouse house = Coop(new Vector3(0, 0, 10), new Vector3(-6, 0, 10), new Vector3(6, 0, 10));
        // After 1.5 s each of the four born points has a hen.
        Wait(1.5f);
        Assert.Equal(4, house.allHens.Count);
        Assert.True(house.transform.Find("ChickenCoop1").gameObject.activeSelf);
        Wait(4);
        EggCom[] eggs = Object.FindObjectsOfType<EggCom>();
        Assert.True(eggs.Length >= 4);
        // The house's egg counter must equal the eggs lying in the scene, so every egg laid is
        // counted once.
        Assert.Equal(eggs.Length, house.curEggCount);
        Assert.Contains(house.allHens, h => h.GetComponent<Animator>().GetBool("Eat"));   // at the feeder 2 m off

        // The player visits each egg in turn, so each one is collected, including eggs that lie
        // apart.
        foreach (EggCom egg in eggs) WalkTo(egg.transform.position);
        Wait(0.2f);
        foreach (EggCom egg in eggs) Assert.NotNull(egg.transform.parent.gameObject.GetComponentInParent<EggBoxCom>());
        // Carried eggs are those whose parent sits under an EggBoxCom. The box count is their
        // number divided by four and rounded up: five carried eggs give (5+3)/4 = 2 boxes.
        int carried = System.Array.FindAll(Object.FindObjectsOfType<EggCom>(), e => e.transform.parent.gameObject.GetComponentInParent<EggBoxCom>()).Length;
        Assert.Equal((carried + 3) / 4, Player.GetBoxCount(BoxType.Egg));
    }

    [Fact]
    public void MilkAtTheCoopBuysHensAndItsLevelUpZoneRaisesTheCoopOnceTheTechAllows()
    {
        // The coop sits at z 30 and the feeder at z 36. The walk between z -3 and 3 stays clear of
        // every egg.
        BootAt(5, 4);   // the hens kept away from the player's path, so it takes no eggs
        HenYard(new Vector3(0, 0, 36));
        ChickenHouse house = Coop(new Vector3(0, 0, 30), new Vector3(-6, 0, 3), new Vector3(6, 0, 3));
        ChickenHouseUse buy = Object.FindObjectOfType<ChickenHouseUse>();
        GameObject up = house.ChickenHouseLvUp;
        MilkBoxes(3, new Vector3(6, 0, -3));
        Wait(1);
        // The first slot of need is milk. Buying the next batch of hens costs 3 milk boxes.
        Assert.Equal(new List<int> { 3, 0, 0 }, buy.need);

        WalkTo(new Vector3(6, 0, -3));
        Wait(0.5f);
        WalkTo(new Vector3(6, 0, 3));
        // Delivering the three boxes doubles the hens from 4 to 8, and the next batch then costs
        // 5.
        Wait(6);
        Assert.Equal(8, house.allHens.Count);
        Assert.Equal(new List<int> { 5, 0, 0 }, buy.need);
        // At tech 4 the coop's level-up zone stays hidden.
        Assert.False(up.activeSelf);

        DataStatic.player.SetUnlockLevel(7);
        // Raising the tech level shows the zone at once, with no wait, so the coop reacts to the
        // level change itself.
        Assert.True(up.activeSelf);
        // Coop level 2 costs 20 milk in the first slot and 10 packages in the second.
        Assert.Equal(new List<int> { 20, 10, 0 }, up.GetComponent<ChickenHouseLevelUpUse>().need);
        MilkBoxes(20, new Vector3(-6, 0, -3));
        Boxes<PackageBoxCom>(10, new Vector3(-10, 0, -3));
        // The milk is delivered first, then the packages are fetched from x -10 and delivered on a
        // second trip. The zone takes part deliveries one kind at a time.
        WalkTo(new Vector3(-6, 0, -3));
        Wait(1.5f);
        WalkTo(new Vector3(-6, 0, 3));
        Wait(3);
        WalkTo(new Vector3(-10, 0, -3));
        Wait(1);
        WalkTo(new Vector3(-6, 0, 3));
        Wait(2);

        Assert.True(up.GetComponent<ChickenHouseLevelUpUse>().isOver);
        Assert.Equal(2, house.CurLevel);
        Assert.True(house.transform.Find("ChickenCoop2").gameObject.activeSelf);
        Assert.False(house.transform.Find("ChickenCoop1").gameObject.activeSelf);
        // Level 2 raises the egg cap to 40 and the buy zone's maxIndex to 8.
        Assert.Equal(40, house.MaxEggCount);
        Assert.Equal(8, buy.maxIndex);
    }

    [Fact]
    public void HensOnTheChickenLandLayUntilTwentyEggsLieAndLayAgainOnceOneIsTaken()
    {
        // Tech 20 is used here, and the hen is built inside an inactive chick_land root so that
        // ChickenLandCtrl wakes with the hen already present.
        BootAt(5, 20);
        HenYard(new Vector3(0, 0, 12));
        GameObject land = new GameObject("chick_land");
        land.SetActive(false);
        GameObject hen = Child(land.transform, "Hen");
        hen.transform.position = new Vector3(0, 0, 10);
        hen.AddComponent<Animator>();
        hen.AddComponent<Rigidbody>();
        hen.AddComponent<BoxCollider>();
        // FoodsPlace is an empty list, so the hen has nowhere to go for food.
        hen.AddComponent<Hen>().FoodsPlace = new List<GameObject>();
        ChickenLandCtrl ctrl = land.AddComponent<ChickenLandCtrl>();
        land.SetActive(true);

        Wait(25);
        // After 25 s laying has stopped at 20, the land's cap, both in the controller's count and
        // in the scene.
        Assert.Equal(20, ctrl.curEggCount);
        Assert.Equal(20, Object.FindObjectsOfType<EggCom>().Length);
        WalkTo(Object.FindObjectOfType<EggCom>().transform.position);
        Wait(3);
        Assert.True(ctrl.curEggCount < 20);
        // The total of egg objects, carried ones included, goes past 20 only if a new egg was laid
        // after one was taken.
        Assert.True(Object.FindObjectsOfType<EggCom>().Length > 20);   // laid again
    }

    // ---------------------------------------------------------------- 19 the cake line

    // The cake machine at pos: its egg intake 4 m left, its milk intake 4 m right, its cakes 4 m in
    // front; the level root's cake box template (cream and fruit) wired.
    static CakeMachiemCom CakeMachine(Vector3 pos)
    {
        GameObject cake = Template<CakeBoxCom>("CakeBox");
        cake.GetComponent<CakeBoxCom>().Cream = Child(cake.transform, "Cream").transform;
        // Fruit starts hidden while Cream shows, matching the cake box template's two parts.
        cake.GetComponent<CakeBoxCom>().Fruit = Child(cake.transform, "Fruit", false).transform;
        BaseIncGameController.ins.CakeBox = cake;
        GameObject go = new GameObject("CakeMachiem");
        // The machine root stays inactive until every field below is set, so CakeMachiemCom wakes
        // with its slot roots in place.
        go.SetActive(false);
        go.transform.position = pos;
        Child(go.transform, "Cake").AddComponent<Animator>();
        // The nested path is made as a chain of children, one per segment, down to Egg.
        Child(go.transform, "Cake/group2/jixiebi1/pCylinder446/shensuo1/yuanzhu/huadong/Egg");
        Child(go.transform, "Cake/group1/dabaoji8");
        GameObject up = Child(go.transform, "CakeMachiemLvUpUse", false);
        up.AddComponent<BoxCollider>().isTrigger = true;
        up.AddComponent<CakeMachiemLevelUpUse>();
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        // The egg intake sits 4 m to the left (local x -4) and the milk intake 4 m to the right
        // (local x 4). Each intake has its own trigger.
        foreach (var (zone, x) in new[] { ("CakeMachiemEggUse", -4), ("CakeMachiemMilkUse", 4) })
        {
            GameObject z = Child(go.transform, zone);
            z.transform.localPosition = new Vector3(x, 0, 0);
            z.AddComponent<BoxCollider>().isTrigger = true;
        }
        // The use components are added only after both triggers exist.
        go.transform.Find("CakeMachiemEggUse").gameObject.AddComponent<CakeMachiemEggUse>();
        go.transform.Find("CakeMachiemMilkUse").gameObject.AddComponent<CakeMachiemMilkUse>();
        CakeMachiemCom machine = go.AddComponent<CakeMachiemCom>();
        machine.EnterTrans = Slots(go.transform, "Enter", 2, Vector3.up);
        machine.ExitTrans = Slots(go.transform, "Exit", 2, new Vector3(0, 0, -2));
        machine.EggContainRoot = Slots(go.transform, "EggContain", 15, new Vector3(-2, 2, 0));
        machine.MilkContainRoot = Slots(go.transform, "MilkContain", 15, new Vector3(2, 2, 0));
        // Cakes come out 4 m in front (local z -4). With the machine at z 10, that is the point z
        // 6 where the player later picks them up.
        machine.PackageRoot = Slots(go.transform, "Cakes", 20, new Vector3(0, 0, -4));
        go.SetActive(true);
        return machine;
    }

    [Fact]
    public void EggsAndMilkFedToTheCakeMachineComeOutAsACake()
    {
        BootAt(5, 20);
        CakeMachiemCom machine = CakeMachine(new Vector3(0, 0, 10));
        // Four loose eggs fill exactly one egg box, and one milk box is the Base box the machine
        // needs.
        Eggs(4, new Vector3(-4, 0, 3));
        MilkBoxes(1, new Vector3(4, 0, 3));
        Wait(0.2f);

        WalkTo(new Vector3(-4, 0, 3));
        WalkTo(new Vector3(4, 0, 3));
        Wait(0.2f);
        // The four eggs picked up count as one egg box.
        Assert.Equal(1, Player.GetBoxCount(BoxType.Egg));
        Assert.Equal(1, Player.GetBoxCount(BoxType.Base));
        // The player walks to the two intakes at the machine's z 10, x -4 and x 4, which are its
        // position plus the local offsets.
        WalkTo(new Vector3(-4, 0, 10));
        WalkTo(new Vector3(4, 0, 10));
        Wait(0.5f);
        Assert.Equal(0, Player.GetBoxCount(BoxType.Egg) + Player.GetBoxCount(BoxType.Base));
        Wait(10);
        // Ten seconds turn one egg box and one milk box into one cake. The cake is also counted in
        // the saved machine model.
        Assert.Single(machine.PackageGo);
        Assert.Equal(1, DataStatic.player.GetCurrentWorld().cakeMachiemModel.GetPackageBoxCount());

        WalkTo(new Vector3(0, 0, 6));
        Wait(0.5f);
        Assert.Equal(1, Player.GetBoxCount(BoxType.Cake));
        Assert.Empty(machine.PackageGo);
    }

    [Fact]
    public void TheCakeMachineTakesBackWhatItHeldAtTheLastSaveAndBakesIt()
    {
        // The saved machine state is one egg box, one milk box and two finished cakes.
        BootAt(5, 20, 0, p =>
        {
            CakeMachiemModel saved = p.GetCurrentWorld().cakeMachiemModel;
            saved.SetEggBoxCount(1);
            saved.SetBaseBoxCount(1);
            saved.SetPackageBoxCount(2);
        });
        // The full egg box template is set before the machine is built, so it exists when the
        // machine wakes and restores its held eggs.
        BaseIncGameController.ins.EggFullBox = Template<EggBoxCom>("EggFullBox");
        CakeMachiemCom machine = CakeMachine(new Vector3(0, 0, 10));
        Wait(0.5f);
        // The two saved cakes are back on the machine within 0.5 s.
        Assert.Equal(2, machine.PackageGo.Count);

        Wait(10);
        Assert.Equal(3, machine.PackageGo.Count);
        Assert.Empty(machine.EggContainGo);
        Assert.Empty(machine.MilkContainGo);
        CakeMachiemModel model = DataStatic.player.GetCurrentWorld().cakeMachiemModel;
        // After baking, the held egg and milk are used up and the third cake is written into the
        // model: 0, 0, 3.
        Assert.Equal(new[] { 0, 0, 3 }, new[] { model.GetEggBoxCount(), model.GetBaseBoxCount(), model.GetPackageBoxCount() });
    }

    // ---------------------------------------------------------------- 20 fishing

    // The fishing spot of plot 9 (LandExpandCom/Land09/FishingUse under the level root) at pos, its
    // ten fish-box places 4 m to its right; the level root's fish box template wired.
    static FishingSpaceUse FishingSpot(Vector3 pos)
    {
        BaseIncGameController.ins.FishBox = Template<FishBoxCom>("FishBox");
        // The spot is built at this path under the level root, one object per segment.
        GameObject go = Child(Level, "LandExpandCom/Land09/FishingUse");
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        GameObject contain = Child(go.transform, "FishContain");
        // The ten fish-box places lie 4 m to the right. With the spot at (0,0,6), the player picks
        // them up at (4,0,6).
        contain.transform.localPosition = new Vector3(4, 0, 0);
        for (int i = 0; i < 10; i++) Child(contain.transform, "Fish" + i);
        // FishingSpaceUse is added after its trigger and its ten places exist, and it is returned
        // to the caller.
        return go.AddComponent<FishingSpaceUse>();
    }

    [Fact]
    public void ThePlayerAtTheFishingSpotLandsAFishBoxEveryEightSecondsAndPicksThemUp()
    {
        BootAt(5, 18);
        FishingSpaceUse spot = FishingSpot(new Vector3(0, 0, 6));
        Wait(0.2f);

        WalkTo(new Vector3(0, 0, 6));
        // No box appears before 8 s. By 16.5 s two have appeared, one at 8 s and one at 16 s.
        Wait(7.5f);
        Assert.Empty(spot.FishGo);
        Wait(9);
        Assert.Equal(2, spot.FishGo.Count);
        WalkTo(new Vector3(4, 0, 6));
        Wait(0.5f);

        Assert.Equal(2, Player.GetBoxCount(BoxType.Fish));
        Assert.Empty(spot.FishGo);
    }

    [Fact]
    public void TheFishBoxStopsTheTimerWhenFullAndShowsTheFullBadge()
    {
        BootAt(5, 18);
        FishingSpaceUse spot = FishingSpot(new Vector3(0, 0, 6));
        Wait(0.2f);
        WalkTo(new Vector3(0, 0, 6));
        // Eighty-one seconds fill all ten places at one box per 8 s, with one second to spare.
        Wait(8 * 10 + 1);
        Assert.Equal(10, spot.FishGo.Count);
        Assert.True(Object.FindObjectOfType<FishFullShowCom>().root.activeSelf);

        // Sixteen more seconds would be two more boxes, but the count stays at 10, so the timer
        // stopped.
        Wait(16);
        Assert.Equal(10, spot.FishGo.Count);
        WalkTo(new Vector3(4, 0, 6));
        Wait(0.5f);
        Assert.False(Object.FindObjectOfType<FishFullShowCom>().root.activeSelf);
        // The full badge hides once boxes are taken. Picking up neither adds nor loses boxes: what
        // lies plus what is carried is still 10.
        Assert.Equal(10, spot.FishGo.Count + Player.GetBoxCount(BoxType.Fish));
    }

    [Fact]
    public void TheFishingWorkerComesAtTech18AndTakesTheSpotOverFromThePlayer()
    {
        BootAt(5, 17);
        // Land expand level 9 is set so that plot 9's spot and worker belong to an opened plot.
        DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(9);
        FishingSpaceUse spot = FishingSpot(new Vector3(0, 0, 6));
        GameObject worker = Child(Level, "FishingWorkerOne", false);
        worker.transform.position = new Vector3(6, 0, 0);
        // The worker's walk-in point is at (6,0,6), level with the spot's z.
        Child(worker.transform, "enterTrans/p0").transform.position = new Vector3(6, 0, 6);
        // Fifteen character children with Animators, C0 to C14, are made for the worker.
        for (int i = 0; i < 15; i++) Child(worker.transform, "Character/C" + i).AddComponent<Animator>();
        Child(worker.transform, "FishingRod").AddComponent<Animator>();
        worker.AddComponent<FishingWorkerCom>();
        BaseIncGameController.ins.FishingWorkerOne = worker;
        // The player fishes first at tech 17, before the worker arrives.
        WalkTo(new Vector3(0, 0, 6));
        Wait(3);

        // The tech level is raised while playing, and the worker appears within 7 s.
        DataStatic.player.SetUnlockLevel(18);
        Wait(7);
        Assert.True(worker.activeSelf);
        // The worker ends up at the spot's own position.
        Assert.Equal(spot.transform.position, worker.transform.position);
        Assert.True(spot.isOver);
        // Once the spot is over, its trigger is off and the player can no longer fish there.
        Assert.False(spot.GetComponent<BoxCollider>().enabled);
        int fish = spot.FishGo.Count;
        Wait(8);
        // The worker keeps the same rate: one more box after 8 s.
        Assert.Equal(fish + 1, spot.FishGo.Count);
    }

    // ---------------------------------------------------------------- 21 the factory auto-sell

    [Fact]
    public void GoodsPutOnTheFactoryBeltAreSoldByItsCarForCoins()
    {
        string dir = BootAt(5, 20);
        GameObject factory = new GameObject("FactoryMachiem");
        // The factory root stays inactive while its parts are built, so FactoryMachiemCom wakes
        // with them in place.
        factory.SetActive(false);
        factory.transform.position = new Vector3(0, 0, 10);
        Child(factory.transform, "car01");
        Child(factory.transform, "CarStart");
        // The car runs from CarStart to CarEnd, which is 20 m along local x.
        Child(factory.transform, "CarEnd").transform.localPosition = new Vector3(20, 0, 0);
        Transform path = Child(factory.transform, "FactoryPath").transform;
        GameObject belt = Child(path, "FactoryMachiemPathUse");
        // The belt is at local z -3. With the factory at z 10, that is world z 7, where the player
        // walks.
        belt.transform.localPosition = new Vector3(0, 0, -3);
        belt.AddComponent<BoxCollider>().isTrigger = true;
        belt.AddComponent<FactoryMachiemPathUse>();
        FactoryMachiemPathCom line = path.gameObject.AddComponent<FactoryMachiemPathCom>();
        line.ExitTrans = Slots(path, "Exit", 2, Vector3.up);
        line.ContainRoot = Child(path, "Contain").transform;
        factory.AddComponent<FactoryMachiemCom>();
        factory.SetActive(true);
        MilkBoxes(5, new Vector3(0, 0, 3));
        Wait(0.2f);
        // Building the factory is enough to set AppStatic.isOpenFactory.
        Assert.True(AppStatic.isOpenFactory);

        WalkTo(new Vector3(0, 0, 3));
        WalkTo(new Vector3(0, 0, 7));
        Wait(1);
        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        // Putting goods on the belt pays nothing at once. Coins come only when the car sells them.
        Assert.Equal(0, DataStatic.player.GetCoin());
        Wait(70);

        // The factory pays two coins per milk box, the same starting milk price the goods-table
        // test reads: 5 boxes give 10 coins. The value is checked as the next run reads it.
        Assert.Equal(5 * 2, Saved(dir).GetCoin());
    }

    // ---------------------------------------------------------------- 22 machine upgrades

    // The packaging machine as its level scene holds it at pos, its level-up zone (hidden until the
    // tech level opens it) on the machine and its milk intake 10 m to the side.
    static PackageMachiemCom PackageMachine(Vector3 pos)
    {
        // The milk intake zone is made separately, 10 m along x from the machine.
        Scenes.Zone<PackageMachiemUse>(pos + new Vector3(10, 0, 0));
        GameObject go = new GameObject("PackageMachiem");
        go.SetActive(false);
        go.transform.position = pos;
        GameObject up = Child(go.transform, "PackageMachiemLvUpUse", false);
        up.AddComponent<BoxCollider>().isTrigger = true;
        up.AddComponent<PackageMachiemLevelUpUse>();
        // Three machine models and three package roots are made, all hidden.
        foreach (string c in new[] { "Machiem1", "Machiem2", "Machiem3", "PackageRoot01", "PackageRoot02", "PackageRoot03" })
            Child(go.transform, c, false);
        Child(go.transform, "pz_dabaoji/paizi1").AddComponent<MeshRenderer>();
        Child(go.transform, "pz_dabaoji/jiantou6").AddComponent<MeshRenderer>();
        PackageMachiemCom machine = go.AddComponent<PackageMachiemCom>();
        machine.EnterTrans = Child(go.transform, "Enter").transform;
        machine.ExitTrans = Child(go.transform, "Exit").transform;
        machine.ContainRoot = Child(go.transform, "Contain").transform;
        // The machine is activated only after EnterTrans, ExitTrans and ContainRoot are set.
        go.SetActive(true);
        return machine;
    }

    [Fact]
    public void MilkAndPackagesAtTheLevelUpZoneRaiseThePackagerAndTheQuestHearsIt()
    {
        // The quest title starts at 6. Delivering the level-up has to move it on to 7.
        string dir = BootAt(3, 7, 0, p => p.GetQuestInfo().CurQuestTitle = 6);
        PackageMachiemCom machine = PackageMachine(new Vector3(0, 0, 8));
        MilkBoxes(20, new Vector3(0, 0, 3));
        Boxes<PackageBoxCom>(10, new Vector3(-4, 0, 3));
        Wait(1);
        PackageMachiemLevelUpUse zone = machine.GetComponentInChildren<PackageMachiemLevelUpUse>();
        // At tech 7 the packager's level-up zone is already shown.
        Assert.True(zone.gameObject.activeSelf);
        Assert.Equal(new List<int> { 20, 10, 0 }, zone.need);
        // Quest 13 is still open before the level-up, while quest 14 is already finished.
        Assert.False(QuestHandler.GetQuestById(13).IsFinish());   // "level up a machine", the last of quest title 6
        Assert.True(QuestHandler.GetQuestById(14).IsFinish());

        WalkTo(new Vector3(0, 0, 3));
        Wait(2);
        WalkTo(new Vector3(0, 0, 8));
        Wait(3);
        // Only the milk is paid so far, and the 10 packages in the second slot are still owed.
        Assert.Equal(new List<int> { 0, 10, 0 }, zone.need);
        WalkTo(new Vector3(-4, 0, 3));
        Wait(1);
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Package));
        Assert.Equal(2, machine.CurLevel);
        Assert.True(zone.isOver);
        PlayerModel saved = Saved(dir);
        // The machine level and the advanced quest title are both written by the save.
        Assert.Equal(2, saved.GetCurrentWorld().packageMachiemModel.GetLevel());
        Assert.Equal(7, saved.GetQuestInfo().CurQuestTitle);
    }

    [Fact]
    public void APartDeliveryToALevelUpZoneIsKeptAcrossARestart()
    {
        string dir = BootAt(3, 7);
        // The returned machine is not needed for the first run. Only its zones are used, to make a
        // part delivery.
        PackageMachine(new Vector3(0, 0, 8));
        MilkBoxes(20, new Vector3(0, 0, 3));
        WalkTo(new Vector3(0, 0, 3));
        Wait(1.5f);
        WalkTo(new Vector3(0, 0, 8));
        Wait(3);

        // After the reboot the machine is built again, because the test's objects are not part of
        // the booted scene.
        Reboot(dir);
        PackageMachiemCom machine = PackageMachine(new Vector3(0, 0, 8));
        Wait(1);
        // Level 1 and need {0,10,0} show that the 20 milk delivered were kept without raising the
        // level.
        Assert.Equal(1, machine.CurLevel);
        Assert.Equal(new List<int> { 0, 10, 0 }, machine.GetComponentInChildren<PackageMachiemLevelUpUse>().need);
    }

    // ---------------------------------------------------------------- 23 the tech table

    [Fact]
    public void MilkCarriedToTheTechTableRaisesTheTechLevelUpToTheLevelsCap()
    {
        string dir = BootAt(2, 0);
        MilkBoxes(15, new Vector3(0, 0, 3));
        WorkTableUse table = Scenes.Zone<WorkTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        Wait(0.2f);
        // One tech step costs 5 milk.
        Assert.Equal(new List<int> { 5, 0, 0 }, table.need);

        WalkTo(new Vector3(0, 0, 3));
        Wait(1);
        // One second at the milk takes 10 of the 15 boxes.
        Assert.Equal(10, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);
        Assert.Equal(1, DataStatic.player.GetUnlockLevel());
        // After the first step is paid, the table shows 5 still needed for the next step.
        Assert.Equal(5, table.need[0]);
        WalkTo(new Vector3(0, 0, 3));
        Wait(1);
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        // A second trip reaches tech 2, the cap at level 2. The table closes and hides yuanjiao.
        Assert.True(table.isOver);
        Assert.False(table.transform.Find("yuanjiao").gameObject.activeSelf);
        Assert.Equal(2, Saved(dir).GetUnlockLevel());
    }

    [Fact]
    public void AdsForceTechLevelsFromTheTablesBubbleEvery180SecondsAndFromTheFreePad()
    {
        // Level 3 with tech 2 leaves room for two more steps, one for each ad.
        BootAt(3, 2);
        WorkTableUse table = Scenes.Zone<WorkTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        GameObject pad = new GameObject("UnlockTechOnScene");
        pad.SetActive(false);
        pad.transform.position = new Vector3(6, 0, 8);
        pad.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string c in new[] { "Button_Blue/pCubeBlue", "Button_Blue/pCubeBlueImg", "Button_Gray/pCubeGray" }) Child(pad.transform, c);
        // The pad's CD image and two texts are set before the pad is activated.
        UnlockTechOnSceneCom padCom = pad.AddComponent<UnlockTechOnSceneCom>();
        padCom.CD = Child(pad.transform, "CD").AddComponent<UnityEngine.UI.Image>();
        padCom.unlockText = Child(pad.transform, "Unlock").AddComponent<UnityEngine.UI.Text>();
        padCom.freeText = Child(pad.transform, "Free").AddComponent<UnityEngine.UI.Text>();
        pad.SetActive(true);
        WalkTo(new Vector3(0, 0, 8));
        Wait(1);
        // The bubble belonging to this table is the BoxNeedCom whose id equals the table's
        // BubbleId. Its TechLevelUpButton is the ad button.
        UnityEngine.UI.Button rv = System.Array.Find(Object.FindObjectsOfType<BoxNeedCom>(), b => b.id == table.BubbleId).TechLevelUpButton;

        Assert.True(EngineHost.TapUI(rv.gameObject));
        Wait(3);
        Assert.Equal(3, DataStatic.player.GetUnlockLevel());
        // One ad raises tech from 2 to 3, and the next step shows 15 milk and 5 of the second
        // kind.
        Assert.Equal(new List<int> { 15, 5, 0 }, table.need);
        Assert.False(rv.gameObject.activeSelf);
        // The button stays hidden for 180 s and comes back after that.
        Wait(180);
        Assert.True(rv.gameObject.activeSelf);

        WalkTo(new Vector3(6, 0, 8));   // the pad's first ad is free
        Wait(5);
        Assert.Equal(4, DataStatic.player.GetUnlockLevel());
        // Using the pad's free ad raises tech to 4 and records the watch in DataStatic.shop.
        Assert.True(DataStatic.shop.HasWatchTech());
    }

    [Fact]
    public void TheTechTableKeepsPartDeliveriesAcrossARestartAndIsShutWhereTheLevelsCapIsReached()
    {
        string dir = BootAt(2, 0);
        MilkBoxes(3, new Vector3(0, 0, 3));
        Scenes.Zone<WorkTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        WalkTo(new Vector3(0, 0, 3));
        Wait(0.5f);
        WalkTo(new Vector3(0, 0, 8));
        Wait(1);
        Reboot(dir);
        WorkTableUse table = Scenes.Zone<WorkTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        Wait(0.2f);
        // Three of the five milk delivered before the restart are kept: 5 - 3 = 2 still needed.
        Assert.Equal(new List<int> { 2, 0, 0 }, table.need);

        // A new run is booted over a fresh folder. At level 1 the tech cap is 0, so the table is
        // over as soon as it wakes.
        BootAt(1, 0);   // level 1 caps the tech level at 0
        table = Scenes.Zone<WorkTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        Wait(0.2f);
        Assert.True(table.isOver);
        Assert.False(table.GetComponent<BoxCollider>().enabled);
        Assert.False(table.transform.Find("yuanjiao").gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- 24 the goods-price table

    [Fact]
    public void MilkAndCoinsAtTheGoodsTableRaiseTheMilkPrice()
    {
        string dir = BootAt(4, 29, 500);
        MilkBoxes(50, new Vector3(0, 0, 3));
        GoodsTableUse table = Scenes.Zone<GoodsTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        // A plain saleMan object is assigned so the table has one to show or hide.
        table.saleMan = new GameObject("SaleMan");
        Wait(0.2f);
        // The milk price starts at 2.
        Assert.Equal(2, DataStatic.player.GetCurrentWorld().worldGoodsModel.GetGoodsPrice((int)BoxType.Base));

        WalkTo(new Vector3(0, 0, 3));
        Wait(3);
        Assert.Equal(50, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 8));
        Wait(15);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        // The need list has seven slots, and coins are the fifth (index 4). Paying 50 milk and 500
        // coins completes the step. The list then shows the next step's need: 50 in the second
        // slot and 500 coins.
        Assert.Equal(new List<int> { 0, 50, 0, 0, 500, 0, 0 }, table.need);
        WorldGoodsModel goods = Saved(dir).GetCurrentWorld().worldGoodsModel;
        Assert.Equal(0, DataStatic.player.GetCoin());
        Assert.Equal(1, goods.GetUnlockLevel());
        // One step doubles the milk price from 2 to 4 and sets the goods unlock level to 1. Coins
        // drop to 0.
        Assert.Equal(4, goods.GetGoodsPrice((int)BoxType.Base));
    }

    [Fact]
    public void TheGoodsTableKeepsPartDeliveriesAndIsShutAfterItsFifteenthStep()
    {
        string dir = BootAt(4, 29);
        MilkBoxes(20, new Vector3(0, 0, 3));
        GoodsTableUse table = Scenes.Zone<GoodsTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        table.saleMan = new GameObject("SaleMan");
        WalkTo(new Vector3(0, 0, 3));
        Wait(1.5f);
        WalkTo(new Vector3(0, 0, 8));
        Wait(3);
        Reboot(dir);
        table = Scenes.Zone<GoodsTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        table.saleMan = new GameObject("SaleMan");
        Wait(0.2f);
        // The first step costs 50 milk and 500 coins. Twenty milk were paid and no coins, since
        // this run started with none. That leaves 50 - 20 = 30 milk and all 500 coins.
        Assert.Equal(new List<int> { 30, 0, 0, 0, 500, 0, 0 }, table.need);

        // The goods unlock level is set to AppStatic.GoodsLevelUnlockMaxIndex in a fresh run, so
        // the table has no step left.
        BootAt(4, 29, 0, p => p.GetCurrentWorld().worldGoodsModel.SetUnlockLevel(AppStatic.GoodsLevelUnlockMaxIndex));
        table = Scenes.Zone<GoodsTableUse>(new Vector3(0, 0, 8), children: "yuanjiao");
        table.saleMan = new GameObject("SaleMan");
        Wait(0.2f);
        Assert.True(table.isOver);
        // A closed table hides its saleMan.
        Assert.False(table.saleMan.activeSelf);
        Assert.False(table.transform.Find("yuanjiao").gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- 25 the coin gate

    [Fact]
    public void CoinsPaidAtTheCoinGateOpenIt()
    {
        // The gate costs 100 coins, so 150 leaves 50.
        string dir = BootAt(3, 5, 150);
        MoneyCostForLevelUse gate = Scenes.Zone<MoneyCostForLevelUse>(new Vector3(0, 0, 6));
        Wait(0.2f);

        WalkTo(new Vector3(0, 0, 6));
        Wait(6);

        Assert.True(gate.isOver);
        // An opened gate turns its trigger off.
        Assert.False(gate.GetComponent<BoxCollider>().enabled);
        Assert.Equal(50, Saved(dir).GetCoin());
    }

    [Fact]
    public void ThePlayerShortOfCoinsPaysWhatItHasAndTheGateStaysShut()
    {
        string dir = BootAt(3, 5, 30);
        MoneyCostForLevelUse gate = Scenes.Zone<MoneyCostForLevelUse>(new Vector3(0, 0, 6));
        WalkTo(new Vector3(0, 0, 6));
        Wait(3);

        // Coins go in the fifth slot (index 4). Thirty coins paid against 100 leaves 70 owed.
        Assert.Equal(70, gate.need[4]);
        Assert.False(gate.isOver);
        Assert.True(gate.GetComponent<BoxCollider>().enabled);
        // The gate takes every coin the player has, even though it stays shut, and the zero is
        // what gets saved.
        Assert.Equal(0, Saved(dir).GetCoin());
    }
}
