/*
 * Keeps the feed field's level and the resources given towards its next level, both stored on the
 * BaseWorldInfo that GetFeedFieldModel binds the model to.
 */
using System.Collections.Generic;

public class FeedFieldModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static FeedFieldModel GetFeedFieldModel(BaseWorldInfo winfo)
	{
		var m = new FeedFieldModel();
		m.info = winfo;
		return m;
	}

	public int GetLevel()
	{
		return info.feedFieldLevel;
	}

	public void SetLevel(int level)
	{
		info.feedFieldLevel = level;
	}

	//--------------------------------------resources given towards the next level-------------------------------------------//
	public List<int> GetUnlockLevelLastUse()
	{
		return info.FeedFieldLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		// Adds one box of resource index. Unlike the other machines, this model has no coin-amount
		// step.
		BaseWorldModel.AddUse(info.FeedFieldLastUse, index, 1);
	}

	public void ResetUnlockLevelLastUse()
	{
		// Five zero slots again, matching InitDefault.
		info.FeedFieldLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
