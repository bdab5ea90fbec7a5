/*
 * Keeps the cake machine's level, the eggs and milk boxes waiting in it, its finished cakes and
 * the resources given towards its next level. All of these are stored on the world's
 * BaseWorldInfo, so models built over the same info see each other's writes at once.
 */
using System.Collections.Generic;

public class CakeMachiemModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static CakeMachiemModel GetCakeMachiemModel(BaseWorldInfo winfo)
	{
		var m = new CakeMachiemModel();
		// Keeps the reference, not a copy, so every setter writes into the shared info.
		m.info = winfo;
		return m;
	}

	public int GetLevel()
	{
		return info.cakeMachiemLevel;
	}

	public void SetLevel(int level)
	{
		info.cakeMachiemLevel = level;
	}

	//eggs and milk boxes waiting to be baked
	public int GetEggBoxCount()
	{
		return info.cakeMachiemEggBoxCount;
	}

	/// <summary>
	/// Stores count as given, without bounds; the caller keeps it in range.
	/// </summary>
	public void SetEggBoxCount(int count)
	{
		info.cakeMachiemEggBoxCount = count;
	}

	public int GetBaseBoxCount()
	{
		return info.cakeMachiemBaseBoxCount;
	}

	public void SetBaseBoxCount(int count)
	{
		info.cakeMachiemBaseBoxCount = count;
	}

	//cakes made and not yet taken
	public int GetPackageBoxCount()
	{
		return info.cakeMachiemPackageBoxCount;
	}

	public void SetPackageBoxCount(int count)
	{
		info.cakeMachiemPackageBoxCount = count;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		return info.CakeMachiemLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		// One box of resource index; AddUse adds slots if index lies past the current end.
		BaseWorldModel.AddUse(info.CakeMachiemLastUse, index, 1);
	}

	public void ChangeUnlockLevelMoneyUse(int count)
	{
		// Coins count as an amount: 30 on {0,0,0,0,10} gives {0,0,0,0,40}.
		BaseWorldModel.AddUse(info.CakeMachiemLastUse, (int)BoxType.Money, count);
	}

	public void ResetUnlockLevelLastUse()
	{
		// Back to five zero slots, as InitDefault sets them. A list fetched before this no longer
		// follows the info.
		info.CakeMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
