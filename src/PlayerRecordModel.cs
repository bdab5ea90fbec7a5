/*
 * Wraps the saved PlayerRecordInfo to track reward-ad views, install and leave times, daily
 * sign-ups and the rating popup. Time values are stored as strings and parsed through TimeUtils on
 * each read.
 */
using UnityEngine;

public class PlayerRecordModel
{
	private PlayerRecordInfo info;

	//--------------------------------------------------------------------------
	public static PlayerRecordModel GetPlayerRecord(PlayerRecordInfo pinfo)
	{
		var p = new PlayerRecordModel();
		p.Init(pinfo);
		return p;
	}

	public void Init(PlayerRecordInfo pinfo)
	{
		this.info = pinfo;
	}

	//----------------以下用于离线存款----------------
	public void RecordWatchRewardAD()
	{
		info.rewardVideoWatchedNum++;
		var lastDate = TimeUtils.GetDateTime(info.lastWatchADTime);

		// Days counts whole days, so the daily counter restarts at 1 only after more than one full
		// day; a gap of 1 day 20 hours still increments it.
		if (TimeUtils.GetTimeSub(System.DateTime.Now, lastDate).Days > 1)
		{
			info.watchVideoNumToday = 1;
		}
		else
		{
			info.watchVideoNumToday++;
		}
		info.lastWatchADTime = TimeUtils.GetDateTimeStr();

		Save();
	}

	public int GetWatchRewardADTime()
	{
		return info.rewardVideoWatchedNum;
	}

	public System.DateTime GetLastWatchADTime()
	{
		return TimeUtils.GetDateTime(info.lastWatchADTime);
	}

	public int GetTodayWatchRewardADTime()
	{
		return info.watchVideoNumToday;
	}

	public int GetInstallDays()
	{
		return TimeUtils.GetTimeSub(System.DateTime.Now, TimeUtils.GetDateTime(info.installGameDate)).Days;
	}




	public System.DateTime GetInstallGameDate()
	{
		return TimeUtils.GetDateTime(info.installGameDate);
	}

	public void RecordLastLeaveGame()
	{
		info.lastLeaveGameDate = TimeUtils.GetDateTimeStr();
		Save();
	}

	public int GetOfflineMins()
	{
		var lastleave = TimeUtils.GetDateTime(info.lastLeaveGameDate);
		// A stored leave time in the future gives 0; otherwise minutes are truncated by the int
		// cast.
		if (lastleave > System.DateTime.Now)
		{
			return 0;
		}
		else
			return (int)TimeUtils.GetTimeSub(lastleave, System.DateTime.Now).TotalMinutes;
	}

	public bool Signup()
	{
		if (CanSignup())
		{
			info.lastSignupDate = TimeUtils.GetDateTimeStr();
			info.signupDays++;
			return true;
		}
		return false;

	}

	public int GetSignupDays()
	{
		return info.signupDays;
	}

	public bool CanSignup()
	{
		// Allowed with no previous sign-up, in a later year, or on a later day of the year: last
		// on day 40 and today 41 gives true, the same day false. Signup does not save.
		if (string.IsNullOrEmpty(info.lastSignupDate))
		{
			return true;
		}
		if (TimeUtils.GetDateTime(info.lastSignupDate).Year < System.DateTime.Now.Year)
		{
			return true;
		}
		return TimeUtils.GetDateTime(info.lastSignupDate).DayOfYear < System.DateTime.Now.DayOfYear;

	}

	public System.TimeSpan GetLastLeaveGameTime()
	{
		// Built from the date's ticks, so this is the span since DateTime.MinValue.
		return new System.TimeSpan((TimeUtils.GetDateTime(info.lastLeaveGameDate)).Ticks);
	}
	//-------------------------------------------------



	//----------------好评弹窗--------------------------------
	public bool CanRatingPopup()
	{
		if (info.hasRateUsOrRefuseThrice)
		{
			return false;
		}
		return true;
	}
	public void AddRatingPopupTimes()
	{
		info.RateUsShowTime++;
		info.lastRatingPopupDateStr = TimeUtils.GetDateTimeStr();
		// The third showing closes the popup for good, just as RatingPopupSuccess does.
		if (info.RateUsShowTime >= 3)
		{
			info.hasRateUsOrRefuseThrice = true;
		}
		Save();
	}
	public void RatingPopupSuccess()
	{
		info.hasRateUsOrRefuseThrice = true;
		Save();
	}


	//--------------------------------------------------------

	public void Save()
	{
		Mgr.saveMgr.Save<PlayerRecordInfo>(info);
	}
}
