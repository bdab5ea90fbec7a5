using System;
using System.Collections.Generic;

//Plots are numbered by id: 0 is the starting farm, and land expand use i (LandExpandIndex) opens plot i+1
public class LandExpandModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static LandExpandModel GetLandExpandModel(BaseWorldInfo winfo)
	{
		var m = new LandExpandModel();
		m.info = winfo;
		return m;
	}

	//--------------------------------------unlocked plots-------------------------------------------//
	public List<int> GetUnlockLevelId()
	{
		return info.UnlockLandIds;
	}

	public bool GetIsLandUnlock(int id)
	{
		return info.UnlockLandIds.Contains(id);
	}

	//the highest plot id unlocked so far
	public int GetLandExpandLevel()
	{
		int level = 0;
		for (int i = 0; i < info.UnlockLandIds.Count; i++)
		{
			level = Math.Max(level, info.UnlockLandIds[i]);
		}
		return level;
	}

	//unlocks plot id; the scene and the quests open it on OnUnlockLand
	public void SetLandExpandLevel(int id)
	{
		if (!info.UnlockLandIds.Contains(id))
		{
			info.UnlockLandIds.Add(id);
			EvtDispatcher.Trigger(Events.OnUnlockLand, id);
		}
	}

	//--------------------------------------land expand uses-------------------------------------------//
	//the highest land expand use offered so far, -1 before the first
	public int GetLandExpandUseLevel()
	{
		return info.LandExpandUseLevel;
	}

	//offers land expand use level (LandExpandUseCom shows it on OnOpenLandExpandUse); the level only rises
	public void SetLandExpandUseLevel(int level)
	{
		if (level > info.LandExpandUseLevel)
		{
			info.LandExpandUseLevel = level;
		}
		EvtDispatcher.Trigger(Events.OnOpenLandExpandUse, level);
	}

	//whether land expand use index has got all it needs (its countdown may still run)
	public bool GetLandUseUnlock(int index)
	{
		return info.LandUseUnlock[index];
	}

	public void SetLandUnlock(int index, bool unlock)
	{
		info.LandUseUnlock[index] = unlock;
	}

	public DateTime GetLandCountDownTime(int index)
	{
		return TimeUtils.GetDateTime(info.LandCountDownTime[index]);
	}

	public void SetLandCountDownTime(int index, string time)
	{
		info.LandCountDownTime[index] = time;
	}

	//starts the countdown of land expand use index: AppStatic.LandUnlockTimer seconds from now
	public void OpenLandCountDownTime(int index)
	{
		SetLandCountDownTime(index, TimeUtils.GetDateTimeStr(DateTime.Now.AddSeconds(AppStatic.LandUnlockTimer[index])));
	}

	//--------------------------------------resources given per land expand use-------------------------------------------//
	public List<int> GetUnlockLevelLastUse(int index)
	{
		return info.LandUnlockLastUse[index];
	}

	public void ChangeUnlockLevelLastUse(int index, int type)
	{
		BaseWorldModel.AddUse(info.LandUnlockLastUse[index], type, 1);
	}

	public void ChangeUnlockLevelLastMoneyUse(int index, int count)
	{
		BaseWorldModel.AddUse(info.LandUnlockLastUse[index], (int)BoxType.Money, count);
	}

	//clears what was given to the uses whose plot is unlocked; uses still open keep theirs
	public void ResetUnlockLevelLastUse()
	{
		for (int i = 0; i < info.LandUnlockLastUse.Count; i++)
		{
			if (GetIsLandUnlock(i + 1))
			{
				info.LandUnlockLastUse[i] = new List<int>();
			}
		}
	}

	//--------------------------------------truck, train-------------------------------------------//
	public bool GetIsTruckOver()
	{
		return info.isTruckOver;
	}

	public void SetIsTruckOver(bool over)
	{
		info.isTruckOver = over;
	}

	public bool GetIsTrainUnlock()
	{
		return info.isTrainUnlock;
	}

	public void SetIsTrainUnlock(bool unlock)
	{
		info.isTrainUnlock = unlock;
	}
}
