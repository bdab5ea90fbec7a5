/*
 * Reads and writes the conveyor's level and its list of resources given towards the next level
 * directly on the shared BaseWorldInfo that the factory binds; the model keeps no state of its
 * own, so any model made on the same info sees the same values.
 */
using System.Collections.Generic;

//The conveyor that carries milk to the package machine
public class TranslateMachiemModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static TranslateMachiemModel GetTranslateMachiemModel(BaseWorldInfo winfo)
	{
		var m = new TranslateMachiemModel();
		m.info = winfo;
		return m;
	}

	public int GetLevel()
	{
		return info.translateMachiemLevel;
	}

	public void SetLevel(int level)
	{
		info.translateMachiemLevel = level;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		// Returns the info's own list object, so a caller that edits it changes the stored counts.
		return info.TranslateMachiemLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		BaseWorldModel.AddUse(info.TranslateMachiemLastUse, index, 1);
	}

	public void ResetUnlockLevelLastUse()
	{
		// A new five-zero list replaces the old one, so a list taken earlier from
		// GetUnlockLevelLastUse keeps its old counts and no longer follows the info.
		info.TranslateMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
