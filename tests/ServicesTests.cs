/*
 * Each test boots a fresh run with BootWith, whose callback sets up the player before the start,
 * then works the game through UI taps by object path. It checks the outcome in the saved shop and
 * player data, in the log text a tap writes, and in which panels are shown. The path constants are
 * shared by the tests. RoleButtonShown is the setup that puts the role button on screen. Tests
 * that go through the role panel tap the role button, then a character card, then the unlock
 * button, each tap reaching the panel the one before opened.
 */
using System;
using System.Collections.Generic;
using Sanukin39;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static GameRun;

// The outside services on their stand-ins: the phone's ad service answers through "OppoReceiver",
// the billing service declines every payment, vibration and the activity's pages log.
public class ServicesTests
{
    const string RoleBtn = "UIRoot/MainGamePanel/Root/Bottom/Left/RoleBtn";
    /// <summary>
    /// A prefix: the tests append a card name such as Character3 to reach one card.
    /// </summary>
    const string Cards = "UIRoot/PlayerChangePanel/Root/CharactListRoot/Horizon/";
    const string UnlockBtn = "UIRoot/PlayerChangePanel/Root/CharactShow/UnlockButton/Button";
    const string Settings = "UIRoot/SettingPanel/Root/Grid/";

    // the role button shows from tech level 6 with the first land open
    static void RoleButtonShown(PlayerModel p)
    {
        p.SetUnlockLevel(6);
        p.GetCurrentWorld().landExpandModel.SetLandExpandLevel(1);
    }

    [Fact]
    public void ARewardedAdPlaysOnThePhoneAndPaysItsRewardAtOnceForNoAdsOwners()
    {
        // role 3 unlocks after 3 watched ads; a no-ads owner's watch counts at once, no ad played
        BootWith(p => { RoleButtonShown(p); DataStatic.shop.SetNoad(true); });
        EngineHost.TapUI(RoleBtn);
        EngineHost.TapUI(Cards + "Character3");
        EngineHost.TapUI(UnlockBtn);
        // One counted watch of the three that role 3 needs, so the count reads 1 with no ad
        // played.
        Assert.Equal(1, DataStatic.shop.GetPlayerTimes());
    }

    [Fact]
    public void InterstitialsWaitForTheirGatesThenATapOnThePanelPlaysTheAd()
    {
        BootWith(p => { p.SetLevel(3); p.GetQuestInfo().CurQuestTitle = 8; });
        var shown = new List<string>();
        // Each show records its ad unit, with " failed" added when the show fails, so the later
        // check for a single "INT" entry proves exactly one successful interstitial.
        Mgr.adMgr.adHandler.AddShownCb((unit, ok) => shown.Add(unit + (ok ? "" : " failed")));
        // Every call is a new forced request: it asks for the ad, steps one 1/60 s frame so the
        // panel can appear, and reports whether PlayInterAdPanel is up.
        Func<bool> offered = () => { Mgr.adMgr.ForceShowInterstitialAD(); EngineHost.Step(1f / 60); return Shown<PlayInterAdPanel>(); };

        Assert.False(offered());                      // 150 s must pass first
        // 150 s in 1 s steps meets the wait gate, so the next two refusals come from the quest and
        // level gates alone.
        EngineHost.Run(150, 1f);
        DataStatic.player.GetQuestInfo().CurQuestTitle = 7;
        Assert.False(offered());                      // quest title must be above 7
        DataStatic.player.GetQuestInfo().CurQuestTitle = 8;
        DataStatic.player.SetLevel(2);
        Assert.False(offered());                      // level must be above 2
        DataStatic.player.SetLevel(3);
        Assert.True(offered());

        Assert.True(EngineHost.TapUI("UIRoot/PlayInterAdPanel/Root/Button"));   // a tap on it, which the panel reads from Input
        EngineHost.Run(180);
        Assert.False(Shown<PlayInterAdPanel>());
        Assert.Equal(new[] { "INT" }, shown);

        // The show just made starts the wait over, so 151 s clears it with one second to spare.
        Assert.False(offered());                      // the next one waits its 150 s again
        EngineHost.Run(151, 1f);
        Assert.True(offered());
    }

    [Fact]
    public void BuyingNoAdsOrNoInterstitialsUnpaidOrRestoringNothingGrantsNothing()
    {
        BootWith(RoleButtonShown);
        EngineHost.TapUI(RoleBtn);
        EngineHost.TapUI(Cards + "Character2");       // role 2 comes with the No-Ads pack
        EngineHost.TapUI(UnlockBtn);
        // The No-Ads panel must be up with its price text before the buy tap below.
        Assert.Contains("PriceTxt \"$4.99\"", EngineHost.PrintScreen());
        EngineHost.TapUI("UIRoot/NoADPanel/Root/BuyBtn");
        // The declined payment closes the waiting panel after the run and leaves the offer open.
        Assert.True(Shown<WaitingPanel>());
        EngineHost.Run(60);
        Assert.False(Shown<WaitingPanel>());
        Assert.True(Shown<NoADPanel>());              // still offering
        EngineHost.TapUI("UIRoot/NoADPanel/Root/CloseBtn");

        Mgr.uiMgr.Add<NoInterADPanel>();              // as the interstitial count offers it
        EngineHost.TapUI("UIRoot/NoInterADPanel/Root/Content/BuyBtn");
        EngineHost.Run(60);
        Assert.True(Shown<NoInterADPanel>());
        EngineHost.TapUI("UIRoot/NoInterADPanel/Root/CloseBtn");

        EngineHost.TapUI("UIRoot/PlayerChangePanel/CloseBtn");
        EngineHost.TapUI("UIRoot/MainGamePanel/Root/Top/Left/SettingBtn");
        // The restore button must be found and tapped; with nothing bought, the three checks below
        // all stay false.
        Assert.True(EngineHost.TapUI(Settings + "RestoreBtn"));
        EngineHost.Run(60);

        Assert.False(DataStatic.shop.HasNoad());
        Assert.False(DataStatic.shop.HasNoInterad());
        Assert.False(DataStatic.player.CotainUnlockRole(2));
    }

