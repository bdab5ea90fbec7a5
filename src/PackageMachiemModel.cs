/*
 * Keeps the package machine's level, its waiting milk boxes, its ready packages and the resources
 * given towards its next level. Each value is read and written straight on the world's
 * BaseWorldInfo, so the model itself holds no state but that reference.
 */
using System.Collections.Generic;

public class PackageMachiemModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static PackageMachiemModel GetPackageMachiemModel(BaseWorldInfo winfo)
	{
		var m = new PackageMachiemModel();
		// A reference, not a copy: setters change the shared saved info.
		m.info = winfo;
		return m;
	}

	public int GetLevel()
	{
		return info.packageMachiemLevel;
	}

	public void SetLevel(int level)
	{
		info.packageMachiemLevel = level;
	}

	//milk boxes waiting to be packed
	public int GetBaseBoxCount()
	{
		return info.packageMachiemBaseBoxCount;
	}

	public void SetBaseBoxCount(int count)
	{
		info.packageMachiemBaseBoxCount = count;
	}

	//packages made and not yet taken
	public int GetPackageBoxCount()
	{
		return info.packageMachiemPackageBoxCount;
	}

	public void SetPackageBoxCount(int count)
	{
		info.packageMachiemPackageBoxCount = count;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		return info.PackageMachiemLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		// Adds one box of resource index; AddUse grows the list if needed.
		BaseWorldModel.AddUse(info.PackageMachiemLastUse, index, 1);
	}

	public void ChangeUnlockLevelMoneyUse(int count)
	{
		// Coins are added as an amount at slot BoxType.Money: 15 on {0,0,0,0,5} gives
		// {0,0,0,0,20}.
		BaseWorldModel.AddUse(info.PackageMachiemLastUse, (int)BoxType.Money, count);
	}

	public void ResetUnlockLevelLastUse()
	{
		// A fresh five-slot list, so lists fetched before the reset stop following the info.
		info.PackageMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
