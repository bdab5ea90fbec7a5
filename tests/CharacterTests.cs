/*
 * Drives the game through its UI and scene objects to check worker posts, the player's character,
 * the timed flash role and Eve's ad pad at the train. Most tests boot a fresh game with BootWith
 * and a setup on the player model, then tap UI paths, walk the player, step or run the engine, and
 * check the player model, shop counters, collected role-change events and the saved copy read back
 * with Saved. PlayerWithModels, FlashPad and TrainWithEve build in code the scene objects that
 * these checks need. They read the current player, camera and world, so they run after the boot.
 * Event listeners are added before the taps that fire them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;
using static GameRun;
using static LevelScene;

// Workers and characters: worker posts assigned from the main panel, the player's
// character changed and unlocked (coins, ads), the flash role's pad, Eve's pad at the train.
public class CharacterTests
{
    /// <summary>
    /// Path prefix of the main panel's lower-left buttons; WorkerBtn and RoleBtn are appended to
    /// it.
    /// </summary>
    const string Bottom = "UIRoot/MainGamePanel/Root/Bottom/Left/";
    /// <summary>
    /// The confirm panel's replace button, which accepts every change of a post or of the player's
    /// character in these tests.
    /// </summary>
    const string Replace = "UIRoot/PlayerChangeConfirmPanel/Root/Tip/Btn/ReplaceBtn";

    // Tech level `tech` with the first plot open: the worker and role buttons show.
    static void Tech(PlayerModel p, int tech)
    {
        // Plot level 1 is the first plot; the flash pad test shows that at tech 6 the pad stays
        // hidden until this level is set.
        p.SetUnlockLevel(tech);
        p.GetCurrentWorld().landExpandModel.SetLandExpandLevel(1);
    }

    // a post's card on the worker panel, and a character's card on the post's choice panel
    static AssignPanelCharacterPanelCom Post(PlayerChangeItemCom._State work) =>
        Object.FindObjectsOfType<AssignPanelCharacterPanelCom>().Single(c => c.work == work);

    /// <summary>
    /// First throws when no loaded CharacterBtnCom has the id, so the card must already be on
    /// screen; Post likewise throws unless exactly one card has the post.
    /// </summary>
    static void TapCard(int id) => Tap(Object.FindObjectsOfType<CharacterBtnCom>().First(c => c.GetId() == id).gameObject);

    // ---- worker posts ----

    [Fact]
    public void AWorkerPostGetsTheCharacterChosenForItAfterTheConfirm()
    {
        // At tech 8 the milk post's card exists for Post to find, and 7 joins the owned roles so
        // that his card can be picked.
        string dir = BootWith(p => { Tech(p, 8); p.GetUnlockRoleList().Add(7); });
        var changes = new List<string>();
        // Recorded as first>second argument; in these tests the first is always 1, the number in
        // milk_1, and the second is the character newly put on the post.
        EvtDispatcher.AddListener(Events.OnChangeMilkRole, a => changes.Add(a[0] + ">" + a[1]));
        Tap(Bottom + "WorkerBtn");
        AssignPanelCharacterPanelCom post = Post(PlayerChangeItemCom._State.milk);
        // Before any change the milk post is worked by character 8, its own worker.
        Assert.Equal(8, post.id);
        Tap(post.gameObject);
        TapCard(7);
        // Closing the worker panel, not tapping the card, is what raises the confirm panel once
        // the choice differs.
        Tap("UIRoot/AssignWorkersPanel/CloseBtn");
        Assert.True(Shown<PlayerChangeConfirmPanel>());
        Tap(Replace);

        Assert.Equal(new[] { "1>7" }, changes);
        Assert.False(Shown<AssignWorkersPanel>());
        // The card object found before the change now shows 7, so the card is updated in place.
        Assert.Equal(7, post.id);
        PlayerModel saved = Saved(dir);
        // The save maps the post key to the worker id as a string, and each worker id to a
        // post_condition state; the displaced 8 becomes none_normal.
        Assert.Equal("7", saved.GetWorkerRoleIndex()["milk_1"]);
        Assert.Equal("milk_normal", saved.GetWorkerStateDic()["7"]);
        Assert.Equal("none_normal", saved.GetWorkerStateDic()["8"]);
    }

    [Fact]
    public void ACharacterTakenFromAnotherPostLeavesThatPostToItsOwnWorker()
    {
        string dir = BootWith(p =>
        {
            Tech(p, 8);
            p.GetUnlockRoleList().Add(7);
            p.AddWorkerRoleIndex("milk_1", "7");   // 7 works at the milk post
            p.AddWorkerStateDic("7", "milk_normal");
        });
        var changes = new List<string>();
        EvtDispatcher.AddListener(Events.OnChangeMilkRole, a => changes.Add("milk " + a[0] + ">" + a[1]));
        EvtDispatcher.AddListener(Events.OnChangeFeederRole, a => changes.Add("feed " + a[0] + ">" + a[1]));
        Tap(Bottom + "WorkerBtn");
        // The panel takes the milk card's character from the saved index set up above.
        Assert.Equal(7, Post(PlayerChangeItemCom._State.milk).id);
        Assert.Equal("none_normal", DataStatic.player.GetWorkerStateDic()["8"]);   // the milk post's own worker is free
        // Picking 7 for the feed post must pull him off the milk post he works.
        Tap(Post(PlayerChangeItemCom._State.feed).gameObject);
        TapCard(7);
        Tap("UIRoot/AssignWorkersPanel/CloseBtn");
        // The confirm text's last line names 牛仔, the name the coin test shows for character 7, and
        // warns that he leaves his current post.
        Assert.EndsWith("\n牛仔将离开当前岗位。", Object.FindObjectOfType<PlayerChangeConfirmPanelCom>().mainText.text);
        Tap(Replace);

        // Assert.Equal on the arrays also checks order: the milk post goes back to 8 before the
        // feed post gets 7.
        Assert.Equal(new[] { "milk 1>8", "feed 1>7" }, changes);
        Assert.Equal(8, Post(PlayerChangeItemCom._State.milk).id);
        Assert.Equal(7, Post(PlayerChangeItemCom._State.feed).id);
        PlayerModel saved = Saved(dir);
        Assert.Equal("8", saved.GetWorkerRoleIndex()["milk_1"]);
        Assert.Equal("7", saved.GetWorkerRoleIndex()["feed_1"]);
        // The states are read for 5, 7 and 8 in that order: 5 is checked to be free, 7 is on feed
        // and 8 is back on milk.
        Assert.Equal(new[] { "none_normal", "feed_normal", "milk_normal" }, new[] { "5", "7", "8" }.Select(id => saved.GetWorkerStateDic()[id]));
    }

    [Fact]
    public void AnUnchangedOrCancelledChoiceKeepsThePostAndThePlayersOwnCharacterLeavesHimTheFarmer()
    {
        BootWith(p =>
        {
            Tech(p, 8);
            p.GetUnlockRoleList().Add(7);
            p.SetCurRoleIndex(7);                  // the player plays as 7
            // Character 0 starts free and 7 holds the player state, so the later swap can be
            // checked on both.
            p.AddWorkerStateDic("0", "none_normal");
            p.AddWorkerStateDic("7", "player_normal");
        });
        int events = 0;
        EvtDispatcher.AddListener(Events.OnChangeMilkRole, a => events++);
        Tap(Bottom + "WorkerBtn");
        Tap(Post(PlayerChangeItemCom._State.milk).gameObject);
        Tap("UIRoot/AssignWorkersPanel/CloseBtn");   // nothing chosen: no question
        Assert.False(Shown<AssignWorkersPanel>());
        Assert.False(Shown<PlayerChangeConfirmPanel>());

        Tap(Post(PlayerChangeItemCom._State.milk).gameObject);
        TapCard(7);
        Tap("UIRoot/AssignWorkersPanel/CloseBtn");
        // Cancel closes the worker panel as well, and changes neither the post nor the events.
        Tap("UIRoot/PlayerChangeConfirmPanel/Root/Tip/Btn/CancelBtn");
        Assert.False(Shown<AssignWorkersPanel>());
        Assert.Equal(0, events);
        Assert.Equal("8", DataStatic.player.GetWorkerRoleIndex()["milk_1"]);

        Tap(Post(PlayerChangeItemCom._State.milk).gameObject);
        TapCard(7);
        Tap("UIRoot/AssignWorkersPanel/CloseBtn");
        // Putting 7 on the milk post takes him from the player, who falls back to 0, and 0 takes
        // the player_normal state that 7 gives up.
        Tap(Replace);
        Assert.Equal(1, events);
        Assert.Equal(0, DataStatic.player.GetCurRoleIndex());
        Assert.Equal("player_normal", DataStatic.player.GetWorkerStateDic()["0"]);
        Assert.Equal("milk_normal", DataStatic.player.GetWorkerStateDic()["7"]);
    }

    // ---- the player's character ----

    const string Cards = "UIRoot/PlayerChangePanel/Root/CharactListRoot/Horizon/";
    const string UnlockBtn = "UIRoot/PlayerChangePanel/Root/CharactShow/UnlockButton/Button";

    // The level's player as a level scene holds it, with its 20 models under "Character" (the host's
    // has none), made in place of the host's; the models.
    static GameObject[] PlayerWithModels()
    {
        // The new player is built inactive, so its components wake only at SetActive(true), after
        // the character controller, the models with their Animators and the joystick are all in
        // place.
        BasePlayerCtrl old = Player;
        GameObject go = new GameObject("Player") { tag = "Player" };
        go.SetActive(false);
        go.AddComponent<CharacterController>();
        GameObject[] models = Enumerable.Range(0, 20).Select(i => Child(go.transform, "Character/Role" + i)).ToArray();
        foreach (GameObject m in models) m.AddComponent<Animator>();
        // The joystick of the destroyed player is reused, so later joystick input still reaches
        // the player.
        go.AddComponent<BasePlayerCtrl>().joyStick = old.joyStick;
        Object.Destroy(old.gameObject);
        // The camera's player and follow target both point to the new object, because the old one
        // is destroyed.
        CameraFollow.Get().player = CameraFollow.Get().follow_target = go;
        go.SetActive(true);
        // One step of a sixtieth of a second lets the new player start before the models are
        // checked.
        EngineHost.Step(1f / 60);
        return models;
    }

    [Fact]
    public void CoinsUnlockACharacterThePlayerThenTakesOn()
    {
        // 1500 coins against character 7's price of 1000 leave the 500 checked below.
        string dir = BootWith(p => { Tech(p, 6); p.SetCoin(1500); });
        GameObject[] models = PlayerWithModels();
        Assert.True(models[0].activeSelf);
        Tap(Bottom + "RoleBtn");
        Tap(Cards + "Character7");
        // The unlock also goes through the confirm panel, so Replace accepts the purchase.
        Tap(UnlockBtn);
        Tap(Replace);
        Assert.Equal(500, DataStatic.player.GetCoin());
        Assert.Contains("NameTxt \"牛仔\"", EngineHost.PrintScreen());
        Tap("UIRoot/GetCharacterPanel/Root/ConfirmBtn");
        // With 7 owned, picking his card and closing the panel asks again, this time whether to
        // take him on.
        Tap(Cards + "Character7");
        Tap("UIRoot/PlayerChangePanel/CloseBtn");
        Tap(Replace);

        Assert.False(Shown<PlayerChangePanel>());
        Assert.Equal(7, DataStatic.player.GetCurRoleIndex());
        // Only the chosen model stays active: 7 on and 0 off.
        Assert.True(models[7].activeSelf);
        Assert.False(models[0].activeSelf);
        PlayerModel saved = Saved(dir);
        Assert.Equal(7, saved.GetCurRoleIndex());
        Assert.Contains(7, saved.GetUnlockRoleList());
        Assert.Equal("player_normal", saved.GetWorkerStateDic()["7"]);
        Assert.Equal("none_normal", saved.GetWorkerStateDic()["0"]);
    }

    [Fact]
    public void AnUnlockNeedsItsCoinsOrTheChickenLandAndSomeCharactersAreNotSoldThere()
    {
        // 999 coins is one short of character 7's price.
        BootWith(p => { Tech(p, 6); p.SetCoin(999); });
        Tap(Bottom + "RoleBtn");
        PlayerChangePanelCom view = Object.FindObjectOfType<PlayerChangePanelCom>();
        Tap(Cards + "Character7");                  // 1000 coins
        Assert.False(view.UnlockButton.interactable);
        Assert.True(view.grayImg.gameObject.activeSelf);
        // Besides the button's state, a real tap on the button must also do nothing while coins
        // are short.
        Assert.False(EngineHost.TapUI(UnlockBtn));

        DataStatic.player.SetCoin(5000);
        Tap(Cards + "Character1");                  // 3000 coins once the chicken land is open
        Assert.False(view.UnlockButton.interactable);
        // Character 1's lock reason names the chicken land.
        Assert.Contains("Chicken Ring", view.AlterTxt.text);
        // A ChickenLandCtrl in the scene is enough to count as the open chicken land; the card is
        // tapped again so that the panel reads it anew.
        new GameObject("ChickenLand").AddComponent<ChickenLandCtrl>();
        Tap(Cards + "Character1");
        Assert.True(view.UnlockButton.interactable);
        Assert.False(view.Alter.activeSelf);

        // owned, the flash role, Eve and a quest gift: no unlock here; worker-only ones have no card
        foreach (int id in new[] { 0, 4, 17, 18 })
        {
            // Each of these cards shows no unlock button at all, not merely a disabled one.
            Tap(Cards + "Character" + id);
            Assert.False(view.UnlockButton.gameObject.activeSelf);
        }
        // Character 5 has no card, so the tap reaches nothing, and the coins stay at 5000 after
        // all these taps.
        Assert.False(EngineHost.TapUI(Cards + "Character5"));
        Assert.False(Shown<PlayerChangeConfirmPanel>());
        Assert.Equal(5000, DataStatic.player.GetCoin());
    }

    [Fact]
    public void TheThirdWatchedAdUnlocksTheThreeAdsCharacterAndTheNextAdWaitsNinetySeconds()
    {
        // Two ads already watched; the third is the one that should unlock character 3.
        BootWith(p => { Tech(p, 6); DataStatic.shop.SetPlayerTimes(2); });
        GameObject redPoint = Object.FindObjectOfType<MainGamePanelCom>().RoleRedPoint;
        Assert.True(redPoint.activeSelf);
        Tap(Bottom + "RoleBtn");
        Tap(Cards + "Character3");
        PlayerChangePanelCom view = Object.FindObjectOfType<PlayerChangePanelCom>();
        Assert.Equal("Free", view.watchText.text);
        Tap(UnlockBtn);
        Assert.Equal(2, DataStatic.shop.GetPlayerTimes());   // the ad plays first
        // Running the engine lets the ad finish; only after that does the count reach 3.
        EngineHost.Run(180);
        Assert.Equal(3, DataStatic.shop.GetPlayerTimes());
        Assert.Contains(3, DataStatic.player.GetUnlockRoleList());
        Assert.DoesNotContain(11, DataStatic.player.GetUnlockRoleList());   // six ads
        Assert.True(Shown<GetCharacterPanel>());
        // The role button's red point is gone once the ad character is unlocked.
        Assert.False(redPoint.activeSelf);

        Tap("UIRoot/GetCharacterPanel/Root/ConfirmBtn");
        // The earlier view belongs to the closed panel, so the card and the timer are read from
        // the new one.
        view = Object.FindObjectOfType<PlayerChangePanelCom>();     // the panel opened anew
        Tap(Cards + "Character11");
        Tap(UnlockBtn);
        EngineHost.Run(180);
        // The count stays at 3, so no ad played for 11 within the ninety seconds after the last
        // one.
        Assert.Equal(3, DataStatic.shop.GetPlayerTimes());
        Assert.True(view.loadingTimeBg.activeSelf);               // the time left of the 90 s shows
    }

    [Fact]
    public void TakingOnACharacterWhoWorksAPostHandsThePostBackToItsOwnWorker()
    {
        BootWith(p =>
        {
            Tech(p, 8);
            p.GetUnlockRoleList().Add(7);
            p.AddWorkerRoleIndex("milk_1", "7");
            p.AddWorkerStateDic("7", "milk_normal");
        });
        var changes = new List<string>();
        EvtDispatcher.AddListener(Events.OnChangeMilkRole, a => changes.Add(a[0] + ">" + a[1]));
        Tap(Bottom + "RoleBtn");
        Tap(Cards + "Character7");
        // Closing the panel with another character picked raises the confirm panel.
        Tap("UIRoot/PlayerChangePanel/CloseBtn");
        Assert.EndsWith("\n牛仔将离开当前岗位。", Object.FindObjectOfType<PlayerChangeConfirmPanelCom>().mainText.text);
        Tap(Replace);

        // Taking 7 on gives milk post 1 back to 8, as in the worker-panel case.
        Assert.Equal(new[] { "1>8" }, changes);
        Assert.Equal(7, DataStatic.player.GetCurRoleIndex());
        Assert.Equal("player_normal", DataStatic.player.GetWorkerStateDic()["7"]);
        Assert.Equal("none_normal", DataStatic.player.GetWorkerStateDic()["0"]);
    }

    // ---- the flash role ----

    static int Role => DataStatic.player.GetCurRoleIndex();

    // The flash role's pad as a level holds it: the trigger the player walks onto, its blue and gray
    // buttons, the free and time texts; LimitTimerFlashRoleCom shows it and the flash model beside it.
    static UnlockFlashRoleTimerCom FlashPad()
    {
        // The root stays inactive while the pad's parts, texts and LimitTimerFlashRoleCom are set,
        // and one step runs after it is activated.
        GameObject root = new GameObject("LimitTimerFlashRole");
        root.SetActive(false);
        GameObject pad = Child(root.transform, "UnlockFlashRole");
        // WalkTo this point puts the player on the pad's trigger collider.
        pad.transform.position = new Vector3(0, 0, 6);
        pad.AddComponent<BoxCollider>().isTrigger = true;
        // Child creates each object along the path; the third flash test checks pCubeBlueImg as
        // the ad mark.
        foreach (string part in new[] { "Button_Blue/pCubeBlue", "Button_Blue/pCubeBlueImg", "Button_Blue/pCubeChange", "Button_Gray/pCubeGray" }) Child(pad.transform, part);
        UnlockFlashRoleTimerCom com = pad.AddComponent<UnlockFlashRoleTimerCom>();
        com.freeText = Child(pad.transform, "Free").AddComponent<Text>();
        com.unlockText = Child(pad.transform, "Time").AddComponent<Text>();
        LimitTimerFlashRoleCom limit = root.AddComponent<LimitTimerFlashRoleCom>();
        limit.go1 = pad;
        limit.go2 = Child(root.transform, "Flash");
        root.SetActive(true);
        EngineHost.Step(1f / 60);
        return com;
    }

    [Fact]
    public void TheFlashPadMakesThePlayerTheFastRoleForThreeMinutesTheFirstTimeFree()
    {
        BootWith(p => Tech(p, 6));
        GameObject[] models = PlayerWithModels();
        UnlockFlashRoleTimerCom pad = FlashPad();
        // Before its first use the pad shows the Free text.
        Assert.True(pad.freeText.gameObject.activeSelf);
        WalkTo(pad.transform.position);
        EngineHost.Run(2);
        // 4 is the flash role, and its model is the one shown.
        Assert.Equal(4, Role);
        Assert.True(models[4].activeSelf);
        Assert.Equal(1, DataStatic.player.GetWatchFlashTimes());
        // The time left reads as mm:ss with 02 or 03 minutes, just under the three minutes after
        // two frames.
        Assert.Matches("^0[23]:[0-6][0-9]$", pad.unlockText.text);

        float z = Player.transform.position.z;     // half as fast again as the farmer's 6 a second
        Player.joyStick.axisY.axisValue = 1;
        Wait(1);
        Player.joyStick.axisY.axisValue = 0;
        // With precision 0 both values are rounded, so any gain from 8.5 to under 9.5 passes,
        // which is 1.5 times the farmer's 6.
        Assert.Equal(9, Player.transform.position.z - z, 0);
    }

    [Fact]
    public void WhenTheFlashTimeIsOverThePlayerIsTheFarmerAgainAndAnAdBuysThreeMinutesMore()
    {
        // the pad used once and the three minutes over when the game starts again
        BootWith(p => { Tech(p, 6); p.SetFlashTimes(1); p.SetCurRoleIndex(4); p.SetPlayerWatchFlashTime(DateTime.Now.AddSeconds(-1)); });
        GameObject[] models = PlayerWithModels();
        // The saved flash role still shows at first; by the time FlashPad has run its step the
        // player is back to 0 and the timer panel is up.
        Assert.True(models[4].activeSelf);
        UnlockFlashRoleTimerCom pad = FlashPad();
        Assert.Equal(0, Role);
        Assert.True(models[0].activeSelf);
        Assert.True(Shown<RoleUseTimerPanel>());
        Transform button = GameObject.Find("UIRoot").transform.Find("RoleUseTimerPanel/Root/Content/RewardBtn");
        Tap(button.gameObject);
        Assert.True(button.Find("NotReady").gameObject.activeSelf);   // no second ad while this one plays
        Assert.False(button.GetComponent<VideoButton>().interactable);
        // Once the ad has played the timer panel closes, the role is 4 again, and the count set to
        // 1 in the setup reads 2.
        EngineHost.Run(180);
        Assert.False(Shown<RoleUseTimerPanel>());
        Assert.Equal(4, Role);
        Assert.Equal(2, DataStatic.player.GetWatchFlashTimes());

        // while its time lasts the pad gives the role back without an ad
        DataStatic.player.SetCurRoleIndex(0);
        // The role is reset by hand to check the pad while the bought time lasts.
        WalkTo(pad.transform.position);
        EngineHost.Run(2);
        Assert.Equal(4, Role);
        // No ad played, so the count is still 2.
        Assert.Equal(2, DataStatic.player.GetWatchFlashTimes());
    }

    [Fact]
    public void ThePadShowsFromTech6WithThePlotOpenAndAfterTheFreeUseItTakesAnAd()
    {
        // Tech 6 but no plot open yet, and the free use already spent.
        BootWith(p => { p.SetUnlockLevel(6); p.SetFlashTimes(1); });
        UnlockFlashRoleTimerCom pad = FlashPad();
        Assert.False(pad.gameObject.activeSelf);
        DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandLevel(1);
        // The pad appears as soon as the plot level is set, before any frame runs.
        Assert.True(pad.gameObject.activeSelf);
        EngineHost.Run(2);
        Assert.True(pad.transform.Find("Button_Blue/pCubeBlueImg").gameObject.activeSelf);   // the ad mark
        WalkTo(pad.transform.position);
        Assert.Equal(0, Role);                                 // the ad plays first
        EngineHost.Run(180);
        Assert.Equal(4, Role);
        Assert.Equal(2, DataStatic.player.GetWatchFlashTimes());
    }

    // ---- Eve at the train ----

    // The train at its station with what its TrainCom looks up (as SaleAndLevelTests builds it,
    // without the statue worker): start and station points, the sign, the two sellers with their
    // zones and Eve, each with the paths they walk in and out along; Eve's ad pad, shut until she
    // arrives. The game at the station: plot 3 open and the train in.
    static UnlockRoleOnSceneCom TrainWithEve()
    {
        // Plot 3, the train unlock and the train state go on the model before the objects are
        // built, so the train finds the station ready.
        BaseWorldModel world = DataStatic.player.GetCurrentWorld();
        world.landExpandModel.SetLandExpandLevel(3);
        world.landExpandModel.SetIsTrainUnlock(true);
        world.trainModel.SetState(false, true);
        Transform root = new GameObject("TrainRoot").transform;
        Child(root, "TrainStartPos").transform.localPosition = new Vector3(40, 0, 30);
        Child(root, "TrainMiddlePos").transform.localPosition = new Vector3(0, 0, 30);
        // The sign is made with false and set active only once its words and timer are on it.
        GameObject sign = Child(root, "TrainStationSign", false);
        foreach (string word in new[] { "LOCKED", "CHECK_IN", "DEPARTED", "ON_TIME" }) Child(sign.transform, "Word/" + word, false);
        sign.AddComponent<TrainStationSignCom>().timer = Child(sign.transform, "Timer").AddComponent<Text>();
        sign.SetActive(true);
        foreach (string walker in new[] { "LimitShopWorkerCom/ShopWom", "LimitShopWorker2Com/ShopWom", "LimitUnlockRoleCom/Eve" })
        {
            GameObject go = Child(root, walker, false);
            go.AddComponent<Animator>();
            go.AddComponent<PlayerAnimCom>();
            // Every walker's in and out paths are single points: x −6 at z 20 for in and at z 30
            // for out.
            Child(go.transform, "Pos_in/P0").transform.position = new Vector3(-6, 0, 20);
            Child(go.transform, "Pos_out/P0").transform.position = new Vector3(-6, 0, 30);
            // Each seller gets a LimitShopWorkerUse beside it under the same parent; Eve gets
            // none.
            if (walker.EndsWith("ShopWom")) Child(go.transform.parent, "LimitShopWorkerUse", false).AddComponent<LimitShopWorkerUse>();
        }
        GameObject pad = Child(root, "LimitUnlockRoleCom/Unlockrole", false);
        pad.transform.position = new Vector3(0, 0, 6);
        pad.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string part in new[] { "Button_Blue/pCubeBlue", "Button_Blue/pCubeBlueImg", "Button_Gray/pCubeGray" }) Child(pad.transform, part);
        UnlockRoleOnSceneCom eve = pad.AddComponent<UnlockRoleOnSceneCom>();
        eve.CD = Child(pad.transform, "CD").AddComponent<Image>();
        eve.unlockText = Child(pad.transform, "Text").AddComponent<Text>();
        // Eve's walker, which hides together with the pad once she is owned.
        eve.role = root.Find("LimitUnlockRoleCom/Eve").gameObject;
        // The train starts at the start position, 40 along x from the middle position.
        Child(root, "Train").transform.localPosition = new Vector3(40, 0, 30);
        root.Find("Train").gameObject.AddComponent<TrainCom>();
        EngineHost.Run(60 * 3);   // the train's people walk in
        return eve;
    }

    [Fact]
    public void TwoAdsThreeMinutesApartOnHerPadAtTheTrainUnlockEve()
    {
        // Restart gives a save with no setup, and Boot must succeed before the station is built.
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        UnlockRoleOnSceneCom pad = TrainWithEve();
        Assert.True(pad.role.activeSelf);
        Assert.True(pad.gameObject.activeSelf);
        // Two ads unlock her, and none has been watched yet.
        Assert.Equal("0/2", pad.unlockText.text);
        Wait(10);                                  // the pad's wait runs out
        WalkTo(pad.transform.position);
        EngineHost.Run(180);
        Assert.Equal("1/2", pad.unlockText.text);
        // The player steps off the pad and waits out the three minutes between ads before stepping
        // on again.
        WalkTo(new Vector3(0, 0, 2));
        Wait(180);
        WalkTo(pad.transform.position);
        EngineHost.Run(180);

        Assert.True(Shown<GetCharacterPanel>());
        Assert.False(pad.role.activeSelf);
        Assert.False(pad.gameObject.activeSelf);
        // 17 is Eve's id, and the unlock is in the saved game.
        Assert.Contains(17, Saved(dir).GetUnlockRoleList());
        Assert.Equal(2, DataStatic.shop.GetWatchEvaTimes());
    }

    [Fact]
    public void EvesPadPlaysNoAdInItsWaitAndTheTrainComesWithoutHerOnceSheIsOwned()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        UnlockRoleOnSceneCom pad = TrainWithEve();
        WalkTo(pad.transform.position);           // 10 s of its first wait left
        EngineHost.Run(180);
        // An ad tried during the wait does not count, so both the text and the shop's count stay
        // at zero.
        Assert.Equal("0/2", pad.unlockText.text);
        Assert.Equal(0, DataStatic.shop.GetWatchEvaTimes());

        // A second fresh game, with 17 owned before the station is built: Eve and her pad both
        // stay hidden.
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        DataStatic.player.GetUnlockRoleList().Add(17);
        pad = TrainWithEve();
        Assert.False(pad.role.activeSelf);
        Assert.False(pad.gameObject.activeSelf);
    }
}
