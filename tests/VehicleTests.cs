/*
 * Tests that build construction and oil vehicles, camera input and measuring tools in the
 * arrangement their scene holds, then advance the engine host by frames or seconds, hold keys or
 * play gestures, and assert on positions, scales, pipe flows and raised events. Each test calls
 * GameRun.Restart before building anything, and Child and Wait come from LevelScene through the
 * static import. The helpers only assemble objects: Cube and MeshOf give meshes, Solid gives
 * hittable boxes, Pipe gives PipeFlow components and Hold presses a key for a fixed number of
 * frames. Flowing reads a private PipeFlow field by reflection to tell whether liquid is still
 * running.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelScene;

// The construction and oil vehicles and tools of the studio's other games: each built as
// its scene holds it (tags, colliders, meshes and Inspector references), driven by frames, held
// keys and finger gestures through the stand-in.
public class VehicleTests
{
    // a mesh of the given vertices
    static Mesh MeshOf(params Vector3[] v) => new Mesh { vertices = v };

    // the eight corners of a box
    static Mesh Cube(Vector3 center, Vector3 size)
    {
        // Each of the eight indices picks a corner from its bits: bit 0 sets the x sign, bit 1 the
        // y sign and bit 2 the z sign. For example, i = 5 (binary 101) gives (+1, -1, +1), which
        // is then scaled by half the size and offset by the center.
        var v = new Vector3[8];
        for (int i = 0; i < 8; i++)
            v[i] = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
        return MeshOf(v);
    }

    // an object with a box collider
    static GameObject Solid(string name, Vector3 pos, string tag = "Untagged")
    {
        // The tag defaults to "Untagged", so only tests that pass one get tag-based behaviour; the
        // default BoxCollider gives raycasts and contacts something to hit.
        var go = new GameObject(name) { tag = tag };
        go.transform.position = pos;
        go.AddComponent<BoxCollider>();
        return go;
    }

    // the pipe's liquid still running (PipeFlow keeps no other trace of it)
    static bool Flowing(PipeFlow p) =>
        typeof(PipeFlow).GetField("flowCoroutine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p) != null;

    // a pipe whose flow lasts flowTime s (an Inspector value)
    static PipeFlow Pipe(Transform parent, float flowTime)
    {
        // FlowTime is set right after AddComponent, so callers that want it read on activation
        // must add the pipe while its parent is inactive.
        PipeFlow pipe = Child(parent, "Pipe").AddComponent<PipeFlow>();
        pipe.FlowTime = flowTime;
        return pipe;
    }

    static void Hold(KeyCode key, int frames)
    {
        // The key is released after the frames run, so later frames see it up.
        EngineHost.HoldKey(key, true);
        EngineHost.Run(frames);
        EngineHost.HoldKey(key, false);
    }

    [Fact]
    public void ForkCarDrivenByKeysFlattensTheGroundAndCarriesOffTreesAndStones()
    {
        GameRun.Restart();
        var car = new GameObject("ForkCar");
        car.AddComponent<Rigidbody>();
        ForkCar fork = car.AddComponent<ForkCar>();
        fork.isPlayerCtrl = true;
        fork.childsRoot = Child(car.transform, "Childs").transform;
        fork.cubeEffect = Child(car.transform, "CubeEffect").AddComponent<ParticleSystem>();
        GameObject blade = Child(car.transform, "Blade");
        // The blade sits 1.5 ahead of the car, so the car at z 10 puts it over the stone at 11.
        blade.transform.localPosition = new Vector3(0, 0, 1.5f);
        blade.AddComponent<MeshFilter>().mesh = Cube(Vector3.zero, new Vector3(2, 1, 1));
        blade.AddComponent<MeshRenderer>();
        blade.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        blade.AddComponent<ForkCarDetect>();
        // uneven ground along the car's way (z 3..7), and one vertex off it
        var verts = new List<Vector3> { new Vector3(5, 0, 5) };
        // There are 81 pairs at x ±0.5 from z 3 to 7 in steps of 0.05, all within the blade's
        // width of 2.
        for (int i = 0; i <= 80; i++) { verts.Add(new Vector3(-0.5f, 0, 3 + i * 0.05f)); verts.Add(new Vector3(0.5f, 0, 3 + i * 0.05f)); }
        var ground = new GameObject("Floor") { tag = "UnevenGround" };
        MeshFilter groundMesh = ground.AddComponent<MeshFilter>();
        groundMesh.mesh = MeshOf(verts.ToArray());
        ground.AddComponent<MeshCollider>();
        ground.AddComponent<FloorDetect>();
        FloorTreeCom tree = Solid("Tree", new Vector3(0, 0, 9), "Tree").AddComponent<FloorTreeCom>();
        FloorStoneCom stone = Solid("Stone", new Vector3(0, 0, 11), "Stone").AddComponent<FloorStoneCom>();

        // W stays held for 100 frames in all; after 40 of them the cube effect must already play.
        EngineHost.HoldKey(KeyCode.W, true);
        EngineHost.Run(40);
        Assert.True(fork.cubeEffect.isPlaying);
        EngineHost.Run(60);
        EngineHost.HoldKey(KeyCode.W, false);
        Assert.InRange(car.transform.position.z, 9.9f, 10.1f);
        Vector3[] pressed = groundMesh.mesh.vertices;
        Assert.Equal(0, pressed[0].y);
        // Every vertex the blade passed over must be pressed down to -20, while index 0 is left
        // alone.
        Assert.All(pressed[1..], v => Assert.Equal(-20, v.y));
        Assert.Same(fork.childsRoot, tree.transform.parent);
        Assert.Same(fork.childsRoot, stone.transform.parent);
        // Unity's overloaded == reports destroyed objects as null, so both items must be gone
        // within 1.5 s of being picked up.
        Wait(1.5f);
        Assert.True(tree == null && stone == null);
        Assert.False(fork.cubeEffect.isPlaying);

        Hold(KeyCode.E, 30);
        // Holding E for 30 frames must turn the car to a yaw of 30 degrees.
        Assert.Equal(30f, car.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void PileCarsDriveTheirPilesDownByStrikesOnTheirOwnOrByKey()
    {
        GameRun.Restart();
        // Each car gets its own pile at x, with a mesh spanning y 0 to 4, and its hammer at y 6
        // above that pile.
        PileCar Car(float x, bool auto)
        {
            var pile = new GameObject("Pile");
            pile.transform.position = new Vector3(x, 0, 0);
            pile.AddComponent<MeshFilter>().mesh = Cube(new Vector3(0, 2, 0), new Vector3(1, 4, 1));
            pile.AddComponent<MeshRenderer>();
            var go = new GameObject("PileCar");
            PileCar car = go.AddComponent<PileCar>();
            car.isPlayerCtrl = !auto;
            car.targetPile = pile.AddComponent<FloorPileCom>();
            car.ImpactMachinery = Child(go.transform, "Impact").transform;
            car.ImpactMachinery.position = new Vector3(x, 6, 0);
            Child(car.ImpactMachinery, "PunchEffect", false);
            car.LeftPipe = Child(go.transform, "LeftPipe").transform;
            car.RightPipe = Child(go.transform, "RightPipe").transform;
            return car;
        }
        // The automatic car is at x 0 and the key-driven one at x 5, so each strikes only its own
        // pile.
        PileCar auto = Car(0, true), byKey = Car(5, false);

        // A short Q press must yield exactly one strike on the key-driven car, lowering its pile
        // by 0.2.
        Hold(KeyCode.Q, 3);
        Wait(0.6f);
        Assert.NotNull(GameObject.Find("PunchEffect(Clone)"));
        Wait(0.5f);
        Assert.Equal(1, byKey.CurImpactTimes);
        Assert.Equal(-0.2f, byKey.targetPile.transform.position.y, 3);
        Assert.True(byKey.isPlayerCtrl);
        // At 10.7 s in all, the automatic car has made 10 strikes, so its pile is at 10 × -0.2 =
        // -2. The hammer must be back at 6 and the pipes at ±50 (310 = -50), while the key-driven
        // car is still at one strike.
        Wait(9.6f);
        Assert.Equal(10, auto.CurImpactTimes);
        Assert.Equal(-2f, auto.targetPile.transform.position.y, 3);
        Assert.Equal(6f, auto.ImpactMachinery.position.y, 3);
        Assert.Equal(50f, auto.LeftPipe.localEulerAngles.y, 1);
        Assert.Equal(310f, auto.RightPipe.localEulerAngles.y, 1);
        Assert.Equal(1, byKey.CurImpactTimes);
    }

    [Fact]
    public void MixerAndPumpCarsPourCementOverTheRebar()
    {
        GameRun.Restart();
        // The mixer car is only created; nothing later reads it.
        new GameObject("MixerCar").AddComponent<MixerCar>();
        var pump = new GameObject("PumpCar");
        pump.AddComponent<PumpCar>();
        GameObject hose = Child(pump.transform, "LineRender");
        LineRenderer line = hose.AddComponent<LineRenderer>();
        var man = new GameObject("ConstructionMan");
        man.transform.position = new Vector3(4, 0, 0);
        GameObject hand = Child(man.transform, "RightHand");
        GameObject cement = Child(hand.transform, "Cement");
        cement.AddComponent<ParticleSystem>();
        CementEffectDetect detect = cement.AddComponent<CementEffectDetect>();
        ConstructionManCom worker = man.AddComponent<ConstructionManCom>();
        worker.LineRender = hose.transform;
        worker.RightHandTransform = hand.transform;
        var rebar = new GameObject("GangJin01");
        Transform poured = Child(rebar.transform, "Cement").transform;
        // The poured cement starts at half height.
        poured.localScale = new Vector3(1, 0.5f, 1);
        var wall = new GameObject("Wall");

        EngineHost.Step(1f / 60);
        // A single frame must be enough for the hose line to get its 8 points.
        Assert.Equal(8, line.positionCount);
        worker.ChangeCementEffect(true);
        Assert.True(worker.cementEffect.isPlaying);
        // Unity's particle collisions are not simulated: each hit is delivered as its message
        MethodInfo hit = typeof(CementEffectDetect).GetMethod("OnParticleCollision", BindingFlags.NonPublic | BindingFlags.Instance);
        // These 60 hits alternate, so 30 land on the rebar and 30 on the wall. Going from 0.5 to
        // 0.8 means each rebar hit adds 0.01 and wall hits add nothing.
        for (int i = 0; i < 60; i++) hit.Invoke(detect, new object[] { i % 2 == 0 ? rebar : wall });
        Assert.Equal(0.8f, poured.localScale.y, 3);
        // Forty more rebar hits would reach 1.2 without a limit; the range asserts that growth
        // stops at about 1.
        for (int i = 0; i < 40; i++) hit.Invoke(detect, new object[] { rebar });
        Assert.InRange(poured.localScale.y, 1f, 1.011f);
        worker.ChangeCementEffect(false);
        Assert.False(worker.cementEffect.isPlaying);
    }

    [Fact]
    public void OilDiggerPumpsAndTheOilCarDrivesToTheStationAndBack()
    {
        GameRun.Restart();
        OilDigger digger = new GameObject("OilDigger").AddComponent<OilDigger>();
        PipeFlow dig = digger.PipeFlow = Pipe(digger.transform, 10);
        var station = new GameObject("GasStationTank");
        // The station stays inactive while its fields are set, because Unity runs Awake only when
        // the object becomes active, so the component then sees its pipe and gasPipe.
        station.SetActive(false);
        GasStationTankCom tank = station.AddComponent<GasStationTankCom>();
        tank.PipeFlow = Pipe(station.transform, 1);
        tank.gasPipe = Child(station.transform, "GasPipe");
        station.SetActive(true);
        var car = new GameObject("OilTransCar");
        Vector3 origin = new Vector3(20, -0.11f, -24.2f);
        car.transform.position = origin;
        car.AddComponent<OilTransCarCom>();
        Vector3 atStation = default;
        // The listener records where the car stands at the moment the tank starts taking oil.
        EvtDispatcher.AddListener(Events.OnGasTankGetOil, a => atStation = car.transform.position);

        // For the first 2.9 s the car stays put and the digger does not pump.
        Wait(2.9f);
        Assert.Equal(origin, car.transform.position);
        Assert.False(Flowing(dig));
        Wait(4.6f);   // 7.5 s
        Assert.True(Flowing(dig));
        Assert.NotEqual(origin, car.transform.position);
        Wait(4f);     // 11.5 s: stopped after 4 s though its flow lasts 10
        Assert.False(Flowing(dig));
        Wait(5f);     // 16.5 s
        Assert.True(Flowing(dig));
        Wait(17f);    // 33.5 s: at the station, the tank filling it
        // The car must reach the station within 0.01 of this point and stay there while the tank
        // fills.
        Assert.InRange((atStation - new Vector3(1.267898f, -0.1102824f, -19.5f)).magnitude, 0f, 0.01f);
        Assert.Equal(atStation, car.transform.position);
        Wait(8.5f);   // the tank done and the car off
        Assert.NotEqual(atStation, car.transform.position);
        Wait(30f);
        // After 30 more seconds on its way back, the car must be at this point.
        Assert.Equal(15.51f, car.transform.position.x, 2);
        Assert.Equal(-31.52f, car.transform.position.z, 2);
        Wait(3.1f);   // back at its start and off again
        // The car must be near its start but not on it, because it has already set off again.
        Assert.InRange((car.transform.position - origin).magnitude, 0.3f, 2.5f);
    }

    [Fact]
    public void TanksTakeOilFromTheCarAndTheStorageTankEmptiesOnItsCycle()
    {
        GameRun.Restart();
        var station = new GameObject("GasStationTank");
        station.SetActive(false);
        GasStationTankCom tank = station.AddComponent<GasStationTankCom>();
        tank.PipeFlow = Pipe(station.transform, 10);
        tank.gasPipe = Child(station.transform, "GasPipe");
        // The pipe's x scale of 0 lets the test see it grow to 2 and shrink back.
        tank.gasPipe.transform.localScale = new Vector3(0, 2, 2);
        station.SetActive(true);
        var storage = new GameObject("StorageTank");
        storage.SetActive(false);
        StorageTankCom store = storage.AddComponent<StorageTankCom>();
        store.PipeFlow = Pipe(storage.transform, 20);
        storage.SetActive(true);
        int carSentOff = 0;
        EvtDispatcher.AddListener(Events.OnGasTankGetOilEnd, a => carSentOff++);

        EvtDispatcher.Trigger(Events.OnGasTankGetOil);   // as the oil car arriving
        Wait(2.1f);
        // About 2.1 s after the car arrives, the pipe has grown to full scale and the tank is
        // filling.
        Assert.Equal(Vector3.one * 2, tank.gasPipe.transform.localScale);
        Assert.True(Flowing(tank.PipeFlow));
        Wait(3f);
        // By 5.1 s the flow has stopped even though FlowTime is 10, and the car is not yet sent
        // off.
        Assert.False(Flowing(tank.PipeFlow));
        Assert.Equal(0, carSentOff);
        Wait(3f);
        Assert.Equal(new Vector3(0, 2, 2), tank.gasPipe.transform.localScale);
        // By 8.1 s the pipe has shrunk back and OnGasTankGetOilEnd has fired exactly once.
        Assert.Equal(1, carSentOff);
        Wait(32.3f);  // 40.4 s
        // The storage tank's flow runs at 40.4 s and has stopped 10 s later, despite its FlowTime
        // of 20.
        Assert.True(Flowing(store.PipeFlow));
        Wait(10f);
        Assert.False(Flowing(store.PipeFlow));
    }

    [Fact]
    public void InputControllerMovesTheCameraByGesturesAndRaisesBonusTaps()
    {
        GameRun.Restart();
        EngineHost.SetScreen(720, 1280);
        Transform rig = new GameObject("CameraRoot").transform;
        // Raised 10 and back 10 with a 45-degree pitch, the camera's center ray meets the ground
        // at the origin, where the bonus box stands.
        rig.position = new Vector3(0, 10, -10);
        GameObject camGo = Child(rig, "Main Camera");
        camGo.tag = "MainCamera";
        camGo.transform.localEulerAngles = new Vector3(45, 0, 0);
        Camera cam = camGo.AddComponent<Camera>();
        new GameObject("InputController").AddComponent<InputController>();
        GameObject bonus = Solid("VipYacht", Vector3.zero);
        var raised = new List<Events>();
        var taps = new Dictionary<string, Events> { ["VipYacht"] = Events.OnClickVipBonus, ["SpeedBonusBox"] = Events.OnClickBoostBonus,
            ["CrabBonusBox"] = Events.OnClickCrabBonus, ["SubmarineBonusBox"] = Events.OnClickSubmarineBonus };
        foreach (Events e in taps.Values) EvtDispatcher.AddListener(e, a => raised.Add(e));
        // The box is renamed before each tap, so one collider stands in for all four bonus kinds.
        foreach (string name in taps.Keys)
        {
            bonus.name = name;
            EngineHost.TapGesture(new Vector2(360, 640));
            EngineHost.Run(2);
        }
        // The raised events must equal the dictionary values in enumeration order, so each tap
        // raised its own event once and no other.
        Assert.Equal(taps.Values, raised);

        EngineHost.TwoFingerGesture(50, 0);
        Assert.InRange(cam.fieldOfView, 42f, 46f);
        // A large negative pinch must clamp the field of view at 80.
        EngineHost.TwoFingerGesture(-1000, 0);
        Assert.Equal(80f, cam.fieldOfView);
        EngineHost.TwoFingerGesture(0, 600);
        Assert.InRange(rig.eulerAngles.y, 0.3f, 0.6f);

        int swipes = 0;
        EvtDispatcher.AddListener(Events.OnSwipe, a => swipes++);
        // A 200-pixel swipe to the left over 20 frames must move the rig 1 to 4 units along +x and
        // raise OnSwipe.
        EngineHost.SwipeGesture(new Vector2(360, 640), new Vector2(160, 640), 20);
        Assert.InRange(rig.position.x, 1f, 4f);
        Assert.True(swipes > 0);
    }

    [Fact]
    public void ToolsDragObjectsAimTheLaserAndMeasureOutlines()
    {
        GameRun.Restart();
        EngineHost.SetScreen(720, 1280);
        GameObject camGo = new GameObject("Main Camera") { tag = "MainCamera" };
        camGo.transform.position = new Vector3(0, 10, 0);
        // Looking straight down from y 10, the screen center lands on the crate at the origin.
        camGo.transform.localEulerAngles = new Vector3(90, 0, 0);
        camGo.AddComponent<Camera>();
        new GameObject("MousePosHandle").AddComponent<MousePosHandle>();
        GameObject crate = Solid("Crate", Vector3.zero);
        EngineHost.SwipeGesture(new Vector2(360, 640), new Vector2(560, 640), 10);
        Assert.True(crate.transform.position.x > 1f);
        Vector3 dropped = crate.transform.position;
        // A tap far from the crate must leave it where the drag dropped it.
        EngineHost.TapWorld(new Vector2(100, 100));
        EngineHost.Run(3);
        Assert.Equal(dropped, crate.transform.position);

        XLine laser = new GameObject("XLine").AddComponent<XLine>();
        laser.transform.position = new Vector3(20, 0, -5);
        laser.Line = new GameObject("Line");
        laser.FXef = new GameObject("FX");
        Solid("Target", new Vector3(20, 0, 0));
        EngineHost.Step(1f / 60);
        // The laser faces +z, so it hits the target's near face at z -0.5, 4.5 away; that distance
        // becomes the line's y scale and the hit point the FX position.
        Assert.Equal(new Vector3(0.5f, 4.5f, 0.5f), laser.Line.transform.localScale);
        Assert.Equal(new Vector3(20, 0, -0.5f), laser.FXef.transform.position);
        laser.transform.localEulerAngles = new Vector3(0, 180, 0);
        EngineHost.Step(1f / 60);
        // Turned away from the target, the line has nothing to hit, so it must stretch to 500 and
        // the FX must be hidden.
        Assert.Equal(500, laser.Line.transform.localScale.y);
        Assert.False(laser.FXef.activeSelf);

        Vector3[] outline = { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 2), new Vector3(0, 0, 2) };
        // The 4 by 2 rectangle in x and z has both center and centroid at (2, 1), with z as the
        // Vector2's second component.
        Assert.Equal(new Vector2(2, 1), GetCenterPointFunction.GetCenterPoint(outline));
        Assert.Equal(new Vector2(2, 1), GetCenterPointFunction.GetCenterOfGravityPoint(outline));
        // A point at a corner counts as inside and y is ignored, while x 4.1 is just outside.
        Assert.True(GetCenterPointFunction.GetPointInArea(new Vector3(4, 5, 2), outline));
        Assert.False(GetCenterPointFunction.GetPointInArea(new Vector3(4.1f, 0, 1), outline));
    }
}
