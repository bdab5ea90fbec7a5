/*
 * Drives renovation scenes through the engine host and checks three things: the dismantle stages,
 * one worker smashing furniture, and the test panel's buttons. Open resets the run, stores an item
 * builder in the static `furnish` and installs House as the scene builder, then loads the scene
 * and steps one frame. House lays out the joystick, the player, the two carry roots and the level
 * root, and runs `furnish` once before clearing it. Item places a collider-and-renderer object
 * under the house. Each test then advances time with Wait and reads flags on BaseGameController
 * and on the worker found by type.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// The house renovation leftover: BaseGameController's dismantle flow, its workers, TestMainGamePanel.
public class RenovationTests
{
    /// <summary>
    /// Set by Open and used by House on the next three-character scene load. It is cleared there,
    /// so scenes loaded later in the same test, such as the one after NextBtn, come up with an
    /// empty house.
    /// </summary>
    static System.Action<Transform> furnish;
    /// <summary>
    /// Player of the most recently built renovation scene. The panel test reads it after taps to
    /// check that buying shows it and selling hides it.
    /// </summary>
    static PlayerCtrl player;

    // a renovation scene S11..S20 as the engine holds it: joystick, player, the roots workers carry to, the
    // items `furnish` puts in, the level root with BaseGameController
    static void House(string name)
    {
        // Only three-character names such as "S12" are built here. Anything else, for example
        // "S102", goes to the default level builder.
        if (name.Length != 3) { Scenes.Build(name); return; }
        new GameObject("Joystick").AddComponent<ETCJoystick>();
        player = new GameObject("Player").AddComponent<PlayerCtrl>();
        // The two carry roots sit at x = -4 and x = 4. The dismantle test expects the sofa to end
        // within 1.5 of (-4, 0, 0).
        new GameObject("RecycleFurnitureRoot").transform.position = new Vector3(-4, 0, 0);
        new GameObject("FurnitureInstallRoot").transform.position = new Vector3(4, 0, 0);
        GameObject house = new GameObject("House");
        // The null-conditional call lets a scene loaded without a builder still get an empty
        // House.
        furnish?.Invoke(house.transform);
        furnish = null;   // the first scene only
        // The level root is added last, after the house and roots exist. Its name is the scene
        // name, which the panel test reads to tell which scene is loaded.
        new GameObject(name).AddComponent<BaseGameController>();
    }

    /// <summary>
    /// Parts become children stacked 0.5 apart in local y, so parts "bottom", "middle", "top" sit
    /// at 0, 0.5 and 1. T is added only after the transform and children are in place, and it is
    /// returned.
    /// </summary>
    static T Item<T>(Transform house, string name, float x, float z, params string[] parts) where T : Component
    {
        GameObject go = new GameObject(name, typeof(BoxCollider), typeof(MeshRenderer));
        go.transform.SetParent(house);
        go.transform.position = new Vector3(x, 0, z);
        for (int i = 0; i < parts.Length; i++)
            Child(go.transform, parts[i]).transform.localPosition = new Vector3(0, i * 0.5f, 0);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The order matters: the managers are started and data loaded first, and `furnish`, the
    /// builder and SceneName are set before LoadScene so that House sees them. The single 1/60 s
    /// step lets the scene build, so FindObjectOfType can return its controller.
    /// </summary>
    static BaseGameController Open(string scene, System.Action<Transform> items)
    {
        GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        furnish = items;
        EngineHost.SceneBuilder = House;
        AppStatic.SceneName = scene;
        Wait(1);   // a scene loads seconds into a run: the controller's first check comes before a worker's first ask
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        EngineHost.Step(1f / 60);
        return Object.FindObjectOfType<BaseGameController>();
    }

    /// <summary>
    /// Returns whichever NewWorkerCom Unity finds first. The tests only hold one worker's item or
    /// tools against it.
    /// </summary>
    static NewWorkerCom Worker => Object.FindObjectOfType<NewWorkerCom>();

    /// <summary>
    /// Loads S12 eight times with four recycle items, two floors and a tile. Each stage is polled
    /// in 0.5 s steps up to a cap (30 steps is 15 s, 20 steps is 10 s), and the assertions after
    /// each loop catch a stage that never finished.
    /// </summary>
    [Fact]
    public void TheDismantleFlowMovesFromStageToStageAsTheItemsFinish()
    {
        for (int round = 0; round < 8; round++)   // WorkerCount's two workers, eight fresh runs
        {
            FloorItemCom[] floors = null;
            CeramicTileItemCom tile = null;
            BaseGameController game = Open("S12", h =>
            {
                Item<FurnitureRecycleItemCom>(h, "Sofa", 2, 2);
                Item<FurnitureRecycleItemCom>(h, "Chair", 1, 2);   // nearer: its worker asks for work while the sofa's is putting it down
                Item<FurnitureRecycleItemCom>(h, "Table", 3, 0);
                Item<FurnitureRecycleItemCom>(h, "Lamp", 0, 3);
                floors = new[] { Item<FloorItemCom>(h, "Floor1", 0, -2), Item<FloorItemCom>(h, "Floor2", 1, -2) };
                tile = Item<CeramicTileItemCom>(h, "Tile", 1, 3, "a", "b");
            });
            // Opening S12 leaves AppStatic.SceneName at "S13", the scene that follows it.
            Assert.Equal("S13", AppStatic.SceneName);
            Assert.NotNull(Mgr.uiMgr.Get<TestMainGamePanel>());
            Wait(1.2f);   // stages without items are over at the first check
            Assert.True(game.isFurnitureSmashItemFinish && game.isWallpaperItemFinish && game.isFurnitureInstallItemFinish);
            Assert.False(game.isFurnitureRecycleItemFinish);
            Assert.Equal("Sofa", Worker.currentItem.name);

            for (int i = 0; i < 30 && !game.isFurnitureRecycleItemFinish; i++) Wait(0.5f);
            Assert.False(GameObject.Find("RecycleFurnitureRoot"));   // hidden at the end of the carrying stage
            Assert.True((GameObject.Find("Sofa").transform.position - new Vector3(-4, 0, 0)).magnitude < 1.5f);
            Assert.False(game.isFloorItemFinish);

            for (int i = 0; i < 20 && !game.isFloorItemFinish; i++) Wait(0.5f);
            // Every floor item is expected on the "Wall" layer once the floor stage ends.
            Assert.All(floors, f => Assert.Equal(LayerMask.NameToLayer("Wall"), f.gameObject.layer));
            Assert.True(Worker.Spade.activeSelf);
            Assert.False(game.isCeramicTileItemFinish);

            for (int i = 0; i < 20 && !game.isCeramicTileItemFinish; i++) Wait(0.5f);
            Assert.True(game.isCeramicTileItemFinish);
            // Each child of the tile gets a Rigidbody when the tile stage ends, and a "MoneyCoin"
            // object appears.
            Assert.All(tile.childs, c => Assert.NotNull(c.GetComponent<Rigidbody>()));
            Assert.NotNull(GameObject.Find("MoneyCoin"));
        }
    }

    /// <summary>
    /// Timing in S14: by 1.5 s the worker has claimed the cupboard, and within 5 s more the hammer
    /// shows. From there, 1.6 s frees only the top part and 1.5 s more finishes it with solid
    /// parts, its box collider off and smoke. After 1.1 s more the stage flag is set and the worker
    /// waits with no item.
    /// </summary>
    [Fact]
    public void AWorkerSmashesAPieceOfFurnitureInThreeBlows()
    {
        FurnitureSmashItemCom cupboard = null;
        BaseGameController game = Open("S14", h =>
        {
            cupboard = Item<FurnitureSmashItemCom>(h, "Cupboard", 3, 1, "bottom", "middle", "top");
            // Each part gets a trigger MeshCollider so the test can see them turned into solid
            // colliders when the cupboard breaks.
            foreach (Transform part in cupboard.transform) part.gameObject.AddComponent<MeshCollider>().isTrigger = true;
        });
        Wait(1.5f);
        NewWorkerCom worker = Worker;
        Assert.Same(cupboard, worker.currentItem);
        Assert.True(cupboard.GetInWork());
        for (int i = 0; i < 10 && !worker.Hammer.activeSelf; i++) Wait(0.5f);
        Assert.True((worker.transform.position - cupboard.transform.position).magnitude < 0.5f);
        Assert.IsType<WorkerCleanWork>(worker.GetCurrentState());

        Wait(1.6f);   // the first blow knocks nothing off; the second the top third
        Assert.NotNull(cupboard.transform.Find("top").GetComponent<Rigidbody>());
        Assert.Null(cupboard.transform.Find("bottom").GetComponent<Rigidbody>());
        Assert.False(cupboard.GetFinish());
        Wait(1.5f);
        foreach (Transform part in cupboard.transform)
            Assert.False(part.GetComponent<MeshCollider>().isTrigger);
        Assert.True(cupboard.GetFinish());
        Assert.False(cupboard.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(GameObject.Find("BuildSmoke"));
        Wait(1.1f);
        Assert.True(game.isFurnitureSmashItemFinish);
        Assert.IsType<WorkerWaitToClean>(worker.GetCurrentState());
        Assert.Null(worker.currentItem);
    }

    /// <summary>
    /// Tap takes the path from UIRoot, while Shown starts below UIRoot and so appends the path
    /// without that prefix.
    /// </summary>
    const string Panel = "UIRoot/TestMainGamePanel/";

    static void Tap(string path) => GameRun.Tap(Panel + path);

    /// <summary>
    /// Transform.Find also reaches inactive objects, which GameObject.Find does not.
    /// activeInHierarchy counts a child of a hidden parent as hidden.
    /// </summary>
    static bool Shown(string path) => GameObject.Find("UIRoot").transform.Find("TestMainGamePanel/" + path).gameObject.activeInHierarchy;

    // S11 of the house: a door, a TV stand with three TVs, a cockroach in its corner area; the player's swatter.
    // PlayerCtrl has no behaviour in src, so the test moves the player itself.
    static void Room(Transform h)
    {
        GameObject door = Child(h, "Door");
        // The door is registered on HouseColliderCom. After the recycle button is tapped,
        // "House/Door" is expected to be gone.
        h.gameObject.AddComponent<HouseColliderCom>().door1 = door;
        TVTestCom tv = Child(h, "TVStand").AddComponent<BoxCollider>().gameObject.AddComponent<TVTestCom>();
        // Child returns the deepest object, "Screen", so its parent is the TV itself.
        tv.TV1 = Child(tv.transform, "TV1/Screen").transform.parent;
        tv.TV2 = Child(tv.transform, "TV2/Screen").transform.parent;
        tv.TV3 = Child(tv.transform, "TV3/Screen").transform.parent;
        // TV2's screen starts at zero scale. Choosing TV two is expected to bring it to one and
        // shrink TV1's screen to zero.
        tv.TV2.GetChild(0).localScale = Vector3.zero;
        Transform area = Child(h, "Cockroaches/Kitchen").transform;
        // The four corners go to (0,0,0), (2,0,0), (0,0,2) and (2,0,2): i % 2 * 2 gives 0, 2, 0, 2
        // and i / 2 * 2 gives 0, 0, 2, 2.
        for (int i = 0; i < 4; i++) Child(area, "Corner" + i).transform.position = new Vector3(i % 2 * 2, 0, i / 2 * 2);
        GameObject bug = Child(area, "Cockroach");
        bug.AddComponent<BoxCollider>().isTrigger = true;
        bug.AddComponent<Animation>();
        bug.AddComponent<RandomFastMoveItemCom>();
        area.parent.gameObject.AddComponent<RandomFastMove>();
        // The swatter is found by the "Player" name, so House must have built the player first.
        // Its 6 by 2 by 6 kinematic box reaches well past the 2 by 2 corner area.
        GameObject swatter = Child(GameObject.Find("Player").transform, "PlayerCockroach");
        swatter.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        swatter.AddComponent<Rigidbody>().isKinematic = true;
        // At x = 30 the swatter is far from the cockroach. Later the test moves the player to (1,
        // 0, 1), the middle of the corners.
        GameObject.Find("Player").transform.position = new Vector3(30, 0, 0);
    }

    [Fact]
    public void TheTestPanelsButtonsBuyChooseAWorkAndAModelAndGoToTheNextScene()
    {
        BaseGameController game = Open("S11", Room);
        ETCJoystick joystick = Object.FindObjectOfType<ETCJoystick>();
        // The player and joystick start off and are turned on only by BuyBtn.
        Assert.False(player.gameObject.activeSelf);
        Assert.False(joystick.enabled);
        Assert.False(Shown("Down/FurnitureRecycleBtn"));
        Tap("BuyBtn");
        Assert.True(player.gameObject.activeSelf && joystick.enabled);
        Assert.False(Shown("BuyBtn"));

        EvtDispatcher.Trigger(Events.OnTriggerRoom, 5);   // raised by the renovation player's room triggers (not in src)
        Tap("Down/FurnitureRecycleBtn");
        Assert.False(GameObject.Find("House/Door"));
        Assert.False(Shown("Down/FurnitureRecycleBtn"));

        EvtDispatcher.Trigger(Events.OnTriggerTV, 1);     // the player at the TV stand (not in src)
        Assert.True(Shown("Choose/TVOneBtn/Tick"));
        Tap("Choose/TVTwoBtn");
        Wait(1.1f);
        Assert.True(Shown("Choose/TVTwoBtn/Tick") && !Shown("Choose/TVOneBtn/Tick"));
        Assert.Equal(Vector3.one, GameObject.Find("House/TVStand/TV2/Screen").transform.localScale);
        Assert.Equal(Vector3.zero, GameObject.Find("House/TVStand/TV1/Screen").transform.localScale);
        Assert.NotNull(GameObject.Find("BuildSmoke1"));

        Assert.False(Shown("NextBtn"));
        player.transform.position = new Vector3(1, 0, 1);   // the swatter comes down on the cockroach
        Wait(1.2f);
        Assert.True(Object.FindObjectOfType<RandomFastMoveItemCom>().isDeath);
        Assert.True(Shown("NextBtn"));
        Tap("NextBtn");
        Wait(3);
        // The S11 controller compares false once NextBtn's scene change has destroyed it.
        Assert.False(game);
        Assert.Equal("S12", Object.FindObjectOfType<BaseGameController>().name);
        Assert.Equal("S13", AppStatic.SceneName);
        Assert.True(player.gameObject.activeSelf);

        // From S13, the Show/S20 button loads S20, where SaleBtn shows. Selling hides the player
        // and sets SceneName back to "S11".
        Tap("Show/S20");
        Wait(3);
        Assert.True(Shown("SaleBtn"));
        Tap("SaleBtn");
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal("S11", AppStatic.SceneName);
    }
}
