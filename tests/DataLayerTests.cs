using System;
using UnityEngine;
using Xunit;

public class DataLayerTests
{
    [Fact]
    public void MgrBringsEveryManagerUpAndCallsBackOnce()
    {
        GameRun.Restart();
        int calls = 0;
        Mgr.inst.Init(() => calls++);
        EngineHost.Run(600);
        Assert.Equal(1, calls);
        Assert.Equal(14, Mgr.inst.mgrList.Count);
        foreach (IMgr mgr in Mgr.inst.mgrList) Assert.True(mgr.IsInited(), mgr.GetType() + " is not up");
        Assert.NotEmpty(Mgr.protoMgr.GetData().m_CharacterData);
        Assert.NotNull(GameObject.Find("UIRoot"));
    }

    [Fact]
    public void ProgressSavedByThePlayerComesBackInTheNextRun()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        PlayerModel player = DataStatic.player;
        Assert.Equal(1, player.GetLevel());
        Assert.Equal(6, player.worlds.Count);
        Assert.False(player.GetCurrentWorld().GetStartBaseUnlock());

        player.SetCoin(player.GetCoin() + 1234);
        player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(3);
        player.GetCurrentWorld().milkMachiemModel.GetInfo().CurLevel = 2;
        player.Save();
        int coins = player.GetCoin();

        GameRun.Restart(dir);
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        Assert.Equal(coins, DataStatic.player.GetCoin());
        Assert.Equal(3, world.landExpandModel.GetLandExpandLevel());
        Assert.Equal(2, world.milkMachiemModel.GetInfo().CurLevel);
        Assert.Equal(1, world.secondMilkMachiemModel.GetInfo().CurLevel);
    }

    [Fact]
    public void ChangeWorldCarriesTheWorldForwardToTheNextLevel()
    {
        GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        PlayerModel player = DataStatic.player;
        player.GetCurrentWorld().SetPackageMachiemUnlock(true);
        player.GetCurrentWorld().worldGoodsModel.SetGoodsLevel((int)BoxType.Base, 2);

        player.SetLevel(2);
        player.ChangeWorld();
        BaseWorldModel next = player.GetCurrentWorld();
        Assert.Same(player.GetWorldById(1), next);
        Assert.Equal(1, next.GetId());
        Assert.True(next.GetPackageMachiemUnlock());
        Assert.Equal(2, next.worldGoodsModel.GetGoodsLevel((int)BoxType.Base));
    }

    [Fact]
    public void RulesOfLandCountdownsPricesAndLookups()
    {
        GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();

        // a countdown that has passed, and one that has not
        world.landExpandModel.SetLandCountDownTime(0, TimeUtils.GetDateTimeStr(DateTime.Now.AddMinutes(-1)));
        Assert.True(world.landExpandModel.GetLandCountDownTime(0) < DateTime.Now);
        world.landExpandModel.OpenLandCountDownTime(1);
        Assert.True(world.landExpandModel.GetLandCountDownTime(1) > DateTime.Now);

        // goods prices rise with the goods level
        WorldGoodsModel goods = world.worldGoodsModel;
        int price = goods.GetGoodsPrice((int)BoxType.Cheese);
        goods.SetGoodsLevel((int)BoxType.Cheese, goods.GetGoodsLevel((int)BoxType.Cheese) + 1);
        Assert.True(goods.GetGoodsPrice((int)BoxType.Cheese) > price);

        // lookups of an id the tables do not hold
        Assert.Null(DicStatic.GetQuestGroupById(9999));
        Assert.Null(DicStatic.GetCharacterById(9999));
        Assert.NotNull(DicStatic.GetCharacterById(2));
    }
}
