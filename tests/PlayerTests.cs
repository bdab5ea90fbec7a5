using UnityEngine;
using Xunit;

public class PlayerTests
{
    // A milk box lying where a milk machine put it out: the trigger the player walks into, the
    // renderer and the closed-box child that MilkBoxCom.OnFix swaps.
    static MilkBoxCom MilkBox(Vector3 pos)
    {
        GameObject go = new GameObject("MilkBox");
        go.transform.position = pos;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        new GameObject("Fix").transform.SetParent(go.transform, false);
        return go.AddComponent<MilkBoxCom>();
    }

    // A zone of the level: its object, named as its class, with the trigger the player walks into.
    static T Zone<T>(Vector3 pos) where T : UseResourse
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    // The joystick pushed forward until the player is at z, then let go; frames of 1/60 s.
    static void WalkTo(BasePlayerCtrl player, float z)
    {
        for (int i = 0; i < 600 && player.transform.position.z < z; i++)
        {
            player.joyStick.axisY.axisValue = 1;
            EngineHost.Step(1f / 60);
        }
        player.joyStick.axisY.axisValue = 0;
    }

    static string HudBaseBoxes() =>
        Object.FindObjectOfType<MainGamePanelCom>().BaseBoxTxt.text;

    [Fact]
    public void ThePlayerPicksUpBoxesAndHandsThemToTheZoneItWalksInto()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        for (int i = 0; i < 3; i++) MilkBox(new Vector3(0, 0, 2));
        OpenPackageMachiemUse zone = Zone<OpenPackageMachiemUse>(new Vector3(0, 0, 6));

        WalkTo(player, 2);
        EngineHost.Run(30);
        Assert.Equal(3, player.GetBoxCount(BoxType.Base));
        Assert.Equal("3", HudBaseBoxes());

        WalkTo(player, 6);
        EngineHost.Run(60);
        Assert.Equal(0, player.GetBoxCount(BoxType.Base));
        Assert.Equal("0", HudBaseBoxes());
        Assert.Equal(17, zone.need[0]);
        Assert.Equal(3, DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlockUseList()[0]);
    }

    [Fact]
    public void AFullBagTakesNoMoreBoxesAndLeavingAZoneStopsTheHandOver()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        MilkBoxCom[] pile = new MilkBoxCom[11];
        for (int i = 0; i < pile.Length; i++) pile[i] = MilkBox(new Vector3(0, 0, 2));
        OpenPackageMachiemUse zone = Zone<OpenPackageMachiemUse>(new Vector3(0, 0, 6));

        // the bag holds 10 at the start: the eleventh box stays lying
        WalkTo(player, 2);
        EngineHost.Run(60);
        Assert.Equal(10, player.GetBoxCount(BoxType.Base));
        Assert.True(player.IsBagFull());
        Assert.Single(pile, box => !box.GetDirty());

        // walked through the zone without stopping: it got a few, the rest stay in the bag
        WalkTo(player, 8);
        int left = player.GetBoxCount(BoxType.Base);
        Assert.InRange(left, 1, 9);
        EngineHost.Run(120);
        Assert.Equal(left, player.GetBoxCount(BoxType.Base));
        Assert.Equal(20 - (10 - left), zone.need[0]);
    }

    [Fact]
    public void SellingAtTheShopPaysTheGoodsPriceIntoTheCoins()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Object.FindObjectOfType<BasePlayerCtrl>();
        MilkBox(new Vector3(0, 0, 2));
        Zone<ShopWorkerUse>(new Vector3(0, 0, 6));
        EngineHost.Run(150);   // the shop shows its sale panel after 2 s

        WalkTo(player, 2);
        WalkTo(player, 6);
        EngineHost.Run(10);
        SaleResourcesShowCom sale = Object.FindObjectOfType<SaleResourcesShowCom>();
        int coins = DataStatic.player.GetCoin();
        int price = DataStatic.player.GetCurrentWorld().worldGoodsModel.GetGoodsPrice((int)BoxType.Base);
        Assert.True(EngineHost.TapUI(sale.MilkBtn.gameObject));
        Assert.Equal(coins + price, DataStatic.player.GetCoin());
        Assert.Equal("0", HudBaseBoxes());

        // nothing left to sell: a tap pays nothing
        Assert.True(EngineHost.TapUI(sale.MilkBtn.gameObject));
        Assert.Equal(coins + price, DataStatic.player.GetCoin());
    }
}
