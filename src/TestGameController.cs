/*
 * Initialises in Awake, replaces the base Update with an empty one, and advances the stored scene
 * name before announcing the dismantle start.
 */
using UnityEngine;

public class TestGameController : BaseGameController
{
    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected override void Update()
    {
    }

    protected override void Init()
    {
        player = FindObjectOfType<PlayerCtrl>();
        joyStick = FindObjectOfType<ETCJoystick>();
        AddListener();
        FindItem();
        InitUI();

        // Strips every S and adds one, wrapping past 20 back to 11: S7 becomes S8, and S20 becomes
        // S11.
        int n = System.Convert.ToInt32(AppStatic.SceneName.Replace("S","")) + 1;
        if (n > 20)
        {
            n = 11;
        }
        AppStatic.SceneName = "S" + n;

        EvtDispatcher.Trigger(Events.OnDismantleStart);
        isInit = true;
    }

    protected override void InitUI()
    {
    }

}
