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

    // gestures come from the host: EngineHost.TapGesture, SwipeGesture and TwoFingerGesture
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

        internal static void Raise(string e, Gesture g) => (e switch
        {
            "TouchStart" => On_TouchStart, "TouchUp" => On_TouchUp, "SwipeStart" => On_SwipeStart, "Swipe" => On_Swipe,
            "SwipeEnd" => On_SwipeEnd, "PinchIn" => On_PinchIn, "PinchOut" => On_PinchOut, "PinchEnd" => On_PinchEnd,
            "Twist" => On_Twist, _ => On_TwistEnd
        })?.Invoke(g);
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
