/*
 * Wraps the saved ShopInfo: ad-removal flags, watch counters, watch timers and cooldowns. Most
 * setters save at once, while the cooldown setters rely on a later Save.
 */
using System;
using UnityEngine;

public class ShopModel
{
    private ShopInfo info;

    //--------------------------------------------------------------------------
    public static ShopModel GetShop(ShopInfo i)
    {
        var p = new ShopModel();
        p.info = i;
        return p;
    }

    public bool HasNoad()
    {
        return info.hasNoAds;
    }

    public void SetNoad(bool noad)
    {
        // Setting no-ads also sets the interstitial flag to the same value.
        info.hasNoAds = noad;
        info.hasNoInterAds = noad;
        Save();
    }


    public bool HasNoInterad()
    {
        return info.hasNoInterAds;
    }

    public void SetNoInterad(bool noad)
    {
        info.hasNoInterAds = noad;
        Save();
    }

    public int GetPlayerTimes()
    {
        return info.watchPlayerTimes;
    }
    public void SetPlayerTimes(int index)
    {
        info.watchPlayerTimes = index;
        Save();
    }
	public int GetWatchEvaTimes()
    {
        return info.watchEvaTimes;
    }
    public void SetEvaTimes(int index)
    {
        info.watchEvaTimes = index;
        Save();
    }
	
	
    public void SetPlayerWatchTime(DateTime endTime)
    {
        // Same rules as the player's flash timer: an unchanged string does nothing, and the event
        // fires when the new end has passed or when a past timer is restarted into the future.
        if (!info.watchPlayerTimer.Equals(TimeUtils.GetDateTimeStr(endTime)))
        {
            var curTime = TimeUtils.GetDateTime(info.watchPlayerTimer);
            info.watchPlayerTimer = TimeUtils.GetDateTimeStr(endTime);

            if(endTime<DateTime.Now){
                EvtDispatcher.Trigger(Events.OnWatchPlayerTimesChange);
            }
            else{
                if(curTime<DateTime.Now){
                    EvtDispatcher.Trigger(Events.OnWatchPlayerTimesChange);
                }
            }

        }
    }
    public DateTime GetPlayerWatchTime()
    {
        return TimeUtils.GetDateTime(info.watchPlayerTimer);
    }

    #region 职员数量限制 和职员CD限制
    //职员CD限制
    public float GetWatchCD()
    {
        return info.CurWatchCD;
    }
    public void SetWatchCD(float index)
    {
        // Both cooldown setters only change memory; a later Save persists them.
        info.CurWatchCD = index;
    }
	public bool HasWatchTech()
    {
        return info.hasWatchTech;
    }
    public void SetWatchTech(bool isSet)
    {
        info.hasWatchTech = isSet;
        Save();
    }
    //职员CD限制
    public float GetWatchTechCD()
    {
        return info.CurWatchTechCD;
    }
    public void SetWatchTechCD(float index)
    {
        info.CurWatchTechCD = index;
    }

    #endregion
    public void Save()
    {
        Mgr.saveMgr.Save<ShopInfo>(info);
    }




}
