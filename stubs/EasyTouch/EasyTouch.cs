// Stand-in for EasyTouch (HedgehogTeam.EasyTouch gesture events) and EasyTouch Controls' ETCJoystick: plain replacements that let the game's code run.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int touchCount;
        public Vector2 position;
        public float deltaPinch, twistAngle;
    }

    // gestures come from the host: EngineHost.TapGesture raises a one-finger touch start and touch up
    public static class EasyTouch
    {
        public static event Action<Gesture> On_TouchStart, On_TouchUp, On_SwipeStart, On_Swipe, On_SwipeEnd,
            On_PinchIn, On_PinchOut, On_PinchEnd, On_Twist, On_TwistEnd;

        internal static void Tap(Vector2 pos)
        {
            var g = new Gesture { touchCount = 1, position = pos };
            On_TouchStart?.Invoke(g);
            On_TouchUp?.Invoke(g);
        }
    }
}

// the stick's position, -1..1 on each axis, set by the host in place of a thumb
public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();

    // a disabled joystick lets go of its stick
    void OnDisable() { axisX.axisValue = 0; axisY.axisValue = 0; }
}

[Serializable]
public class ETCAxis
{
    public float axisValue;
}
