/*
 * Saved record of install, leave, ad-watch and rating-popup times, plus rating, signup, tutorial
 * and reward-video counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRecordInfo : BaseSaveInfo {
    public  string  installGameDate;
    public  string  lastLeaveGameDate;
    public string lastSignupDate;
    public string lastRatingPopupDateStr;
    public bool hasRateUsOrRefuseThrice;
    public int RateUsShowTime;
    public bool LastGetRemoteConfig;//used to test whether current rec Setting is from remote 
    public int signupDays;
    /// <summary>
    /// Has no initializer, so it stays null until InitDefault runs or Fill copies in a saved list.
    /// </summary>
    public List<int> tutorialRecord;
    public string lastWatchADTime;
    public int rewardVideoWatchedNum;
    public int watchVideoNumToday;

    public override void InitDefault() {
        // All four timestamps start at the current time from TimeUtils; the signup and video
        // counters start at zero.
        lastLeaveGameDate  =TimeUtils.GetDateTimeStr();
        installGameDate = TimeUtils.GetDateTimeStr();
        lastWatchADTime = TimeUtils.GetDateTimeStr();
        lastRatingPopupDateStr =TimeUtils.GetDateTimeStr();
        hasRateUsOrRefuseThrice = false;
        LastGetRemoteConfig = false;
        RateUsShowTime = 0;
        lastSignupDate = "";
        signupDays = 0;
        tutorialRecord = new List<int>();
        this.rewardVideoWatchedNum = 0;
        this.watchVideoNumToday = 0;
    } 
}
