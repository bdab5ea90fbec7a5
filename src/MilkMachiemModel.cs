using System.Collections.Generic;

//One milk machine; MilkMachiemCom reads and writes its info directly
public class MilkMachiemModel
{
	private MilkMachiemInfo info;

	//--------------------------------------------------------------------------
	public static MilkMachiemModel GetMilkMachiemModel(MilkMachiemInfo minfo)
	{
		var m = new MilkMachiemModel();
		m.info = minfo;
		return m;
	}

	public MilkMachiemInfo GetInfo()
	{
		return info;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		return info.UnlockLevelLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		BaseWorldModel.AddUse(info.UnlockLevelLastUse, index, 1);
	}

	public void ResetUnlockLevelLastUse()
	{
		info.UnlockLevelLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
