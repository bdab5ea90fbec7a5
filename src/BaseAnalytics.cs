/*
 * Base tracker with empty send methods. The higher-level calls are built on the Event overloads,
 * so a subclass that overrides those also gets them, and IsInited defaults to true.
 */
using System.Collections.Generic;
using System;

public class BaseAnalytics
{
    public virtual void InitAnalytics(string appId, string channelId, Action<eInstallRef, string> installRefCb)
    {

    }

    public virtual void Event(string s1)
    {

    }

    public virtual void Event(string s1, Dictionary<string, object> s2)
    {

    }

    public virtual void Event(string s1, string s2)
    {

    }

    public virtual string GetEvtName(string s1)
    {
        return s1;
    }

    public virtual void AchievedLevel(int l)
    {
        // Level 5 becomes the event Level with value 5.
        Event("Level", l.ToString());
    }

    public virtual void LevelStart(int level, int attemptNum)
    {

    }

    public virtual void LevelComplete(int level, int attemptNum)
    {

    }
    public virtual void LevelRestart(int level, int attemptNum)
    {

    }

    public virtual void Purchased(float money, int id)
    {
        // An id of 3 and a price of 2.99 become the event Purchased with value 3_2.99.
        Event("Purchased", id + "_" + money);
    }

    public virtual void Rate(int star)
    {
        Event("Rate", star.ToString());
    }

    public virtual void ShowRate()
    {
        Event("ShowRate");
    }

    public virtual void TutorialBegin()
    {
        Event("TutorialBegin");
    }

    public virtual void TutorialFinish()
    {
        Event("TutorialFinish");
    }

    public virtual bool IsInited()
    {
        return true;
    }
}