    [Fact]
    public void NoAdsPaidUnlocksRole2AndHandsItsBoxesToTheRewardPile()
    {
        BootWith(RoleButtonShown);
        var boxes = new List<List<int>>();
        // Collects the box list each OnAddResources carries, so the test can require exactly one
        // such event.
        EvtDispatcher.AddListener(Events.OnAddResources, args => boxes.Add((List<int>)args[0]));
        EngineHost.TapUI(RoleBtn);
        EngineHost.TapUI(Cards + "Character2");
        EngineHost.TapUI(UnlockBtn);
        EngineHost.TapUI("UIRoot/NoADPanel/Root/BuyBtn");

        // the store, set to paid here alone, confirms the purchase
        Product noAds = Array.Find(IAPListenerCom.inst.GetProducts(), p => p.definition.id == "calbeto.milkinc.noads");
        // The purchase is handed straight to the listener, as the store would report a paid
        // product.
        IAPListenerCom.inst.ProcessPurchase(new PurchaseEventArgs(noAds));
        EngineHost.Run(60);

        Assert.True(DataStatic.shop.HasNoad());
        Assert.True(DataStatic.player.CotainUnlockRole(2));
        Assert.False(Shown<NoADPanel>());
        // The reward boxes go out only on the character panel's confirm; then one event carrying
        // 60 and 40 must have fired.
        Assert.True(EngineHost.TapUI("UIRoot/GetCharacterPanel/Root/ConfirmBtn"));
        Assert.Equal(new[] { 60, 40 }, Assert.Single(boxes));
    }

    [Fact]
    public void EachPanelButtonTapVibratesOnlyWhileVibrationIsOn()
    {
        BootWith(p => { });
        EngineHost.TapUI("UIRoot/MainGamePanel/Root/Top/Left/SettingBtn");
        // Log returns what was logged during the tap; each panel button tap logs one light haptic
        // while vibration is on.
        Assert.Contains("Haptic: LightImpact", Log(() => EngineHost.TapUI(Settings + "Sound/OnBtn")));
        Assert.Contains("Haptic: LightImpact", Log(() => EngineHost.TapUI(Settings + "Vibration/OnBtn")));   // turns it off
        // Only taps after the switch are silent; the tap that switched it off still logged its
        // haptic.
        Assert.DoesNotContain("Haptic", Log(() => Assert.True(EngineHost.TapUI(Settings + "Sound/OffBtn"))));
    }

    [Fact]
    public void MoreGamesPrivacyAndEmailOpenThePhonesPages()
    {
        BootWith(p => { });
        // Each button is checked only by the log line it writes, so changing those texts breaks
        // this test.
        Assert.Contains("Android activity: ShowMoreGame opens its page",
            Log(() => EngineHost.TapUI("UIRoot/MainGamePanel/Root/Top/Right/MoreGameBtn")));
        EngineHost.TapUI("UIRoot/MainGamePanel/Root/Top/Left/SettingBtn");
        Assert.Contains("Android activity: ShowPrivacy opens its page", Log(() => EngineHost.TapUI(Settings + "PrivacyBtn")));
        Assert.Contains("Application.OpenURL: mailto:support@mail.example", Log(() => EngineHost.TapUI(Settings + "EmailBtn")));
    }

    [Fact]
    public void NotificationsAllowedAreSavedAndQuittingClearsTheScheduledOnes()
    {
        BootWith(p => { });
        Mgr.uiMgr.Add<NotificationPanel>();
        EngineHost.TapUI("UIRoot/NotificationPanel/Root/YesBtn");
        Assert.True(DataStatic.player.GetIsNotificationEnable());
        // The answer leaves the time scale at 1, so the game goes on running.
        Assert.Equal(1, Time.timeScale);

        // Schedules one message an hour ahead, so the quit has something to clear.
        Mgr.notificationMgr.CreateMessage("", "Farm", "Your milk is ready", 3600);
        Assert.NotEmpty(AndroidLocalNotification.scheduled);
        Mgr.uiMgr.Add<QuitPanel>();
        EngineHost.TapUI("UIRoot/QuitPanel/Root/YesBtn");
        Assert.Empty(AndroidLocalNotification.scheduled);
        Assert.True(EngineHost.QuitRequested);
    }
}
