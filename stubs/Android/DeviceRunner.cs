// Stand-in for the phone's own threads (the Java side, the billing service): their answers reach the game's main thread on later frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Hidden runner (like Unity's UnitySendMessage queue): runs each answer once its delay has passed in unscaled time, never in the frame that asked.
    internal sealed class DeviceRunner : MonoBehaviour
    {
        static DeviceRunner inst;
        readonly List<(float at, int frame, Action act)> due = new List<(float, int, Action)>();
        internal readonly HashSet<string> readyAds = new HashSet<string>(); // ad types loaded and not shown since
        internal readonly Dictionary<string, float> showEnds = new Dictionary<string, float>(); // when each type's last ad closes

        // the phone of this game: a fresh game (EngineHost.Reset) gets a new one
        internal static DeviceRunner Get()
        {
            if (inst == null)
            {
                var go = new GameObject("[Device]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<DeviceRunner>();
            }
            return inst;
        }

        internal static void Later(float seconds, Action act) => Get().due.Add((Time.unscaledTime + seconds, Time.frameCount, act));

        void Update()
        {
            foreach (var d in due.ToArray())
                if (Time.unscaledTime >= d.at && Time.frameCount > d.frame && due.Remove(d)) d.act();
        }
    }
}
