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
		Debug.Log((object)"FeedFieldLevelUpUse Open!");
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
			List<List<int>> list = target;
			List<int> obj = new List<int>
			{
				0,
				0,
				0
			};
			List<int> obj2 = new List<int>
			{
				0,
				0,
				0
			};
			List<int> obj3 = new List<int>
			{
				0,
				10,
				0
			};
			List<int> item = new List<int>
			{
				0,
				15,
				0
			};
			list.Add(obj);
			list.Add(obj2);
			list.Add(obj3);
			list.Add(item);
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
			List<int> list2 = DataStatic.player.GetCurrentWorld().feedFieldModel.GetUnlockLevelLastUse();
			for (int j = 0; j < need.Count; j++)
			{
				need[j] -= list2[j];
				if (need[j] < 0)
				{
					need[j] = 0;
				}
			}
			Init();
		}
		if (isOver)
		{
			isOver = false;
			((Collider)((Component)this).GetComponent<BoxCollider>()).enabled = true;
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
		UnityEngine.Object.FindObjectOfType<FeedFieldCom>().canLevelUp = true;
		base.OnFinish();
	}

	public override void FreshUI()
	{
		base.FreshUI();
	}
}
