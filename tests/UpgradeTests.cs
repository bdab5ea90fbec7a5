using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The farm's upgrade jobs in a level scene (the tech table, machine level-ups, the goods table, the
// coin gate) and the chicken, cake, fishing and factory lines: the host's level (GameRun.Boot) with
// only the objects their components look up added to it, the player walking by the joystick.
public class UpgradeTests
{
    // A fresh run saved at this level and tech level, then booted into its level scene; returns the data folder.
    static string BootAt(int level, int tech, int coins = 0, int questTitle = -1)
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        DataStatic.player.SetLevel(level);
        DataStatic.player.ChangeWorld();
        DataStatic.player.SetUnlockLevel(tech);
        DataStatic.player.SetCoin(coins);
        if (questTitle >= 0) DataStatic.player.GetQuestInfo().CurQuestTitle = questTitle;
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        return dir;
    }

    // The run's PlayerInfo as the next run reads it after Save.
    static PlayerModel Saved(string dir)
    {
        DataStatic.player.Save();
        GameRun.Restart(dir);
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        return DataStatic.player;
    }

    static GameObject Child(Transform parent, string path, bool active = true)
    {
        GameObject go = null;
        foreach (string name in path.Split('/'))
        {
            Transform t = parent ? parent.Find(name) : null;
            go = t ? t.gameObject : new GameObject(name);
            go.transform.SetParent(parent, false);
            parent = go.transform;
        }
        go.SetActive(active);
        return go;
    }

    // A zone of the level: its object with the trigger the player walks into, and the children its code finds.
    static T Zone<T>(Vector3 pos, params string[] children) where T : UseResourse
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string c in children) Child(go.transform, c);
        return go.AddComponent<T>();
    }

    // Boxes lying at pos as their machine puts them out: the trigger the player walks into, and the
    // renderer and closed-box child that a milk box swaps when it is picked up.
    static void Boxes<T>(int count, Vector3 pos) where T : BaseBoxCom
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(typeof(T).Name.Replace("Com", ""));
            go.transform.position = pos;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>().isTrigger = true;
            new GameObject("Fix").transform.SetParent(go.transform, false);
            go.AddComponent<T>();
        }
    }

    static void MilkBoxes(int count, Vector3 pos) => Boxes<MilkBoxCom>(count, pos);

    // The packaging machine as its level scene holds it at pos, its level-up zone (hidden until the
    // tech level opens it) on the machine and its milk intake 10 m to the side.
    static PackageMachiemCom PackageMachine(Vector3 pos)
    {
        Zone<PackageMachiemUse>(pos + new Vector3(10, 0, 0));
        GameObject go = new GameObject("PackageMachiem");
        go.SetActive(false);
        go.transform.position = pos;
        GameObject up = Child(go.transform, "PackageMachiemLvUpUse", false);
        up.AddComponent<BoxCollider>().isTrigger = true;
        up.AddComponent<PackageMachiemLevelUpUse>();
        foreach (string c in new[] { "Machiem1", "Machiem2", "Machiem3", "PackageRoot01", "PackageRoot02", "PackageRoot03" })
            Child(go.transform, c, false);
        Child(go.transform, "pz_dabaoji/paizi1").AddComponent<MeshRenderer>();
        Child(go.transform, "pz_dabaoji/jiantou6").AddComponent<MeshRenderer>();
        PackageMachiemCom machine = go.AddComponent<PackageMachiemCom>();
        machine.EnterTrans = Child(go.transform, "Enter").transform;
        machine.ExitTrans = Child(go.transform, "Exit").transform;
        machine.ContainRoot = Child(go.transform, "Contain").transform;
        go.SetActive(true);
        return machine;
    }

    static BasePlayerCtrl Player => Object.FindObjectOfType<BasePlayerCtrl>();

    // The joystick held towards pos until the player stands on it, then let go; frames of 1/60 s.
    static void WalkTo(Vector3 pos)
    {
        BasePlayerCtrl player = Player;
        for (int i = 0; i < 3000; i++)
        {
            Vector3 d = pos - player.transform.position;
            d.y = 0;
            if (d.magnitude < 0.1f) break;
            d = d.magnitude > 1 ? d.normalized : d;
            player.joyStick.axisX.axisValue = d.x;
            player.joyStick.axisY.axisValue = d.z;
            EngineHost.Step(1f / 60);
        }
        player.joyStick.axisX.axisValue = 0;
        player.joyStick.axisY.axisValue = 0;
    }

    static void Wait(float seconds) => EngineHost.Run((int)(seconds * 60), 1f / 60);

    static Transform Level => BaseIncGameController.ins.transform;

    // A box the level root's inspector wires for a machine to copy: a hidden template with its trigger.
    static GameObject Template<T>(string name) where T : BaseBoxCom
    {
        GameObject go = Child(Level, name, false);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    // The fishing spot of plot 9 (LandExpandCom/Land09/FishingUse under the level root) at pos, its
    // ten fish-box places 4 m to its right; the level root's fish box template wired.
    static FishingSpaceUse FishingSpot(Vector3 pos)
    {
        BaseIncGameController.ins.FishBox = Template<FishBoxCom>("FishBox");
        GameObject go = Child(Level, "LandExpandCom/Land09/FishingUse");
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        GameObject contain = Child(go.transform, "FishContain");
        contain.transform.localPosition = new Vector3(4, 0, 0);
        for (int i = 0; i < 10; i++) Child(contain.transform, "Fish" + i);
        return go.AddComponent<FishingSpaceUse>();
    }

    // ---------------------------------------------------------------- 23 the tech table

    [Fact]
    public void MilkCarriedToTheTechTableRaisesTheTechLevelUpToTheLevelsCap()
    {
        string dir = BootAt(2, 0);
        MilkBoxes(15, new Vector3(0, 0, 3));
        WorkTableUse table = Zone<WorkTableUse>(new Vector3(0, 0, 8), "yuanjiao");
        Wait(0.2f);
        Assert.Equal(new List<int> { 5, 0, 0 }, table.need);

        WalkTo(new Vector3(0, 0, 3));
        Wait(1);
        Assert.Equal(10, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);
        Assert.Equal(1, DataStatic.player.GetUnlockLevel());
        Assert.Equal(5, table.need[0]);
        WalkTo(new Vector3(0, 0, 3));
        Wait(1);
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        Assert.True(table.isOver);
        Assert.False(table.transform.Find("yuanjiao").gameObject.activeSelf);
        Assert.Equal(2, Saved(dir).GetUnlockLevel());
    }

    // ---------------------------------------------------------------- 20 fishing

    [Fact]
    public void ThePlayerAtTheFishingSpotLandsAFishBoxEveryEightSecondsAndPicksThemUp()
    {
        BootAt(5, 18);
        FishingSpaceUse spot = FishingSpot(new Vector3(0, 0, 6));
        Wait(0.2f);

        WalkTo(new Vector3(0, 0, 6));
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
        Wait(8 * 10 + 1);
        Assert.Equal(10, spot.FishGo.Count);
        Assert.True(Object.FindObjectOfType<FishFullShowCom>().root.activeSelf);

        Wait(16);
        Assert.Equal(10, spot.FishGo.Count);
        WalkTo(new Vector3(4, 0, 6));
        Wait(0.5f);
        Assert.False(Object.FindObjectOfType<FishFullShowCom>().root.activeSelf);
        Assert.Equal(10, spot.FishGo.Count + Player.GetBoxCount(BoxType.Fish));
    }

    [Fact]
    public void TheFishingWorkerComesAtTech18AndTakesTheSpotOverFromThePlayer()
    {
        BootAt(5, 17);
        DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(9);
        FishingSpaceUse spot = FishingSpot(new Vector3(0, 0, 6));
        GameObject worker = Child(Level, "FishingWorkerOne", false);
        worker.transform.position = new Vector3(6, 0, 0);
        Child(worker.transform, "enterTrans/p0").transform.position = new Vector3(6, 0, 6);
        for (int i = 0; i < 15; i++) Child(worker.transform, "Character/C" + i).AddComponent<Animator>();
        Child(worker.transform, "FishingRod").AddComponent<Animator>();
        worker.AddComponent<FishingWorkerCom>();
        BaseIncGameController.ins.FishingWorkerOne = worker;
        WalkTo(new Vector3(0, 0, 6));
        Wait(3);

        DataStatic.player.SetUnlockLevel(18);
        Wait(7);
        Assert.True(worker.activeSelf);
        Assert.Equal(spot.transform.position, worker.transform.position);
        Assert.True(spot.isOver);
        Assert.False(spot.GetComponent<BoxCollider>().enabled);
        int fish = spot.FishGo.Count;
        Wait(8);
        Assert.Equal(fish + 1, spot.FishGo.Count);
    }

    // ---------------------------------------------------------------- 22 machine upgrades

    [Fact]
    public void MilkAndPackagesAtTheLevelUpZoneRaiseThePackagerAndTheQuestHearsIt()
    {
        string dir = BootAt(3, 7, 0, 6);
        PackageMachiemCom machine = PackageMachine(new Vector3(0, 0, 8));
        MilkBoxes(20, new Vector3(0, 0, 3));
        Boxes<PackageBoxCom>(10, new Vector3(-4, 0, 3));
        Wait(1);
        PackageMachiemLevelUpUse zone = machine.GetComponentInChildren<PackageMachiemLevelUpUse>();
        Assert.True(zone.gameObject.activeSelf);
        Assert.Equal(new List<int> { 20, 10, 0 }, zone.need);
        Assert.False(QuestHandler.GetQuestById(13).IsFinish());   // "level up a machine", the last of quest title 6
        Assert.True(QuestHandler.GetQuestById(14).IsFinish());

        WalkTo(new Vector3(0, 0, 3));
        Wait(2);
        WalkTo(new Vector3(0, 0, 8));
        Wait(3);
        Assert.Equal(new List<int> { 0, 10, 0 }, zone.need);
        WalkTo(new Vector3(-4, 0, 3));
        Wait(1);
        WalkTo(new Vector3(0, 0, 8));
        Wait(2);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Package));
        Assert.Equal(2, machine.CurLevel);
        Assert.True(zone.isOver);
        PlayerModel saved = Saved(dir);
        Assert.Equal(2, saved.GetCurrentWorld().packageMachiemModel.GetLevel());
        Assert.Equal(7, saved.GetQuestInfo().CurQuestTitle);
    }

    // ---------------------------------------------------------------- 24 the goods-price table

    [Fact]
    public void MilkAndCoinsAtTheGoodsTableRaiseTheMilkPrice()
    {
        string dir = BootAt(4, 29, 500);
        MilkBoxes(50, new Vector3(0, 0, 3));
        GoodsTableUse table = Zone<GoodsTableUse>(new Vector3(0, 0, 8), "yuanjiao");
        table.saleMan = new GameObject("SaleMan");
        Wait(0.2f);
        Assert.Equal(2, DataStatic.player.GetCurrentWorld().worldGoodsModel.GetGoodsPrice((int)BoxType.Base));

        WalkTo(new Vector3(0, 0, 3));
        Wait(3);
        Assert.Equal(50, Player.GetBoxCount(BoxType.Base));
        WalkTo(new Vector3(0, 0, 8));
        Wait(15);

        Assert.Equal(0, Player.GetBoxCount(BoxType.Base));
        Assert.Equal(new List<int> { 0, 50, 0, 0, 500, 0, 0 }, table.need);
        WorldGoodsModel goods = Saved(dir).GetCurrentWorld().worldGoodsModel;
        Assert.Equal(0, DataStatic.player.GetCoin());
        Assert.Equal(1, goods.GetUnlockLevel());
        Assert.Equal(4, goods.GetGoodsPrice((int)BoxType.Base));
    }

    // ---------------------------------------------------------------- 25 the coin gate

    [Fact]
    public void CoinsPaidAtTheCoinGateOpenIt()
    {
        string dir = BootAt(3, 5, 150);
        MoneyCostForLevelUse gate = Zone<MoneyCostForLevelUse>(new Vector3(0, 0, 6));
        Wait(0.2f);

        WalkTo(new Vector3(0, 0, 6));
        Wait(6);

        Assert.True(gate.isOver);
        Assert.False(gate.GetComponent<BoxCollider>().enabled);
        Assert.Equal(50, Saved(dir).GetCoin());
    }
}
