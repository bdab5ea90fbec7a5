//The ad car: after each rewarded video it drops a pile of milk and package boxes that the player takes away
public class ADRewardModel
{
	private BaseWorldInfo info;

	//boxes one video brings, as many as the No-Ads pack gives
	private const int VideoBaseBoxCount = 60;
	private const int VideoPackageBoxCount = 40;

	//--------------------------------------------------------------------------
	public static ADRewardModel GetADRewardModel(BaseWorldInfo winfo)
	{
		var m = new ADRewardModel();
		m.info = winfo;
		return m;
	}

	public int GetVideoBaseBoxCount()
	{
		return VideoBaseBoxCount;
	}

	public int GetVideoPackageBoxCount()
	{
		return VideoPackageBoxCount;
	}

	public int GetWatchTimes()
	{
		return info.adWatchTimes;
	}

	public void SetWatchTimes(int times)
	{
		info.adWatchTimes = times;
	}

	//seconds since the last video; the car is ready again at 180
	public float GetWatchCD()
	{
		return info.adWatchCD;
	}

	public void SetWatchCD(float cd)
	{
		info.adWatchCD = cd;
	}

	public bool GetADWorkerArrive()
	{
		return info.isADWorkerArrive;
	}

	public void SetADWorkerArrive(bool arrive)
	{
		info.isADWorkerArrive = arrive;
	}

	//--------------------------------------boxes left in the pile-------------------------------------------//
	public int GetBaseBoxCount()
	{
		return info.adBaseBoxCount;
	}

	public void SetBaseBoxCount(int count)
	{
		info.adBaseBoxCount = count;
	}

	public void AddBaseBoxCount(int count)
	{
		info.adBaseBoxCount += count;
	}

	public int GetPackageBoxCount()
	{
		return info.adPackageBoxCount;
	}

	public void SetPackageBoxCount(int count)
	{
		info.adPackageBoxCount = count;
	}

	public void AddPackageBoxCount(int count)
	{
		info.adPackageBoxCount += count;
	}
}
