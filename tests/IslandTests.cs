// The island game's parts no farm job reaches: its tutorial, boost panel, buffs, ball and
// recorder, opened through UIManager from the start or built as an island scene holds them.
using System.Collections.Generic;
using System.Linq;
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IslandTests
{
    static Transform UI(string path) => GameObject.Find("UIRoot").transform.Find(path);
    static bool Shows(string path) => UI(path)?.gameObject.activeInHierarchy == true;

    static void Until(System.Func<bool> done, int ms = 3000)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < ms) { EngineHost.Step(1f / 60); System.Threading.Thread.Sleep(5); }
    }

    class CountBuff : BaseBuff
    {
        public int started, ended;
        public override void Start() => started++;
        public override void End() => ended++;
    }
    class StackBuff : CountBuff { }
    class GameBuff : CountBuff { }

    // A tutorial of the four step kinds on TutorialPanel: a text until the player taps on, a
    // closing hole over a target until the awaited event comes with the right value, the camera rig
    // brought to a target, a deferred action; then the finish callback, which saves the flag.
    [Fact]
    public void TheTutorialGoesThroughItsFourStepKinds()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        Transform rig = new GameObject("CameraRig").transform;   // the island camera sits under a rig
        Camera.main.transform.SetParent(rig, true);
        Transform player = Object.FindObjectOfType<BasePlayerCtrl>().transform, port = new GameObject("Port").transform;
        port.position = new Vector3(20, 0, 30);
        TutorialPanel panel = Mgr.uiMgr.Add<TutorialPanel>();
        Material mask = panel.m_panel.MaskMaterial;
        bool acted = false, done = false;
        panel.ShowTutorial(new List<BaseTutorial>
        {
            new ShowInfoTutorial("Welcome\\nCaptain", panel),
            new ClickTutorial(Events.OnClickSpeedUp, false, false, "", () => player, panel, args => (string)args[0] == "boat"),
            new CamFollowTutorial(port, false, "", Events.None, panel, Camera.main),
            new DoSomethingTutorial(() => acted = true, 0.1f, panel),
        }, () => { TutorialModel.GetTutorial(Mgr.saveMgr.Load<TutorialInfo>()).SetSpeedBoostsTutorial(true); Mgr.uiMgr.Close<TutorialPanel>(); done = true; });
        panel.Start();

        Assert.Equal("Welcome\nCaptain", panel.m_panel.NoticeTxt.text);
        Assert.True(Shows("TutorialPanel/Root/Talk"));
        Assert.True(EngineHost.TapUI("TutorialPanel/Root/SkipBtn"));
        EngineHost.Run(1);
        Assert.False(Shows("TutorialPanel/Root/Talk"));
        Assert.Equal(2000, mask.GetInt("_Silder"));
        Assert.Equal(100, panel.m_go.GetComponent<Canvas>().sortingOrder);
        Assert.False(EngineHost.TapUI("TutorialPanel/Root/SkipBtn"));   // only the target takes taps now
        EngineHost.Run(30);
        Assert.Equal(200, mask.GetInt("_Silder"));
        EvtDispatcher.Trigger(Events.OnClickSpeedUp, "crab");
        EngineHost.Run(1);
        Assert.Equal(200, mask.GetInt("_Silder"));
        EvtDispatcher.Trigger(Events.OnClickSpeedUp, "boat");
        EngineHost.Run(1);
        Assert.Equal(0, mask.GetInt("_Silder"));
        Assert.True(panel.m_panel.SkipBtn.enabled);

        EngineHost.Run(10);
        Assert.False(done);
        EngineHost.Run(30);
        Assert.True((rig.position - port.position).magnitude < 0.1f);
        Until(() => done);
        Assert.True(acted && done);
        Assert.Null(Mgr.uiMgr.Get<TutorialPanel>());
        GameRun.Restart(dir);
        Assert.True(GameRun.StartManagers());
        Assert.True(TutorialModel.GetTutorial(Mgr.saveMgr.Load<TutorialInfo>()).HasFinishSpeedBoostsTutorial());
    }

    // The boost panel over the mask: four boost kinds, too many to fit, so they scroll; no
    // running booster, so no count or time; the close button closes it with its mask and listeners.
    [Fact]
    public void TheSpeedBoostsPanelListsTheBoostsAndCloses()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        SpeedBoostsPanel boosts = Mgr.uiMgr.Add<SpeedBoostsPanel>();
        const string root = "SpeedBoostsPanel/Root/";
        EngineHost.Run(70);
        foreach (string kind in new[] { "Epic", "Gold", "Silver", "Bronze" })
        {
            Assert.True(Shows(root + "InActive/VerticalRoot/VerticalContainer/" + kind + "Item"));
            Assert.False(Shows(root + "BoosterActive/VerticalRoot/VerticalContainer/" + kind + "Booster"));
        }
        Assert.True(boosts.m_panel.ItemVerticalRect.vertical);
        Assert.False(boosts.m_panel.BoosterHorizontalRect.horizontal);
        Assert.Equal("", boosts.m_panel.BoosterCountTxt.text + boosts.m_panel.BoosterTimeTxt.text);
        Assert.NotNull(((UIManager)Mgr.uiMgr).mask);
        Assert.True(EngineHost.TapUI("SpeedBoostsPanel/CloseBtn"));
        EngineHost.Run(2);
        Assert.Null(Mgr.uiMgr.Get<SpeedBoostsPanel>());
        Assert.Null(((UIManager)Mgr.uiMgr).mask);
        Assert.Empty(EvtDispatcher.evts[Events.OnSpeedBoostsChange].Concat(EvtDispatcher.evts[Events.OnSpeedBoostsCountsChange]));
    }

    // Buffs ticked each frame by their owner: a repeat of a lasting buff lengthens it, a
    // stacking one is added again; each ends once its time has passed, on enemy time unless it
    // runs on game time, and a buff of duration -1 lasts until all are stopped.
    [Fact]
    public void BuffsLengthenStackAndEndOnTheirClock()
    {
        GameRun.Restart();
        BuffMgr buffs = new BuffMgr();
        SupportBehavior.inst.m_onUpdate.Add(buffs.Update);
        CountBuff slow = new CountBuff { duration = 1 }, again = new CountBuff { duration = 1 }, forever = new CountBuff { duration = -1 };
        StackBuff s1 = new StackBuff { duration = 0.5f, canOverlying = true }, s2 = new StackBuff { duration = 0.5f, canOverlying = true };
        GameBuff onGame = new GameBuff { duration = 1, unTimeScaled = true };
        foreach (BaseBuff b in new BaseBuff[] { slow, again, s1, s2 }) buffs.AddBuff(b);
        Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { slow.started, again.started, s1.started, s2.started });
        Assert.Equal(2, slow.duration);
        EngineHost.Run(40);
        Assert.Equal(new[] { 0, 1, 1 }, new[] { slow.ended, s1.ended, s2.ended });
        TimeScaleStatic.inst.SetEnemyTimeScale(0);   // enemy time halts: only the game-time buff runs out
        buffs.AddBuff(onGame);
        EngineHost.Run(120);
        Assert.Equal(new[] { 0, 1 }, new[] { slow.ended, onGame.ended });
        TimeScaleStatic.inst.SetEnemyTimeScale(1);
        EngineHost.Run(90);
        Assert.Equal(1, slow.ended);
        buffs.AddBuff(forever);
        EngineHost.Run(300);
        Assert.Equal(0, forever.ended);
        buffs.StopAllBuff();
        Assert.Equal(1, forever.ended);
        Assert.Empty(buffs.allbuffs);
    }

    // A ball sent to a point on the ground flies its arc (highest at half time), lands there,
    // bounces lower each time and comes to rest on the ground further on.
    [Fact]
    public void TheBallFliesBouncesAndComesToRest()
    {
        GameRun.Restart();
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        BallCom ball = new GameObject("Ball").AddComponent<BallCom>();
        ball.groundLayer = 8;
        float floor = 0.03f + BallCom.m_radius;
        ball.transform.position = new Vector3(0, floor, 0);
        EngineHost.Run(1);
        ball.FlyTo(new Vector3(4, floor, 0), 1);
        Radar arc = ball.m_currentPath;
        EngineHost.Run(31);
        Assert.Same(arc, ball.lastTurndownRadar);
        Assert.Equal(1.25f + floor, ball.transform.position.y, 1);
        EngineHost.Run(30);
        Assert.NotSame(arc, ball.m_currentPath);                  // landed and bounced
        Assert.Equal(4, ball.transform.position.x, 0);
        Assert.True(ball.m_currentPath.GetFullTime() < 1);
        EngineHost.Run(600);
        Assert.Equal(BallCom.BallState.Stop, ball.m_ballState);
        Assert.Equal(floor, ball.transform.position.y, 2);
        Assert.True(ball.transform.position.x > 4);
    }

    // The recorder keeps a boat's pose, and its crane's, each frame with an event added on the
    // way, and plays them back: the boat retraces its path, the event fires once, the boat's
    // behaviours rest while it plays and the callback comes at the recorded end.
    [Fact]
    public void TheRecorderReplaysAMovingTransform()
    {
        GameRun.Restart();
        GameObject boat = new GameObject("Boat"), crane = new GameObject("Crane");
        crane.transform.SetParent(boat.transform, false);
        AudioSource horn = boat.AddComponent<AudioSource>();
        Recorder.Record(new List<GameObject> { boat });
        for (int i = 1; i <= 60; i++)
        {
            boat.transform.localPosition = new Vector3(i * 0.1f, 0, 0);
            crane.transform.localRotation = Quaternion.Euler(0, i, 0);
            if (i == 30) Recorder.AddEvent("drop");
            EngineHost.Step(1f / 60);
        }
        Recorder.StopRecord();
        boat.transform.localPosition = new Vector3(0, 0, 50);
        List<string> events = new List<string>();
        EvtDispatcher.AddListener(Events.RecordEvent, a => events.Add((string)a[0]));
        bool ended = false;
        Recorder.ReplayRecord(1, () => ended = true);
        EngineHost.Run(15);
        Assert.Equal(new Vector3(1.5f, 0, 0), boat.transform.localPosition, new Vec3Near());
        Assert.Equal(boat.transform.localPosition.x * 10, crane.transform.localEulerAngles.y, 0);
        Assert.False(horn.enabled || ended);
        EngineHost.Run(30);
        Assert.Equal(new[] { "drop" }, events);
        Assert.False(ended);
        EngineHost.Run(20);
        Assert.True(ended && horn.enabled);
        Assert.Equal(new Vector3(6, 0, 0), boat.transform.localPosition, new Vec3Near());
        Assert.Single(events);
    }

    class Vec3Near : IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.2f;
        public int GetHashCode(Vector3 v) => 0;
    }
}
