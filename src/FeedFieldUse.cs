/*
 * Unlocks a feed field after five units in the second need slot, with progress saved per unit.
 * When it finishes it stores the unlock, shows the field and hides itself.
 */
using UnityEngine;

public class FeedFieldUse : UseResourse
{
	[Header("农田块,填123")]
	public GameObject FeedField;

	private void Start()
	{
		need.Add(0);
		need.Add(5);
		need.Add(0);
		System.Collections.Generic.List<int> feedUnlockUseList = DataStatic.player.GetCurrentWorld().GetFeedUnlockUseList();
		for (int i = 0; i < need.Count; i++)
		{
			// Saved progress is subtracted and clamped, so 3 saved units leave 2 to go.
			need[i] -= feedUnlockUseList[i];
			if (need[i] < 0)
			{
				need[i] = 0;
			}
		}
		Offset = new Vector3(0f, 3f, 0f);
		MaxLevel = 0;
		Init();
		// An already unlocked field finishes at once, right after Init.
		if (DataStatic.player.GetCurrentWorld().GetFeedUnlock())
		{
			OnFinish();
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public override void UseForWork(int index)
	{
		need[index]--;
		DataStatic.player.GetCurrentWorld().ChangeFeedUnlockUseList(index);
		FreshUI();
		// Finishing checks only the slot just used, which works because slot 1 is the only nonzero
		// need.
		if (need[index] == 0)
		{
			OnFinish();
		}
	}

	public override void OnFinish()
	{
		base.OnFinish();
		DataStatic.player.GetCurrentWorld().SetFeedUnlock(unlock: true);
		if (FeedField)
		{
			FeedField.SetActive(true);
		}
		gameObject.SetActive(false);
	}

	public override void FreshUI()
	{
		base.FreshUI();
	}
}
