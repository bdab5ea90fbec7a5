/*
 * Fans analytics calls out to every tracker in its list. Event and level calls go only to trackers
 * whose IsInited is true, while tutorial, purchase, level-achieved and rating calls go to all of
 * them. It also holds an install source and campaign, checks whether the screen counts as a
 * tablet, and raises daily reward-video milestone events.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AnalyticsManager : IMgr
{
    /// <summary>
    /// Install source and campaign start as None and empty and change only through SetInstallRef.
    /// </summary>
    private eInstallRef installRef = eInstallRef.None;
    private string campaign = "";
    private List<BaseAnalytics> analyticses = new List<BaseAnalytics>();
    private const string UMENG_CHANNELID = "google play";
    private int signupDays;
    private static AnalyticsManager analyticsManager;

    public AnalyticsManager()
    {
        analyticses.AddRange(new List<BaseAnalytics> { new LogAnalyticsHandler() });
    }

    public void Init()
    {
        // Logs the dpi and diagonal size only when the screen counts as a tablet.
        if(IsPad()){
            Debug.Log("Is Pad!" + Screen.dpi + " size:" + Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi);
        }
    }

    private bool IsPad()
    {
        // Diagonal pixels over dpi gives inches, and 6.5 or more counts as a tablet. A 1080 by
        // 1920 screen at 400 dpi is about 2203 pixels, or 5.5 inches, so it is not a tablet.
        return Screen.dpi > 0 && Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi >= 6.5f;
    }

    public bool IsInited()
    {
        return true;
    }

    public bool CanSkip()
    {
        return true;
    }

    public void Dispose()
    {

    }

    private void SetInstallRef(eInstallRef _installRef, string _campaign)
    {
        this.installRef = _installRef;
        this.campaign = _campaign;
    }

    public string GetCampaign()
    {
        return this.campaign;
    }

    public eInstallRef GetInstallRef()
    {
        return this.installRef;
    }

    public void Event(string s1)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
                analyticses[i].Event(s1);
        }
    }

    public void Event(string s1, Dictionary<string, object> s2)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
                analyticses[i].Event(s1, s2);
        }
    }

    public void Event(string s1, string s2, bool isYB = false)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
            {
                // For trackers whose runtime type name contains FirebaseHandler, the two strings
                // join into one event name, so shop and open become zzshop_open; other trackers
                // get the pair.
                if (isYB && analyticses[i].GetType().ToString().IndexOf("FirebaseHandler") >= 0)
                {
                    analyticses[i].Event("zz" + s1 + "_" + s2);
                }
                else
                {
                    analyticses[i].Event(s1, s2);
                }

            }
        }
    }

    public void LevelStart(int level, int attempt)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
            {
                analyticses[i].LevelStart(level, attempt);
            }
        }
    }

    public void LevelComplete(int level, int attempt)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
            {
                analyticses[i].LevelComplete(level, attempt);
            }
        }
    }

    public void LevelRestart(int level, int attempt)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            if (analyticses[i].IsInited())
            {
                analyticses[i].LevelRestart(level, attempt);
            }
        }
    }

    public void TutorialStart()
    {
        // This loop and the ones below it call every tracker without checking IsInited.
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].TutorialBegin();
        }
    }

    public void TutorialFinish()
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].TutorialFinish();
        }
    }

    public void Purchased(float money, int id)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].Purchased(money, id);
        }
    }

    public void AchievedLevel(int l)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].AchievedLevel(l);
        }
    }

    public void Rate(int star)
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].Rate(star);
        }
    }

    public void ShowRate()
    {
        for (int i = 0; i < analyticses.Count; i++)
        {
            analyticses[i].ShowRate();
        }
    }

    public void AddWatchTime()
    {
        // A milestone fires only when today's reward-video count is exactly 5, 10 or 15 and the
        // game was installed less than six hours ago; any other count sends nothing.
        int time = DataStatic.playerRecord.GetTodayWatchRewardADTime();
        DateTime d = DataStatic.playerRecord.GetInstallGameDate();
        TimeSpan t = TimeUtils.GetTimeSub(DateTime.Now, d);
        bool sixHours = t.TotalHours < 6;
        if (time == 5 && sixHours)
        {
            Event("Watch5ADToday");
        }
        else if (time == 10 && sixHours)
        {
            Event("Watch10ADToday");
        }
        else if (time == 15 && sixHours)
        {
            Event("Watch15ADToday");
        }
    }
}
