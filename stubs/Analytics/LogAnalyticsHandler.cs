// Stand-in for the analytics service (the tracker that AnalyticsManager's comments name FirebaseHandler): a BaseAnalytics
// tracker that logs each event and level call. It derives from the game's BaseAnalytics, so it is built into the game's
// assembly (src/Assembly-CSharp.csproj), as a tracker script is in Unity.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LogAnalyticsHandler : BaseAnalytics
{
    public override void Event(string s1) => Debug.Log("Analytics: " + s1);

    public override void Event(string s1, Dictionary<string, object> s2) =>
        Debug.Log("Analytics: " + s1 + " {" + string.Join(", ", s2.Select(kv => kv.Key + "=" + kv.Value)) + "}");

    public override void Event(string s1, string s2) => Debug.Log("Analytics: " + s1 + " " + s2);

    public override void LevelStart(int level, int attemptNum) => Debug.Log("Analytics: LevelStart " + level + " attempt " + attemptNum);

    public override void LevelComplete(int level, int attemptNum) => Debug.Log("Analytics: LevelComplete " + level + " attempt " + attemptNum);

    public override void LevelRestart(int level, int attemptNum) => Debug.Log("Analytics: LevelRestart " + level + " attempt " + attemptNum);
}
