/*
 * Keeps the cheese machine's level, the milk boxes waiting to be made into cheese, its finished
 * cheese and the resources given towards its next level. Every value sits on the world's
 * BaseWorldInfo and not in the model, so rebuilding the model loses nothing.
 */
using System.Collections.Generic;

public class CheeseMachiemModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static CheeseMachiemModel GetCheeseMachiemModel(BaseWorldInfo winfo)
	{
		var m = new CheeseMachiemModel();
		// Holds the world info by reference, so the setters change saved state directly.
		m.info = winfo;
		return m;
	}

	public int GetLevel()
	{
		return info.cheeseMachiemLevel;
	}

	public void SetLevel(int level)
	{
		info.cheeseMachiemLevel = level;
	}

	//milk boxes waiting to be made into cheese
	public int GetBaseBoxCount()
	{
		return info.cheeseMachiemBaseBoxCount;
	}

	public void SetBaseBoxCount(int count)
	{
		info.cheeseMachiemBaseBoxCount = count;
	}

	//cheese made and not yet taken
	public int GetCheeseBoxCount()
	{
		return info.cheeseMachiemCheeseBoxCount;
	}

	public void SetCheeseBoxCount(int count)
	{
		info.cheeseMachiemCheeseBoxCount = count;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		return info.CheeseMachiemLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		// Counts one box of resource index, growing the list first if index lies past its end.
		BaseWorldModel.AddUse(info.CheeseMachiemLastUse, index, 1);
	}

	public void ChangeUnlockLevelMoneyUse(int count)
	{
		// Adds a coin amount at slot BoxType.Money: 12 on {0,0,0,0,8} makes {0,0,0,0,20}.
		BaseWorldModel.AddUse(info.CheeseMachiemLastUse, (int)BoxType.Money, count);
	}

	public void ResetUnlockLevelLastUse()
	{
		// A fresh five-slot list; lists fetched before the reset keep their old counts.
		info.CheeseMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
