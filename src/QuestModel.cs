/*
 * Runs the quest flow for one player by pairing the saved progress in info with live BaseQuest
 * objects kept in currentQuests. Init builds each live quest through StartQuest, which calls
 * CreateNewQuestById to pick a subclass from the data row's Type and then starts the quest with
 * OnFinishQuest as its finish callback. When a quest finishes, the callback marks its saved entry
 * finished and asks the UI to refresh. GetRewardAndStartNext grants the reward and then
 * StartNextQuest swaps the old quest for the next one in both lists. Reward, progress and
 * quest-switch changes are written out through SaveInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestModel
{
    /// <summary>
    /// Persisted quest state: saved progress entries, the current title index and reward flags.
    /// Every SaveInfo call writes this object.
    /// </summary>
    public QuestInfo info;

    public List<QuestTitleData> titleDatas;

    /// <summary>
    /// Static quest rows, looked up by id in GetDataById.
    /// </summary>
    public List<QuestData> datas;

    /// <summary>
    /// Live quest objects, one for each entry started from info.currentQuests; they are matched to
    /// saved entries by id.
    /// </summary>
    public List<BaseQuest> currentQuests = new List<BaseQuest>();


    public QuestModel(QuestInfo i, List<QuestTitleData> titelDatas, List<QuestData> ds)
    {
        this.info = i;
        // Copies only the list containers, so later adds or removes on the caller's lists do not
        // change these; the elements themselves are shared.
        this.titleDatas = new List<QuestTitleData>(titelDatas);
        this.datas = new List<QuestData>(ds);
    }

    /// <summary>
    /// Builds and starts a live quest for each saved entry; it must run before GetCurrentQuest or
    /// the reward calls can find any quest.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < info.currentQuests.Count; ++i)
        {
            StartQuest(info.currentQuests[i]);
        }
    }

    /// <summary>
    /// Calls OnFinish on every live quest and empties the list. Saved progress in info is left as
    /// it is, so a later Init rebuilds the same quests.
    /// </summary>
    public void Dispose()
    {
        for (int i = 0; i < currentQuests.Count; ++i)
        {
            currentQuests[i].OnFinish();
        }

        currentQuests.Clear();
    }

    public List<BaseQuest> GetCurrentQuests()
    {
        return currentQuests;
    }

    /// <summary>
    /// Lets each live quest re-check its state through OnChange.
    /// </summary>
    public void RefreshCurrentQuests()
    {
        for (int i = 0; i < currentQuests.Count; ++i)
        {
            currentQuests[i].OnChange();
        }
    }

    /// <summary>
    /// Scans the whole list without stopping, so with duplicate ids the last match wins; returns
    /// null when no row has the id.
    /// </summary>
    public QuestData GetDataById(int id)
    {
        QuestData resultData = null;
        datas.ForEach((QuestData d) =>
        {
            if (d.Id == id)
            {
                resultData = d;
            }
        });
        return resultData;
    }

    /// <summary>
    /// A positive limit is used as the group id, and 0 or below falls back to the current title. A
    /// missing group gives an empty list either way; a found group's ids are copied, so callers may
    /// change the result.
    /// </summary>
    public List<int> GetNextQuestsId(int limit = 0)
    {
        if (limit > 0)
        {
            var titleData = DicStatic.GetQuestGroupById(limit);
            if (titleData != null)
            {
                return new List<int>(titleData.QuestIds);
            }
            return new List<int>();
        }
        else
        {
            var titleData = DicStatic.GetQuestGroupById(info.CurQuestTitle);
            if (titleData != null)
            {
                return new List<int>(titleData.QuestIds);
            }
            return new List<int>();
        }
    }

    /// <summary>
    /// Returns 1 while the current title index is below the limit for the player's level, else -1,
    /// which StartNextQuest treats as no next quest. With a level entry of 5, title 3 gives 1 and
    /// title 5 gives -1.
    /// </summary>
    public int GetNextQuestId()
    {
        if (info.CurQuestTitle < AppStatic.QuestLimitIndex[DataStatic.player.GetLevel()])
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    public List<int> GetCityStartQuestsId(int cityId)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            List<int> list = new List<int>();
            list.Add(datas[i].Id);
            return list;
        }
        return new List<int>();
    }

    private bool CurrentQuestContain(int id)
    {
        var quest = currentQuests.Find(q => q.id == id) != null;
        return quest;
    }

    /// <summary>
    /// Throws when the id is not live, so GetRewardAndStartNext and StartNextQuest stop with an
    /// exception rather than act on null.
    /// </summary>
    public BaseQuest GetCurrentQuest(int id)
    {
        var quest = currentQuests.Find(q => q.id == id);
        if (quest != null)
        {
            return quest;
        }
        else
        {
            throw new Exception("Cant find quest id:" + id);
        }
    }

    /// <summary>
    /// Passed to each quest as its finish callback in StartQuest. A quest that is no longer in
    /// currentQuests is ignored, so a late callback from a replaced quest changes nothing.
    /// </summary>
    private void OnFinishQuest(BaseQuest quest)
    {
        if (currentQuests.Contains(quest))
        {
            quest.OnFinish();
            for (int i = 0; i < info.currentQuests.Count; i++)
            {
                if (info.currentQuests[i].id == quest.id)
                {
                    // Marks the saved entry as finished so that the state survives a reload.
                    info.currentQuests[i].SetFinish(true);
                }
            }

            EvtDispatcher.Trigger(Events.OnRefreshQuestUI);
        }
    }

    public void SetGotReward(int id, bool flag)
    {
        // Reward flags live in info, and each setter saves at once.
        info.SetGotReward(id, flag);
        SaveInfo();
    }

    public bool GetGotReward(int id)
    {
        return info.GetGotReward(id);
    }

    public void SetGotVideoReward(int id, bool flag)
    {
        info.SetGotVideoReward(id, flag);
        SaveInfo();
    }

    public bool GetGotVideoReward(int id)
    {
        return info.GetGotVideoReward(id);
    }

    public bool GetRewardAndStartNext(int id, int diffType, Vector3 pos)
    {
        // The reward is granted only for a finished quest, but the switch to the next quest is
        // tried either way and its result is returned.
        var quest = GetCurrentQuest(id);
        if (quest.IsFinish())
        {
            SetGotReward(id, true);
            quest.GetReward(diffType, pos);
            SaveInfo();
        }

        return StartNextQuest(id);
    }

    //任务系统
    public bool StartNextQuest(int oldId)
    {
        // When GetNextQuestId gives -1, the old quest stays live and only a save happens.
        // Otherwise the old quest leaves both lists and the next one starts.
        var quest = GetCurrentQuest(oldId);
        var nextId = -1;
        bool result = false;
        nextId = GetNextQuestId();
        if (nextId != -1)
        {
            result = true;
            currentQuests.Remove(quest);
            for (int i = 0; i < info.currentQuests.Count; i++)
            {
                if (info.currentQuests[i].id == quest.id)
                {
                    info.currentQuests.RemoveAt(i);
                }
            }
            // The new entry starts at progress "0". It is added to info before StartQuest so that
            // the saved and live lists stay in step.
            var progress = new QuestProgress(nextId, "0");
            info.currentQuests.Add(progress);
            StartQuest(progress);
        }

        SaveInfo();

        return result;
    }

    private void StartQuest(QuestProgress progress)
    {
        var quest = CreateNewQuestById(progress.id);
        // The quest is added before Start is called, so a quest that finishes inside Start still
        // passes the Contains check in OnFinishQuest.
        currentQuests.Add(quest);
        quest.Start(OnFinishQuest);
    }

    //任务系统
    public BaseQuest CreateNewQuestById(int id)
    {
        var data = GetDataById(id);
        // Picks the quest subclass from the row's Type. Every subclass gets the same six
        // constructor arguments.
        switch ((eQuestType)data.Type)
        {
            case eQuestType.GetStartOpenMilk:
                return new GetStartOpenMilkQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnlockMilkMachiem:
                return new UnlockMilkMachiemQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.AddCows:
                return new AddCowsQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum, data.RewardId);
            case eQuestType.PutResourcesToTruck:
                return new PutResourcesToTruckQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.GetMilkMachiemMilk:
                return new GetMilkMachiemMilkQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.PutResourcesToTech:
                return new PutResourcesToTechQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnlockPackageMachiem:
                return new UnlockPackageMachiemQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.BuilkPackageMachiem:
                return new BuilkPackageMachiemQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.PutResourcesToPackage:
                return new PutResourcesToPackageQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.CompleteLevel:
                return new CompleteLevelQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockLvTwoMilkMachiemTech:
                return new UnLockLvTwoMilkMachiemTechQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockLvTwoPackageMachiemTech:
                return new UnLockLvTwoPackageMachiemTechQuest(id, data.QuestText, data.Type, data.Value,
                    data.RewardNum, data.RewardId);
            case eQuestType.LevelUpMachiem:
                return new LevelUpMachiemQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockLvOneFeedTech:
                return new UnLockLvOneFeedTechQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockLvOneFeed:
                return new UnLockLvOneFeedQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.FeedCows:
                return new FeedCowsQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum, data.RewardId);
            case eQuestType.UnLockLvOneFeedWorkerTech:
                return new UnLockLvOneFeedWorkerTechQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockLvTwoFeed:
                return new UnLockLvTwoFeedQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockCheeseMachiem:
                return new UnLockCheeseMachiemQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockTrainStation:
                return new UnLockTrainStationQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockCruise:
                return new UnLockCruiseQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.SellGoods:
                return new SellGoodsQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum, data.RewardId);
            case eQuestType.UnLockChickenFarm:
                return new UnLockChickenFarmQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnLockFishPlace:
                return new UnLockFishPlaceQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
            case eQuestType.UnlockFishWorker:
                return new UnlockFishWorkerQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum,
                    data.RewardId);
        }

        // Types with no case fall back to a plain BaseQuest.
        return new BaseQuest(id, data.QuestText, data.Type, data.Value, data.RewardNum, data.RewardId);
    }

    public void SetQuestProgress(int id, System.Numerics.BigInteger value)
    {
        // Saves once for each matching entry; an id with no entry changes nothing and saves
        // nothing.
        for (int i = 0; i < info.currentQuests.Count; i++)
        {
            if (info.currentQuests[i].id == id)
            {
                info.currentQuests[i].SetProgress(value);
                SaveInfo();
            }
        }
    }

    public System.Numerics.BigInteger GetQuestProgress(int id)
    {
        // Returns 0 when no saved entry has the id, the same value as a quest with zero progress.
        for (int i = 0; i < info.currentQuests.Count; i++)
        {
            if (info.currentQuests[i].id == id)
            {
                return info.currentQuests[i].GetProgress();
            }
        }

        return 0;
    }

    public int GetIntQuestProgress(int id)
    {
        for (int i = 0; i < info.currentQuests.Count; i++)
        {
            if (info.currentQuests[i].id == id)
            {
                return info.currentQuests[i].GetIntProgress();
            }
        }

        return 0;
    }

    public void SetTotalQuestHasGotReward(bool index)
    {
        info.SetTotalGotReward(index);
        SaveInfo();
    }

    public bool GetTotalQuestHasGotReward()
    {
        return info.GetTotalGotReward();
    }

    public string GetQuestTextById(int id)
    {
        return GetDataById(id).QuestText;
    }

    public string GetQuestTitleTextById()
    {
        // Builds the localization key from the title index, so title 3 gives "QuestTitle_3".
        // Returns an empty string when no quest group exists for that index.
        if (DicStatic.GetQuestGroupById(info.CurQuestTitle) != null)
        {
            return Mgr.localizationMgr.GetStr("QuestTitle_" + info.CurQuestTitle.ToString());
        }
        return string.Empty;
    }

    void SaveInfo()
    {
        // Writes the whole info object through the save manager.
        Mgr.saveMgr.Save<QuestInfo>(info);
    }
}
