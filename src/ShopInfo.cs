/*
 * Saved shop state: reward-watch counters and a timer, ad-removal flags, and two watch cooldowns.
 */
using UnityEngine;

public class ShopInfo : BaseSaveInfo {
    public int watchPlayerTimes;
    public int watchEvaTimes;
    
    public string watchPlayerTimer;
    
    public bool hasNoAds;
    public bool hasNoInterAds;

    public float CurWatchCD;
    public bool hasWatchTech;
    public float CurWatchTechCD;


    public override void InitDefault() {
        this.watchPlayerTimes = 0;
        this.watchEvaTimes =0;
        this.watchPlayerTimer = TimeUtils.GetDateTimeStr();
        hasNoAds = false;
        hasNoInterAds = false;
        // Both cooldowns start at 170 and both watch counts at zero; the timer starts at the
        // current time.
        CurWatchCD = 170;
        this.hasWatchTech = false;
        this.CurWatchTechCD = 170;
    }
}
