using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static LevelScene;

// In a level scene: the egg worker (eggs and milk to the cake machine, cakes to the factory)
// and the shop and ship sellers, with only the objects their components look up added to the level.
public class SellerWorkerTests
{
    // A fresh run saved at this level and tech level (and what setup changes), booted into its level.
    static string BootAt(int level, int tech, System.Action<PlayerModel> setup = null)
    {
        return GameRun.BootSaved(p => { p.SetLevel(level); p.ChangeWorld(); p.SetUnlockLevel(tech); setup?.Invoke(p); });
    }

    static GameObject At(Transform parent, string path, Vector3 pos, bool active = true)
    {
        GameObject go = Child(parent, path, active);
        go.transform.position = pos;
        return go;
    }

    // The cake machine of plot 7 (LandExpandCom/Land07/chickMachiem) at (30,0,20): egg intake 4 m
    // left, milk intake 4 m right; awake when the plot is open.
    static CakeMachiemCom CakeMachine(bool open)
    {
        GameObject cake = Template<CakeBoxCom>("CakeBox");
        cake.GetComponent<CakeBoxCom>().Cream = Child(cake.transform, "Cream").transform;
        cake.GetComponent<CakeBoxCom>().Fruit = Child(cake.transform, "Fruit", false).transform;
        BaseIncGameController.ins.CakeBox = cake;
        BaseIncGameController.ins.EggFullBox = Template<EggBoxCom>("EggFullBox");
        GameObject go = At(Level, "LandExpandCom/Land07/chickMachiem", new Vector3(30, 0, 20), false);
        Child(go.transform, "Cake").AddComponent<Animator>();
        Child(go.transform, "Cake/group2/jixiebi1/pCylinder446/shensuo1/yuanzhu/huadong/Egg");
        Child(go.transform, "Cake/group1/dabaoji8");
        Child(go.transform, "CakeMachiemLvUpUse", false).AddComponent<CakeMachiemLevelUpUse>();
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        At(go.transform, "CakeMachiemEggUse", new Vector3(26, 0, 20)).AddComponent<CakeMachiemEggUse>();
        At(go.transform, "CakeMachiemMilkUse", new Vector3(34, 0, 20)).AddComponent<CakeMachiemMilkUse>();
        CakeMachiemCom machine = go.AddComponent<CakeMachiemCom>();
        machine.EnterTrans = Slots(go.transform, "Enter", 2, Vector3.up);
        machine.ExitTrans = Slots(go.transform, "Exit", 2, new Vector3(0, 0, 2));
        machine.EggContainRoot = Slots(go.transform, "EggContain", 15, new Vector3(-2, 2, 0));
        machine.MilkContainRoot = Slots(go.transform, "MilkContain", 15, new Vector3(2, 2, 0));
        machine.PackageRoot = Slots(go.transform, "Cakes", 20, new Vector3(0, 0, 4));
        go.SetActive(open);
        return machine;
    }

    // The first milk machine "MilkMachime" at (40,0,0) with what it saved in storage; no cow stalls.
    static MilkMachiemCom MilkMachine()
    {
        GameObject go = At(Level, "MilkMachime", new Vector3(40, 0, 0), false);
        Child(go.transform, "Model").AddComponent<Animator>();
        Child(go.transform, "Pipe").AddComponent<PipeFlow>();
        Child(go.transform, "MilkMachiemLevelUpUse", false).AddComponent<BoxCollider>().isTrigger = true;
        go.transform.Find("MilkMachiemLevelUpUse").gameObject.AddComponent<MilkMachiemLevelUpUse>();
        Child(go.transform, "MilkMachineClass/MilkUnitCopy/Milks01");
        Child(go.transform, "MilkMachineClass/OpenItemRoot/Open2", false);
        Slots(go.transform, "PackageRoot01", 40, new Vector3(0, 0, -3));
        MilkMachiemCom machine = go.AddComponent<MilkMachiemCom>();
        machine.ExportTrans = Slots(go.transform, "Export", 2, Vector3.zero);
        go.SetActive(true);
        return machine;
    }

