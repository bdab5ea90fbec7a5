/*
 * Runs a staged upgrade where each use spends one unit from the current level's need row. Open
 * builds a four-row table indexed by level, restores saved spending and reopens after a finish.
 * UseForWork saves each unit. When the row is met it advances the level and fires the callback,
 * finishing once the level passes the requested maximum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeedFieldLevelUpUse : UseResourse
{
	public int needLevel;

	private List<List<int>> target = new List<List<int>>();

	private Action callBack;

	public void Open(int curLevel, int needMaxLevel, Action act)
	{
		Debug.Log("FeedFieldLevelUpUse Open!");
		// Only a call that raises the requested maximum does anything; equal or lower values
		// return at once.
		if (needLevel >= needMaxLevel)
		{
			return;
		}
		needLevel = needMaxLevel;
		CurLevel = curLevel + 1;
		MaxLevel = needMaxLevel;
		callBack = act;
		if (need.Count < 1)
		{
			List<List<int>> levelNeeds = target;
			List<int> level0Need = new List<int>
			{
				0,
				0,
				0
			};
			List<int> level1Need = new List<int>
			{
				0,
				0,
				0
			};
			List<int> level2Need = new List<int>
			{
				0,
				10,
				0
			};
			List<int> level3Need = new List<int>
			{
				0,
				15,
				0
			};
			levelNeeds.Add(level0Need);
			levelNeeds.Add(level1Need);
			levelNeeds.Add(level2Need);
			levelNeeds.Add(level3Need);
			// need refers to the table row itself, so the decrements in UseForWork change that
			// row.
			need = target[CurLevel];
			for (int i = 0; i < need.Count; i++)
			{
				if (need[i] > 0)
				{
					forceShow[i] = true;
				}
				else
				{
					forceShow[i] = false;
				}
			}
			List<int> lastUse = DataStatic.player.GetCurrentWorld().feedFieldModel.GetUnlockLevelLastUse();
			for (int j = 0; j < need.Count; j++)
			{
				// Saved spending is subtracted and clamped at 0, so stored 12 against 10 leaves 0.
				need[j] -= lastUse[j];
				if (need[j] < 0)
				{
					need[j] = 0;
				}
			}
			Init();
		}
		// A finished upgrade reopens here with the collider enabled and a fresh row, without
		// subtracting saved spending.
		if (isOver)
		{
			isOver = false;
			GetComponent<BoxCollider>().enabled = true;
			need = target[CurLevel];
			for (int k = 0; k < need.Count; k++)
			{
				if (need[k] > 0)
				{
					forceShow[k] = true;
				}
				else
				{
					forceShow[k] = false;
				}
			}
			Init();
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public override void UseForWork(int index)
	{
		need[index]--;
		DataStatic.player.GetCurrentWorld().feedFieldModel.ChangeUnlockLevelLastUse(index);
		FreshUI();
		if (IsAllNeedFull())
		{
			// With Open(1, 3), level 2 needs 10 units; level 3 then needs 15; after those the
			// level becomes 4, which is above 3 and finishes.
			CurLevel++;
			DataStatic.player.GetCurrentWorld().feedFieldModel.ResetUnlockLevelLastUse();
			MachiemLevelUp();
			if (CurLevel > needLevel)
			{
				OnFinish();
				return;
			}
			need = target[CurLevel];
			for (int i = 0; i < need.Count; i++)
			{
				if (need[i] > 0)
				{
					forceShow[i] = true;
				}
				else
				{
					forceShow[i] = false;
				}
			}
			FreshUI();
		}
	}

	public void MachiemLevelUp()
	{
		callBack?.Invoke();
	}

	public override void OnFinish()
	{
		// Requires a FeedFieldCom in the scene to allow its next level-up.
		UnityEngine.Object.FindObjectOfType<FeedFieldCom>().canLevelUp = true;
		base.OnFinish();
	}

	public override void FreshUI()
	{
		base.FreshUI();
	}
}
