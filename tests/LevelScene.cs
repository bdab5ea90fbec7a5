// Test helper: what world tests do in a level scene: make the objects a component looks up, walk
// the player with the joystick, let game time pass.
using UnityEngine;

static class LevelScene
{
    public static BasePlayerCtrl Player => Object.FindObjectOfType<BasePlayerCtrl>();

    // The object at `path` under parent, made where missing; the last one set active or not.
    public static GameObject Child(Transform parent, string path, bool active = true)
    {
        GameObject go = null;
        foreach (string name in path.Split('/'))
        {
            Transform t = parent ? parent.Find(name) : null;
            go = t ? t.gameObject : new GameObject(name);
            go.transform.SetParent(parent, false);
            parent = go.transform;
        }
        go.SetActive(active);
        return go;
    }

    public static Transform Level => BaseIncGameController.ins.transform;

    // A box the level root's inspector wires for a machine to copy: a hidden template with its trigger.
    public static GameObject Template<T>(string name) where T : BaseBoxCom
    {
        GameObject go = Child(Level, name, false);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    // A milk box: the trigger the player walks into, the renderer and the closed-box child that
    // MilkBoxCom.OnFix swaps.
    public static GameObject MilkBox(Vector3 pos, Transform parent = null)
    {
        GameObject go = new GameObject("BaseBox");
        go.transform.SetParent(parent);
        go.transform.position = pos;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        new GameObject("Fix").transform.SetParent(go.transform, false);
        go.AddComponent<MilkBoxCom>();
        return go;
    }

    // Places for n boxes under a machine, as its model holds them.
    public static Transform Slots(Transform machine, string name, int n, Vector3 local)
    {
        Transform root = Child(machine, name).transform;
        root.localPosition = local;
        for (int i = 0; i < n; i++) Child(root, name + i);
        return root;
    }

    // A path of points along -x under a new child.
    public static Transform Path(Transform parent, string name, int points, Vector3 local)
    {
        Transform path = Child(parent, name).transform;
        path.localPosition = local;
        for (int i = 0; i < points; i++) Child(path, "P" + i).transform.localPosition = new Vector3(-i * 0.5f, 0, 0);
        return path;
    }

    // The joystick held towards pos until the player stands on it, then let go; frames of 1/60 s.
    public static void WalkTo(Vector3 pos)
    {
        BasePlayerCtrl player = Player;
        for (int i = 0; i < 3000; i++)
        {
            Vector3 d = pos - player.transform.position;
            d.y = 0;
            if (d.magnitude < 0.1f) break;
            d = d.magnitude > 1 ? d.normalized : d;
            player.joyStick.axisX.axisValue = d.x;
            player.joyStick.axisY.axisValue = d.z;
            EngineHost.Step(1f / 60);
        }
        player.joyStick.axisX.axisValue = 0;
        player.joyStick.axisY.axisValue = 0;
    }

    public static void Wait(float seconds) => EngineHost.Run((int)(seconds * 60), 1f / 60);
}
