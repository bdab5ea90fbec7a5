// What the engine's scenes hold, for the host: only the root objects that the game's own code looks
// up when a scene opens (no level art, no machines).
using UnityEngine;

public static class Scenes
{
    // The boot scene: S0, and beside it the billing listener (GamePayListenerCom, which sets
    // IAPListenerCom.inst for the shop panels and settings' restore).
    public static void Boot()
    {
        new GameObject("S0").AddComponent<S0>();
        new GameObject("GamePayListener").AddComponent<GamePayListenerCom>();
    }

    // The start is over: the main panel is up and the loading panel gone.
    public static bool MainPanelShown() =>
        Mgr.uiMgr != null && Mgr.uiMgr.IsInited() && Mgr.uiMgr.Get<MainGamePanel>() != null && Mgr.uiMgr.Get<LoadingPanel>() == null;

    public static void Build(string name)
    {
        if (name == "S1")
        {
            new GameObject("S1").AddComponent<S1>();
        }
        else if (name.StartsWith("S10"))
        {
            BuildLevel(name);
        }
    }

    // A level scene S101..S106: the level root with BaseIncGameController and the box templates it is
    // wired to, the first zone and the tech table, the truck, the player steered by the joystick with its
    // animator and box stack, and the main camera following it.
    static void BuildLevel(string name)
    {
        GameObject joystick = new GameObject("Joystick");
        joystick.AddComponent<ETCJoystick>();

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        GameObject boxRoot = new GameObject("BoxRoot");
        boxRoot.transform.SetParent(player.transform);
        boxRoot.transform.localPosition = new Vector3(0, 1.2f, -0.45f);
        BasePlayerCtrl ctrl = player.AddComponent<BasePlayerCtrl>();
        ctrl.joyStick = joystick.GetComponent<ETCJoystick>();
        ctrl.anim = player.AddComponent<Animator>();
        ctrl.BoxRoot = boxRoot.transform;

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>().follow_offset = new Vector3(0, 12, -9);

        GameObject level = new GameObject(name);
        BuildTruck(level.transform, ctrl);
        // the level's first zone: 8 milk open the milk machine and the tech table; once open, it shows them
        // and the truck at each start
        StartOpenMilkUse start = Zone<StartOpenMilkUse>(new Vector3(-20, 0, -10), level.transform);
        start.MilkMachiem = Child(level.transform, "MilkMachiem").gameObject;
        start.MilkMachiem.SetActive(false);
        start.WorkTable = Zone<WorkTableUse>(new Vector3(10, 0, -20), level.transform, false, "yuanjiao").gameObject;
        new GameObject("BaseBoxRoot").transform.SetParent(level.transform);
        GameObject sceneRoot = new GameObject("SceneRoot");
        sceneRoot.transform.SetParent(level.transform);
        new GameObject("StartMilkBox").transform.SetParent(sceneRoot.transform);
        BaseIncGameController controller = level.AddComponent<BaseIncGameController>();
        controller.SceneRoot = sceneRoot.transform;
        controller.BaseBox = Resources.Load<GameObject>("Prefab/BaseBox");
        controller.PackageBox = Resources.Load<GameObject>("Prefab/PackageBox");
        controller.CheeseBox = Resources.Load<GameObject>("Prefab/CheeseBox");
    }

    // The truck the level's goods go on (TruckUse, found by name, shown by BaseIncGameController), away from
    // the player's start: its zone, the truck with the bed the player stacks on, and the shop worker who comes
    // once the truck is over, with the zone he buys in.
    static void BuildTruck(Transform level, BasePlayerCtrl player)
    {
        Transform truck = Child(level, "Truck");
        truck.position = new Vector3(-23, 0, -20);
        foreach (string part in new[] { "polySurface9056", "MoveMiddlePos", "MovePos", "MoneyRoot" }) Child(truck, part);
        truck.Find("MoneyRoot").gameObject.SetActive(false);
        player.truck = Child(truck, "Bed");
        for (int i = 0; i < 45; i++) Child(player.truck, "Slot" + i);
        Zone<TruckUse>(new Vector3(-20, 0, -20), level, true, "yuanjiao (1)").truck = truck;

        Transform worker = Child(level, "ShopWorkerCom/ShopWom");
        worker.gameObject.SetActive(false);
        worker.gameObject.AddComponent<Animator>();
        worker.gameObject.AddComponent<PlayerAnimCom>();
        Child(worker, "Pos/P0").position = new Vector3(-20, 0, -17);
        Zone<ShopWorkerUse>(new Vector3(-20, 0, -17), Child(level, "ShopWorkerCom"), false);
    }

    // A zone of the level: its object, named as its class, at pos under parent, shut when not active,
    // with the trigger the player walks into and the children its code finds.
    public static T Zone<T>(Vector3 pos, Transform parent = null, bool active = true, params string[] children) where T : UseResourse
    {
        GameObject zone = new GameObject(typeof(T).Name);
        zone.SetActive(active);
        zone.transform.SetParent(parent);
        zone.transform.position = pos;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string c in children) Child(zone.transform, c);
        return zone.AddComponent<T>();
    }

    // the object at path under parent, made where missing
    static Transform Child(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform t = parent.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                t.SetParent(parent, false);
            }
            parent = t;
        }
        return parent;
    }
}
