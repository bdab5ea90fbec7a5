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
