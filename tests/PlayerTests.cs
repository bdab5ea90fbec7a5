/*
 * Checks the player's bag against boxes lying on the ground and a hand-over zone in the booted
 * level. WalkTo brings the player onto a pile, and the bag count and the HUD text follow. Walking
 * into an OpenPackageMachiemUse hands the boxes over, which lowers zone.need[0] and raises the
 * count in the world's use list.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static LevelScene;

public class PlayerTests
{
    /// <summary>
    /// The HUD shows the base box count as text, so the tests compare it with the bag count as a
    /// string.
    /// </summary>
    static string HudBaseBoxes() =>
        Object.FindObjectOfType<MainGamePanelCom>().BaseBoxTxt.text;

    [Fact]
    public void ThePlayerPicksUpBoxesAndHandsThemToTheZoneItWalksInto()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Player;
        for (int i = 0; i < 3; i++) MilkBox(new Vector3(0, 0, 2));
        OpenPackageMachiemUse zone = Scenes.Zone<OpenPackageMachiemUse>(new Vector3(0, 0, 6));

        // Log captures the console only while this pickup runs, so the analytics line is counted
        // for this pile alone.
        string log = GameRun.Log(() => { WalkTo(new Vector3(0, 0, 2)); EngineHost.Run(30); });
        Assert.Equal(3, player.GetBoxCount(BoxType.Base));
        Assert.Equal("3", HudBaseBoxes());
        Assert.Single(Regex.Matches(log, "Analytics: firstgetmilk"));   // the first milk, once
        Assert.True(Mgr.saveMgr.Load<PlayerInfo>().isFirstGetMilk);

        WalkTo(new Vector3(0, 0, 6));
        EngineHost.Run(60);
        Assert.Equal(0, player.GetBoxCount(BoxType.Base));
        Assert.Equal("0", HudBaseBoxes());
        // The zone starts at 20, and 20 minus the 3 handed over is 17; the world's use list
        // records the same 3 at index 0.
        Assert.Equal(17, zone.need[0]);
        Assert.Equal(3, DataStatic.player.GetCurrentWorld().GetPackageMachiemUnlockUseList()[0]);
    }

    [Fact]
    public void AFullBagTakesNoMoreBoxesAndLeavingAZoneStopsTheHandOver()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        BasePlayerCtrl player = Player;
        MilkBoxCom[] pile = new MilkBoxCom[11];
        // All eleven boxes lie at one spot, so standing there reaches every box and only the bag
        // size limits the pickup.
        for (int i = 0; i < pile.Length; i++) pile[i] = MilkBox(new Vector3(0, 0, 2)).GetComponent<MilkBoxCom>();
        OpenPackageMachiemUse zone = Scenes.Zone<OpenPackageMachiemUse>(new Vector3(0, 0, 6));

        // the bag holds 10 at the start: the eleventh box stays lying
        WalkTo(new Vector3(0, 0, 2));
        EngineHost.Run(60);
        Assert.Equal(10, player.GetBoxCount(BoxType.Base));
        Assert.True(player.IsBagFull());
        Assert.Single(pile, box => !box.GetDirty());

        // walked through the zone without stopping: it got a few, the rest stay in the bag
        WalkTo(new Vector3(0, 0, 8));
        int left = player.GetBoxCount(BoxType.Base);
        Assert.InRange(left, 1, 9);
        EngineHost.Run(120);
        Assert.Equal(left, player.GetBoxCount(BoxType.Base));
        // Need falls by one for each box handed over, from 20: with 4 left in the bag, 6 were
        // given, so need is 14.
        Assert.Equal(20 - (10 - left), zone.need[0]);
    }
}
