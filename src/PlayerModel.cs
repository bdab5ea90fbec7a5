/*
 * Wraps the saved PlayerInfo and turns it into the player's state: coins, level, worlds, unlocked
 * roles and worker assignments, first-time flags, tech and statue counters, and ad timers.
 * GetPlayer builds the model, and Init normalises the save before any other call reads it. Setters
 * change info in place; some save at once through Mgr.saveMgr, while others leave saving to Save
 * or a later saving call. Changes other code reacts to go out through EvtDispatcher, and
 * milestones also go to Mgr.analyMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DicEnumSpace;
public class PlayerModel
{
	private PlayerInfo info;
	public List<BaseWorldModel> worlds;
	public BaseWorldModel CurrentWorld;

	//--------------------------------------------------------------------------
	public static PlayerModel GetPlayer(PlayerInfo pinfo)
	{
		var p = new PlayerModel();
		p.Init(pinfo);
		// Runs after Init, so an empty worker state dictionary gets its defaults before the model
		// is returned.
		if (pinfo.WorkerStateDic.Count == 0)
		{
			pinfo.InitWorkerStateDic();
		}
		return p;
	}

	public void Init(PlayerInfo pinfo)
	{
		this.info = pinfo;
		//初始化的时候,对现在解锁角色进行判定
		List<CharacterData> CharacterList = DicStatic.GetAllCharacter();
		for (int i = 0; i < CharacterList.Count; i++)
		{
			if ((CharacterList[i].DefaultUnlock == 1) && !(info.UnlockRoleList.Contains(CharacterList[i].Id)))
			{
				info.UnlockRoleList.Add(CharacterList[i].Id);
			}
		}

		//数量不足时，补充
		if (info.worldInfos.Count < 6)
		{
			// Pads the save to six worlds, continuing ids from the current count: with two stored
			// worlds the loop adds ids 2, 3, 4 and 5. Level is 1-based, so level 1 selects
			// worlds[0].
			int diff = 6 - info.worldInfos.Count;
			int startId = info.worldInfos.Count;
			for (int i = 0; i < diff; i++)
			{
				var addW = new BaseWorldInfo();
				addW.Init();
				addW.SetId(i + startId);
				info.worldInfos.Add(addW);
			}
		}

		worlds = new List<BaseWorldModel>();
		for (int i = 0; i < info.worldInfos.Count; i++)
		{
			worlds.Add(BaseWorldModel.GetWorldModel(info.worldInfos[i]));
		}
		CurrentWorld = worlds[info.level - 1];
	}

	public void ChangeWorld()
	{
		// CurrentWorld must still be the old world here: its info is copied through
		// CopyByOtherInfo into the world picked by level, that model is reinitialised with it, and
		// only then does it become current.
		BaseWorldInfo copyInfo = worlds[info.level - 1].GetInfo();
		copyInfo.CopyByOtherInfo(CurrentWorld.GetInfo());
		worlds[info.level - 1].Init(copyInfo);

		CurrentWorld = worlds[info.level - 1];
	}

	//得到当前世界
	public BaseWorldModel GetCurrentWorld()
	{

		return CurrentWorld;
	}

	public BaseWorldModel GetWorldById(int id)
	{
		// Also switches CurrentWorld; List.Find returns null when no id matches, so an unknown id
		// leaves CurrentWorld null.
		CurrentWorld = worlds.Find(w => { return w.GetId() == id; });
		return CurrentWorld;
	}

	//任务信息
	public QuestInfo GetQuestInfo()
	{
		return info.questInfo;
	}

	public void SetQuestInfo(QuestInfo quest)
	{
		info.questInfo = quest;
	}

	//任务解锁那一刻的对局数
	public int GetUnlockQuestPlayerIndex()
	{
		return info.UnlockQuestPlayerIndex;
	}

	public void SetUnlockQuestPlayerIndex(int index)
	{
		info.UnlockQuestPlayerIndex = index;
	}

	//----------

	public void Save()
	{
		Mgr.saveMgr.Save<PlayerInfo>(info);
	}

	//----------
	public int GetCoin()
	{
		return info.coinStr;
	}

	public void SetCoin(int coin, bool needAnim = false, Vector3 pos = default, bool force = false)
	{
		// Kept to compare the direction of change. A drop always raises OnCoinChangeLess (100 to
		// 80 sends 80), a rise raises OnCoinChangeMore only with needAnim, and an equal value
		// raises nothing. Saving here happens only when force is true.
		var lastCoin = GetCoin();
		info.coinStr = coin;
		if (force)
		{
			Mgr.saveMgr.Save<PlayerInfo>(info);
		}
		if (lastCoin > coin)
		{
			EvtDispatcher.Trigger(Events.OnCoinChangeLess, coin);
		}
		else if (lastCoin < coin && needAnim)
		{
			EvtDispatcher.Trigger(Events.OnCoinChangeMore, coin, needAnim, pos);
		}
	}

	public string GetSceneName()
	{
		// Level 3 gives "S103".
		return "S" + (100 + GetLevel());
	}

	public int GetLevel()
	{
		return info.level;
	}

	public void SetLevel(int l)
	{
		if (l != info.level)
		{
			info.level = l;
			EvtDispatcher.Trigger(Events.OnLevelChange, l);
		}
	}

	//--------------------------------------处理解锁相关-------------------------------------------//
	public int GetUnlockLevel()
	{
		return info.UnlockLevel;
	}

	public void SetUnlockLevel(int l)
	{
		// A new value is sent to analytics as unlocktechlv plus the number, announced and saved;
		// repeating the same level does nothing.
		if (l != info.UnlockLevel)
		{
			info.UnlockLevel = l;
			Mgr.analyMgr.Event("unlocktechlv" + l.ToString());
			EvtDispatcher.Trigger(Events.OnUnlockLevelUp, l);
			Save();
		}
	}

	//记录技术升级期间使用的次数
	/// <summary>
	/// 记录技术升级期间使用次数
	/// </summary>
	/// <param name="index">   0淡奶机器人
	///                        1介绍员
	///                        10包装员(设计)未使用
	///                        15奶酪加工机器人
	///                        2饲养员
	///                        3订单机器人
	///                        4额外广告奖励
	///                        52倍沸腾奶酪
	///                        51倍沸腾奶酪
	///                        50倍沸腾奶酪</param> 
	public void ChangeUnlockLevelLastUse(int index)
	{
		// Treats the list as counters by index. An existing slot is incremented; otherwise zeros
		// pad the gap and the new slot starts at 1, e.g. Count 2 and index 5 puts 0 in slots 2 to
		// 4 and 1 in slot 5. Nothing is saved here.
		if (info.UnlockLevelLastUse.Count > index)
		{
			info.UnlockLevelLastUse[index]++;
		}
		else
		{
			int missing = index - info.UnlockLevelLastUse.Count;
			for (int i = 0; i < missing; i++)
			{
				info.UnlockLevelLastUse.Add(0);
			}
			info.UnlockLevelLastUse.Add(1);
		}
	}
	//记录技术升级期间金钱使用的次数
	public void ChangeUnlockLevelLastMoneyUse(int index)
	{

		// Slot 4 accumulates the argument as an amount rather than counting calls. A list of four
		// or fewer entries is padded first: Count 2 adds zeros at 2 and 3, then the amount at 4.
		if (info.UnlockLevelLastUse.Count > 4)
		{
			info.UnlockLevelLastUse[4] += index;

		}
		else
		{
			int missing = 4 - info.UnlockLevelLastUse.Count;
			for (int i = 0; i < missing; i++)
			{
				info.UnlockLevelLastUse.Add(0);
			}
			info.UnlockLevelLastUse.Add(index);

		}
	}
	public void ResetUnlockLevelLastUse()
	{
		// Five zeros, so slot 4 used by the money counter exists afterwards.
		info.UnlockLevelLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
	public List<int> GetUnlockLevelLastUse()
	{
		return info.UnlockLevelLastUse;
	}
	//--------------------------------------处理解锁相关-------------------------------------------//


	//当前主哪关是否  初始化
	public bool GetStartLevel(int id)
	{
		// First-time check: the first call for an id records it, saves and returns false; later
		// calls return true.
		if (info.startLevel.Contains(id))
		{
			return true;
		}
		else
		{
			info.startLevel.Add(id);
			Mgr.saveMgr.Save<PlayerInfo>(info);
			return false;
		}
	}
	//跟随状态机  是否  初始化
	public bool GetFollowWorker(PlayerChangeItemCom._State state)
	{
		if (info.followWorker.Contains(state))
		{
			return true;
		}
		else
		{
			info.followWorker.Add(state);
			Mgr.saveMgr.Save<PlayerInfo>(info);
			return false;
		}
	}

	public int GetLastEnterLevelTimes()
	{
		return info.lastEnterLevelTimes;
	}
	public void AddLastEnterLevelTimes()
	{
		// Both lifetime counters save right after incrementing.
		info.lastEnterLevelTimes++;
		Mgr.saveMgr.Save<PlayerInfo>(info);
	}
	public int GetLastFinishLevelTimes()
	{
		return info.lastFinishLevelTimes;
	}
	public void AddLastFinishLevelTimes()
	{
		info.lastFinishLevelTimes++;
		Mgr.saveMgr.Save<PlayerInfo>(info);
	}

	//当前玩家技术角色
	public int GetCurRoleIndex()
	{
		return info.CurRoleIndex;
	}

	public float GetMachiemTimeIndex(){
		// Role 2 gives 0.5, role 17 gives 0.9, all others 1.
		if(GetCurRoleIndex()==2){
			return 0.5f;
		}
		else if(GetCurRoleIndex()==17){
			return 0.9f;
		}
		return 1;
		
	}
	public void SetCurRoleIndex(int index)
	{
		if (info.CurRoleIndex != index)
		{
			info.CurRoleIndex = index;
			EvtDispatcher.Trigger(Events.OnChangePlayerRole);
		}
	}
	//解锁玩家技术角色
	public void AddUnlockRoleList(int index)
	{
		if (!info.UnlockRoleList.Contains(index))
		{
			// Saved last so the worker dictionary changes made by AddFirstChangeWorker are written
			// in the same save.
			info.UnlockRoleList.Add(index);

			GetCharacterPanel.Add(index);
			AddFirstChangeWorker(index);
			Mgr.saveMgr.Save<PlayerInfo>(info);


		}
	}
	public bool CotainUnlockRole(int index)
	{
		List<int> list = info.UnlockRoleList;
		return list.Contains(index);
	}

	public List<int> GetUnlockRoleList()
	{
		// Removes id 4 from the stored list itself, so the returned list and later saves exclude
		// it; Remove drops only the first match.
		if(info.UnlockRoleList.Contains(4)){
			info.UnlockRoleList.Remove(4);
		}
		return info.UnlockRoleList;
	}

	//囤囤鼠角色Index与状态Index
	public void AddWorkerRoleIndex(string id, string type)
	{
		if (!info.WorkerRoleIndex.ContainsKey(id))
		{

			info.WorkerRoleIndex.Add(id, type);
		}
		else
			info.WorkerRoleIndex[id] = type;
	}
	public string GetWorkerRoleIndex(string id)
	{
		return   info.WorkerRoleIndex.ContainsKey(id)? info.WorkerRoleIndex[id] : "";
	}
	public Dictionary<string, string> GetWorkerRoleIndex()
	{
		return info.WorkerRoleIndex;
	}

	public void AddWorkerStateDic(string id, string type)
	{


		if (!info.WorkerStateDic.ContainsKey(id))
		{
			info.WorkerStateDic.Add(id, type);
		}
		else
			info.WorkerStateDic[id] = type;
	}
	public Dictionary<string, string> GetWorkerStateDic()
	{
		return info.WorkerStateDic;
	}

	/// <summary>
	/// 设置新手期第一次进游戏
	/// </summary>
	/// <param name="index"></param>
	public void SetFirstEnterGame(bool index)
	{
		info.isFirstEnter = index;

	}
	public bool GetIsFirstEnterGame()
	{
		// Returns true once after the flag is set, then clears and saves it; SetFirstEnterGame
		// itself does not save.
		if (info.isFirstEnter)
		{
			info.isFirstEnter = false;

			Mgr.saveMgr.Save<PlayerInfo>(info);

			return true;
		}
		return false;
	}

	public bool GetIsGameFinish()
	{
		// The first call marks the game finished, saves and returns false; later calls return
		// true.
		if (!info.isGameFinish)
		{
			info.isGameFinish = true;
			Mgr.saveMgr.Save<PlayerInfo>(info);

			return false;
		}
		return true;
	}

	public void SetNotificationEnable(bool index)
	{
		info.isNotificationEnable = index;
	}
	public bool GetIsNotificationEnable()
	{
		return info.isNotificationEnable;
	}
	public void GetIsFirstGetMilk()
	{
		// Each of these three methods sends its analytics event only on the first call and saves
		// the flag so it is not sent again.
		if (!info.isFirstGetMilk)
		{
			info.isFirstGetMilk = true;
			Mgr.analyMgr.Event("firstgetmilk");

			Mgr.saveMgr.Save<PlayerInfo>(info);
		}
	}
	public void GetIsFirstUseMilk()
	{
		if (!info.isFirstUseMilk)
		{
			info.isFirstUseMilk = true;
			Mgr.analyMgr.Event("firstusemilk");

			Mgr.saveMgr.Save<PlayerInfo>(info);
		}
	}

	public void GetIsFirstUnlockMilkMachiem()
	{
		if (!info.isFirstUnlockMilkMachiem)
		{
			info.isFirstUnlockMilkMachiem = true;
			Mgr.analyMgr.Event("milkmachiemlv" + 1.ToString());

			Mgr.saveMgr.Save<PlayerInfo>(info);
		}
	}

	public bool GetOpenAfterTruckDirectionPanel()
	{
		return info.isOpenAfterTruckDirectionPanel;
	}
	public void SetOpenAfterTruckDirectionPanel(bool index)
	{
		info.isOpenAfterTruckDirectionPanel = index;
		Save();
	}



	public int GetWatchFlashTimes()
	{
		return info.watchFlashRoleTimes;
	}
	public void SetFlashTimes(int index)
	{
		info.watchFlashRoleTimes = index;
		Save();
	}
		
	public void SetPlayerWatchFlashTime(DateTime endTime)
	{
		// Compared as stored strings, so the same end time again does nothing. The event fires
		// when the new end time has passed, or when it lies ahead and the old one had passed; one
		// future end time replacing another fires nothing. Not saved here.
		if (!info.watchFlashRoleTimer.Equals(TimeUtils.GetDateTimeStr(endTime)))
		{
			var curTime = TimeUtils.GetDateTime(info.watchFlashRoleTimer);
			info.watchFlashRoleTimer = TimeUtils.GetDateTimeStr(endTime);

			if (endTime < DateTime.Now)
			{
				EvtDispatcher.Trigger(Events.OnWatchPlayerTimesChange);
			}
			else
			{
				if (curTime < DateTime.Now)
				{
					EvtDispatcher.Trigger(Events.OnWatchPlayerTimesChange);
				}
			}

		}
	}
	public DateTime GetPlayerWatchFlashTime()
	{
		// With no stored timer, one is created from TimeUtils.GetDateTimeStr() and kept in info
		// before parsing.
		if (info.watchFlashRoleTimer.Equals(string.Empty))
		{
			info.watchFlashRoleTimer = TimeUtils.GetDateTimeStr();
		}
		return TimeUtils.GetDateTime(info.watchFlashRoleTimer);
	}

	public double GetAggregatedAdValue()
	{
		return info.adAggregatedValue;
	}
	public void SetAggregatedAdValue(double value)
	{
		info.adAggregatedValue = value;
		Save();
	}

	public bool GetUnlockStatue()
	{
		return info.isUnlockStatue;
	}
	public void SetUnlockStatue(bool index)
	{
		info.isUnlockStatue = index;
		Save();
	}
	public int GetUnlockStatueIndex()
	{
		return info.curUnlockStatueIndex;
	}
	public void SetUnlockStatueIndex(int index)
	{
		// Also opens UnlockStatuePanel for any index above 0, then saves.
		info.curUnlockStatueIndex = index;
		Mgr.analyMgr.Event("unlockstatuelv" + index.ToString());
		EvtDispatcher.Trigger(Events.UnlockStatueIndex);

		if (info.curUnlockStatueIndex > 0)
		{
			Mgr.uiMgr.Add<UnlockStatuePanel>(true);
		}

		Save();
	}

	//记录技术升级期间使用的次数
	/// <summary>
	/// 记录技术升级期间使用次数
	/// </summary>
	/// <param name="index">   0淡奶机器人
	///                        1介绍员
	///                        10包装员(设计)未使用
	///                        15奶酪加工机器人
	///                        2饲养员
	///                        3订单机器人
	///                        4额外广告奖励
	///                        52倍沸腾奶酪
	///                        51倍沸腾奶酪
	///                        50倍沸腾奶酪</param> 
	public void ChangeUnlockStatueLastUse(int index)
	{
		// Same padding rule as the tech counters: Count 3 and index 4 adds a zero at 3 and sets 4
		// to 1.
		if (info.UnlockStatueLastUse.Count > index)
		{
			info.UnlockStatueLastUse[index]++;
		}
		else
		{
			int missing = index - info.UnlockStatueLastUse.Count;
			for (int i = 0; i < missing; i++)
			{
				info.UnlockStatueLastUse.Add(0);
			}
			info.UnlockStatueLastUse.Add(1);
		}
	}
	//记录技术升级期间金钱使用的次数
	public void ChangeUnlockStatueLastMoneyUse(int index)
	{

		if (info.UnlockStatueLastUse.Count > 4)
		{
			info.UnlockStatueLastUse[4] += index;
		}
		else
		{
			int missing = 4 - info.UnlockStatueLastUse.Count;
			for (int i = 0; i < missing; i++)
			{
				info.UnlockStatueLastUse.Add(0);
			}
			info.UnlockStatueLastUse.Add(index);
		}
	}
	public void ResetUnlockStatueLastUse()
	{
		info.UnlockStatueLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
	public List<int> GetUnlockStatueLastUse()
	{
		return info.UnlockStatueLastUse;
	}

	public List<int> GetStatueUnlockNeed()
	{
		return info.StatueUnlockNeed;
	}

	public void SetStatueUnlockNeed(List<int> list)
	{
		// Refills the existing list rather than replacing it, so lists returned earlier see the
		// new values; nothing is saved.
		info.StatueUnlockNeed.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			info.StatueUnlockNeed.Add(list[i]);
		}
	}


	//玩家解锁角色第一次上岗时提示
	public void AddFirstChangeWorker(int index)
	{
		// Each of five role ids has a minimum unlock level (18 from 6, 3 from 8, 17 from 11, 1
		// from 17, 16 from 18). When met, the role holding slot 1 of that work state, if
		// different, becomes none_normal, the slot maps to the new id, the new id gets that
		// state's _normal value, and the matching event is raised with slot 1.
		int curType = GetUnlockLevel();
		if (index == 18 && curType >= 6)
		{
			GetWorkerStateDic();
			GetWorkerRoleIndex();
		
			string oldType = PlayerChangeItemCom._State.feed.ToString() + "_" + 1;
			var workOldType = GetWorkerRoleIndex(oldType);
			if(!workOldType.Equals(index.ToString())){
				DataStatic.player.AddWorkerStateDic(workOldType, PlayerChangeItemCom._State.none.ToString() + "_normal");
			}


			AddWorkerRoleIndex(PlayerChangeItemCom._State.feed.ToString() + "_" + 1, index.ToString());
			AddWorkerStateDic(index.ToString(), PlayerChangeItemCom._State.feed.ToString() + "_normal");
			EvtDispatcher.Trigger(Events.OnChangeFeederRole, 1, index);
		}

		if (index == 3 && curType >= 8)
		{
			GetWorkerStateDic();
			GetWorkerRoleIndex();
			string oldType = PlayerChangeItemCom._State.milk.ToString() + "_" + 1;
			// E.g. index 3 at unlock level 9 with milk_1 holding "18": role 18 becomes
			// none_normal, milk_1 becomes "3", role 3 becomes milk_normal, then
			// OnChangeMilkRole(1, 3).
			var workOldType = GetWorkerRoleIndex(oldType);
			if(!workOldType.Equals(index.ToString())){
				DataStatic.player.AddWorkerStateDic(workOldType, PlayerChangeItemCom._State.none.ToString() + "_normal");
			}

			
			AddWorkerRoleIndex(PlayerChangeItemCom._State.milk.ToString() + "_" + 1, index.ToString());
			AddWorkerStateDic(index.ToString(), PlayerChangeItemCom._State.milk.ToString() + "_normal");
			EvtDispatcher.Trigger(Events.OnChangeMilkRole, 1, index);
		}

		if (index == 17 && curType >= 11)
		{
			GetWorkerStateDic();
			GetWorkerRoleIndex();
			string oldType = PlayerChangeItemCom._State.cheese.ToString() + "_" + 1;
			var workOldType = GetWorkerRoleIndex(oldType);
			if(!workOldType.Equals(index.ToString())){
				DataStatic.player.AddWorkerStateDic(workOldType, PlayerChangeItemCom._State.none.ToString() + "_normal");
			}

		
			
			AddWorkerRoleIndex(PlayerChangeItemCom._State.cheese.ToString() + "_" + 1, index.ToString());
			AddWorkerStateDic(index.ToString(), PlayerChangeItemCom._State.cheese.ToString() + "_normal");
			EvtDispatcher.Trigger(Events.OnChangeCheeseRole, 1, index);
		}

		if (index == 1 && curType >= 17)
		{
			GetWorkerStateDic();
			GetWorkerRoleIndex();
			string oldType = PlayerChangeItemCom._State.egg.ToString() + "_" + 1;
			var workOldType = GetWorkerRoleIndex(oldType);
			if(!workOldType.Equals(index.ToString())){
				DataStatic.player.AddWorkerStateDic(workOldType, PlayerChangeItemCom._State.none.ToString() + "_normal");
			}

			
			AddWorkerRoleIndex(PlayerChangeItemCom._State.egg.ToString() + "_" + 1, index.ToString());
			AddWorkerStateDic(index.ToString(), PlayerChangeItemCom._State.egg.ToString() + "_normal");
			EvtDispatcher.Trigger(Events.OnChangeEggRole, 1, index);
		}

		if (index == 16 && curType >= 18)
		{
			GetWorkerStateDic();
			GetWorkerRoleIndex();

			string oldType = PlayerChangeItemCom._State.fish.ToString() + "_" + 1;
			var workOldType = GetWorkerRoleIndex(oldType);
			if(!workOldType.Equals(index.ToString())){
				DataStatic.player.AddWorkerStateDic(workOldType, PlayerChangeItemCom._State.none.ToString() + "_normal");
			}

			AddWorkerRoleIndex(PlayerChangeItemCom._State.fish.ToString() + "_" + 1, index.ToString());
			AddWorkerStateDic(index.ToString(), PlayerChangeItemCom._State.fish.ToString() + "_normal");
			EvtDispatcher.Trigger(Events.OnChangeFisherRole, 1, index);
		}
	}
}
