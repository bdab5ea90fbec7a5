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

    // A level scene S101..S106: the level root with BaseIncGameController, the truck, the player
    // steered by the joystick, and the main camera following it.
    static void BuildLevel(string name)
    {
        GameObject joystick = new GameObject("Joystick");
        joystick.AddComponent<ETCJoystick>();

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<BasePlayerCtrl>().joyStick = joystick.GetComponent<ETCJoystick>();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>().follow_offset = new Vector3(0, 12, -9);

        new GameObject("TruckUse");

        GameObject level = new GameObject(name);
        new GameObject("BaseBoxRoot").transform.SetParent(level.transform);
        GameObject sceneRoot = new GameObject("SceneRoot");
        sceneRoot.transform.SetParent(level.transform);
        new GameObject("StartMilkBox").transform.SetParent(sceneRoot.transform);
        level.AddComponent<BaseIncGameController>().SceneRoot = sceneRoot.transform;
    }
}