    // The egg worker's post as its level holds it: the worker (hidden until the tech level hires
    // him) at (20,0,0), walking in to (20,0,10), his 20 character models, the milk-to-cake and
    // lone-hen paths, his neck and cake list (Inspector-wired), the cake-to-factory path and the ship
    // seller; the level's egg box and milk box templates.
    static EggWorkerCom EggPost(bool cakeOpen)
    {
        GameObject box = Child(Level, "EggBox", false);
        for (int i = 0; i < 4; i++) Child(box.transform, "Egg" + i);
        box.AddComponent<EggBoxCom>();
        BaseIncGameController.ins.EggBox = box;
        CakeMachine(cakeOpen);
        MilkMachine();
        Child(Level, "ShipWorkerCom/ShopWom", false);
        At(Level, "CakeToShop/p0", new Vector3(20, 0, 30));
        GameObject go = At(Level, "EggWorker", new Vector3(20, 0, 0), false);
        At(go.transform, "enterTrans/p0", new Vector3(20, 0, 10));
        for (int i = 0; i < 20; i++) Child(go.transform, "Character/C" + i, i == 12).AddComponent<Animator>().gameObject.AddComponent<PlayerAnimCom>();
        Child(go.transform, "backTrans");
        At(go.transform, "MilkToCakePath/a", new Vector3(34, 0, 16));
        At(go.transform, "MilkToCakePath/b", new Vector3(34, 0, 19));
        At(go.transform, "SinglyChickenPath/a", new Vector3(22, 0, 14));
        At(go.transform, "SinglyChickenPath/b", new Vector3(24, 0, 12));
        EggWorkerCom worker = go.AddComponent<EggWorkerCom>();
        worker.NeckTrans = Child(go.transform, "Neck").transform;
        worker.CakeBoxList = new List<CakeBoxCom>();
        BaseIncGameController.ins.eggWorker = go;
        return worker;
    }

    // Eggs the hens laid at pos, under the level's egg root.
    static void Eggs(int n, Vector3 pos)
    {
        for (int i = 0; i < n; i++)
        {
            GameObject egg = new GameObject("Egg");
            egg.transform.SetParent(BaseIncGameController.ins.EggRoot);
            egg.transform.position = pos;
            egg.AddComponent<BoxCollider>().isTrigger = true;
            egg.AddComponent<EggCom>();
        }
    }

    static List<int> Worn(EggWorkerCom worker)
    {
        List<int> on = new List<int>();
        Transform c = worker.transform.Find("Character");
        for (int i = 0; i < c.childCount; i++) if (c.GetChild(i).gameObject.activeSelf) on.Add(i);
        return on;
    }

    [Fact]
    public void TheEggWorkerComesAtTech17AndTakesEggsThenMilkToTheCakeMachine()
    {
        BootAt(5, 15, p => p.GetCurrentWorld().milkMachiemModel.GetInfo().CurContainBaseBoxCount = 2);
        EggWorkerCom worker = EggPost(true);
        Eggs(4, new Vector3(24, 0, 8));
        DataStatic.player.SetUnlockLevel(16);
        Assert.False(worker.gameObject.activeSelf);
        DataStatic.player.SetUnlockLevel(17);
        Assert.True(worker.gameObject.activeSelf);
        Assert.Equal("12", DataStatic.player.GetWorkerRoleIndex("egg_1"));
        Wait(40);

        CakeMachiemCom machine = Object.FindObjectOfType<CakeMachiemCom>();
        Assert.Equal(0, BaseIncGameController.ins.EggRoot.childCount);
        Assert.Empty(Object.FindObjectOfType<MilkMachiemCom>().MilkGo);
        Assert.Single(machine.PackageGo);         // one egg box and one milk baked
        Assert.Single(machine.MilkContainGo);     // the second milk waits for eggs
        Assert.Empty(machine.EggContainGo);
    }

    // Eggs run out with the box part filled: the worker waits and goes on when hens lay again.
    [Fact]
    public void APartFilledEggBoxWaitsForTheNextEggs()
    {
        BootAt(5, 16);
        EggWorkerCom worker = EggPost(true);
        Eggs(1, new Vector3(24, 0, 8));
        DataStatic.player.SetUnlockLevel(17);
        Wait(8);
        Assert.Equal(1, worker.eggBox.transform.GetComponentsInChildren<EggCom>().Length);
        Eggs(3, new Vector3(24, 0, 8));
        Wait(8);
        Assert.Single(Object.FindObjectOfType<CakeMachiemCom>().EggContainGo);
    }

    // The saved character of post "egg_1" dressed at the level's start (the start station hires the
    // workers the tech level allows); a first-time unlocked character 1 takes the post over.
    [Fact]
    public void TheEggPostWearsItsSavedCharacterAndNewlyUnlockedCharacterOneTakesItOver()
    {
        BootAt(5, 17, p => { p.AddWorkerRoleIndex("egg_1", "3"); p.GetCurrentWorld().SetStartBaseUnlock(true); });
        EggWorkerCom worker = EggPost(false);
        GameObject start = new GameObject("StartOpenMilk");
        start.AddComponent<BoxCollider>().isTrigger = true;
        start.AddComponent<StartOpenMilkUse>().MilkMachiem = Level.Find("MilkMachime").gameObject;
        Wait(0.1f);
        Assert.True(worker.gameObject.activeSelf);
        Assert.Equal(new List<int> { 3 }, Worn(worker));

        DataStatic.player.AddUnlockRoleList(1);
        Assert.Equal(new List<int> { 1 }, Worn(worker));
        Assert.Equal("1", DataStatic.player.GetWorkerRoleIndex("egg_1"));
    }

    // The level's twelve plots: their art under LandExpandCom, their zones under LandExpandUseCom.
    static void Plots()
    {
        Transform art = Child(Level, "LandExpandCom").transform;
        art.gameObject.AddComponent<LandExpandCom>();
        Transform zones = Child(Level, "LandExpandUseCom").transform;
        for (int i = 1; i <= 12; i++)
        {
            Child(art, "Land" + i.ToString("00") + "/Land");
            GameObject zone = At(zones, "Zone" + i, new Vector3(-30, 0, 0), false);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            zone.AddComponent<LandExpandUse>();
        }
        zones.gameObject.AddComponent<LandExpandUseCom>();
    }

    [Fact]
    public void BeforePlotSevenOpensTheWorkerHoldsHisEggBoxAtTheCakeMachineUntilItOpens()
    {
        BootAt(5, 16, p => p.GetCurrentWorld().landExpandModel.SetLandExpandLevel(6));
        Plots();
        EggWorkerCom worker = EggPost(false);
        Eggs(4, new Vector3(24, 0, 8));
        DataStatic.player.SetUnlockLevel(17);
        Wait(15);
        CakeMachiemCom machine = Level.Find("LandExpandCom/Land07/chickMachiem").GetComponent<CakeMachiemCom>();
        Assert.False(machine.gameObject.activeSelf);
        Assert.True(worker.onWait);
        Assert.NotNull(worker.eggBox);

        DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(7);   // as the plot's countdown ends
        Assert.True(machine.gameObject.activeSelf);
        Assert.Null(worker.eggBox);
        Assert.Single(machine.EggContainGo);
    }

    // The factory (plot 10) at (20,0,40): its car, its belt with the point goods are thrown to.
    static FactoryMachiemCom Factory()
    {
        GameObject go = new GameObject("FactoryMachiem");
        go.SetActive(false);
        go.transform.position = new Vector3(20, 0, 40);
        foreach (string c in new[] { "car01", "CarStart", "CarEnd" }) Child(go.transform, c);
        Transform path = Child(go.transform, "FactoryPath").transform;
        Child(path, "TransPoint");
        FactoryMachiemPathCom line = path.gameObject.AddComponent<FactoryMachiemPathCom>();
        line.ExitTrans = Slots(path, "Exit", 2, Vector3.up);
        line.ContainRoot = Child(path, "Contain").transform;
        FactoryMachiemCom factory = go.AddComponent<FactoryMachiemCom>();
        go.SetActive(true);
        return factory;
    }

    // With the egg store and the cakes full the worker brings milk while the factory is shut, and
    // two cakes to its belt once it is open.
    [Fact]
    public void WithTheCakesFullTheWorkerBringsMilkUntilTheFactoryOpensThenSellsTwoCakesThere()
    {
        BootAt(5, 16, p =>
        {
            p.GetCurrentWorld().cakeMachiemModel.SetEggBoxCount(15);
            p.GetCurrentWorld().cakeMachiemModel.SetPackageBoxCount(20);
            p.GetCurrentWorld().milkMachiemModel.GetInfo().CurContainBaseBoxCount = 1;
        });
        EggWorkerCom worker = EggPost(true);
        DataStatic.player.SetUnlockLevel(17);
        Wait(25);
        CakeMachiemCom machine = Object.FindObjectOfType<CakeMachiemCom>();
        Assert.Single(machine.MilkContainGo);
        Assert.Equal(20, machine.PackageGo.Count);

        FactoryMachiemCom factory = Factory();
        Wait(20);
        Assert.Equal(new List<int> { (int)BoxType.Cake, (int)BoxType.Cake }, factory.curContainGo);
        Assert.Empty(worker.CakeBoxList);
    }

    // The shop and ship sellers put up their sale bubble 2 s after they come; the ship's sits
    // higher on the last level.
    [Fact]
    public void SellersPutUpTheirBubbleTwoSecondsAfterComingTheShipsHigherOnTheLastLevel()
    {
        BootAt(6, 0);
        Scenes.Zone<ShopWorkerUse>(new Vector3(0, 0, 6));
        Scenes.Zone<ShipWorkerUse>(new Vector3(6, 0, 6));
        Wait(1.9f);
        Assert.Null(Object.FindObjectOfType<SaleResourcesShowCom>());
        Assert.Null(Object.FindObjectOfType<SaleTwoResourcesShowCom>());
        Wait(0.2f);
        Assert.Equal(new Vector3(-1, 6, 0), Object.FindObjectOfType<SaleResourcesShowCom>().offset);
        Assert.Equal(new Vector3(-3.5f, 8, 0), Object.FindObjectOfType<SaleTwoResourcesShowCom>().offset);

        DataStatic.player.SetLevel(5);
        Scenes.Zone<ShipWorkerUse>(new Vector3(12, 0, 6));
        Wait(2.1f);
        Assert.Contains(Object.FindObjectsOfType<SaleTwoResourcesShowCom>(), b => b.offset == new Vector3(-1, 6, 0));
    }
}
