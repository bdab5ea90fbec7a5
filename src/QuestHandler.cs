/*
 * Static entry point for the quest system. It keeps one shared QuestModel, built from the player's
 * saved QuestInfo and the quest tables, and most members read or rewrite quests through that
 * model, so Init must run before them. Methods that replace the active quests follow one order:
 * model.Dispose, clear currentQuests and finishQuestId, add new QuestProgress entries, then
 * model.Init. Quest objects report their counts back through SetQuestValue. GetCurAllQuestFinish
 * moves the player to the next title stage once every current quest is finished.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class QuestHandler
{
    /// <summary>
    /// Shared by every member that touches quests; it is null until Init runs and again after
    /// Dispose.
    /// </summary>
    public static QuestModel model;

    /// <summary>
    /// Guards Init so that a second call does not build a second model.
    /// </summary>
    private static bool isInit = false;

    public static void Init()
    {
        if (isInit)
        {
            return;
        }

        isInit = true;
        var info = DataStatic.player.GetQuestInfo();
        model = new QuestModel(info, Mgr.protoMgr.GetData().m_QuestTitleData, Mgr.protoMgr.GetData().m_QuestData);
        // SetQuest builds a fresh quest set when the saved list is empty, and otherwise
        // re-initialises the model on the saved quests.
        SetQuest(info);
    }

    public static void Dispose()
    {
        model.Dispose();
        model = null;
    }

    /// <summary>
    /// Replaces the active quests when the player moves city. recordQuests is indexed by city id:
    /// with Count 3 and moveCityId 2, the stored id recordQuests[2] becomes the only quest. Without
    /// such an entry, the model's start quests for that city are used instead.
    /// </summary>
    public static void RecordQuest(int moveCityId)
    {
        QuestInfo info = DataStatic.player.GetQuestInfo();
        List<int> recordList;
        if (info.recordQuests.Count > moveCityId)
        {
            recordList = new List<int> { info.recordQuests[moveCityId] };
            model.Dispose();
            info.currentQuests.Clear();
            info.finishQuestId.Clear();
            for (int i = 0; i < recordList.Count; i++)
            {
                // A city listed in recordFinishCity gets its recorded quest back already finished
                // and rewarded, with progress "1". The break stops an unfinished copy from also
                // being added below.
                if (info.recordFinishCity.Contains(moveCityId))
                {
                    QuestProgress p = new QuestProgress(recordList[i], "1");
                    p.SetFinish(true);
                    p.SetGotReward(true);
                    info.currentQuests.Add(p);
                    break;
                }
                info.currentQuests.Add(new QuestProgress(recordList[i], "0"));
            }
            model.Init();
        }
        else
        {
            List<int> targetQuestId = model.GetCityStartQuestsId(moveCityId);
            model.Dispose();
            info.currentQuests.Clear();
            info.finishQuestId.Clear();
            for (int i = 0; i < targetQuestId.Count; i++)
            {
                info.currentQuests.Add(new QuestProgress(targetQuestId[i], "0"));
            }

            model.Init();
        }
    }

    public static void RefreshCurrentQuests()
    {
        model.RefreshCurrentQuests();
    }

    /// <summary>
    /// An empty saved list starts a new set and clears the total-reward flag. Any other list
    /// resumes the saved quests.
    /// </summary>
    public static void SetQuest(QuestInfo info)
    {
        if (CanRefresh())
        {
            model.Dispose();
            SetTotalQuestHasGotReward(false);
            info.finishQuestId.Clear();
            info.currentQuests.Clear();
            SelectQuests(info);
        }
        else
        {
            model.Init();
        }
    }

    /// <summary>
    /// Moves to the next title stage, so CurQuestTitle 2 becomes 3, announces the change and then
    /// loads that stage's quests. The action runs only when SelectQuests finds no next quest.
    /// </summary>
    public static void RefreshQuest(Action action = null)
    {
        QuestInfo info = DataStatic.player.GetQuestInfo();
        info.CurQuestTitle = info.CurQuestTitle + 1;
        EvtDispatcher.Trigger(Events.OnAddQuestTitle);
        SelectQuests(info, action);
    }

    public static void ChangeSceneRefreshQuest(Action action = null)
    {
        QuestInfo info = DataStatic.player.GetQuestInfo();
        // Here the stage is looked up in a table indexed by player level, instead of being counted
        // on from the previous stage.
        info.CurQuestTitle = AppStatic.QuestLimitIndex[DataStatic.player.GetLevel()];

        model.Dispose();
        List<int> ids = model.GetNextQuestsId(0);
        info.currentQuests.Clear();
        info.finishQuestId.Clear();
        for (int i = 0; i < ids.Count; i++)
        {
            info.currentQuests.Add(new QuestProgress(ids[i], "0"));
        }

        model.Init();
    }

    static void SelectQuests(QuestInfo info, Action action = null)
    {
        // A result of -1 means no quest is left. In that case the saved lists are not touched and
        // only the callback runs.
        if (model.GetNextQuestId() != -1)
        {
            model.Dispose();
            List<int> ids = model.GetNextQuestsId(0);
            info.currentQuests.Clear();
            info.finishQuestId.Clear();
            for (int i = 0; i < ids.Count; i++)
            {
                info.currentQuests.Add(new QuestProgress(ids[i], "0"));
            }

            model.Init();
        }
        else
        {
            action?.Invoke();
        }
    }

    /// <summary>
    /// Returns a new list, so callers can add to it or remove from it without changing the model's
    /// list. The quest objects in it are still the model's own.
    /// </summary>
    public static List<BaseQuest> GetCurrentQuest()
    {
        return new List<BaseQuest>(model.currentQuests);
    }

    public static List<QuestProgress> GetCurrentProgress()
    {
        return new List<QuestProgress>(model.info.currentQuests);
    }

    public static BaseQuest GetQuestById(int id)
    {
        return model.GetCurrentQuest(id);
    }

    /// <summary>
    /// Returns nothing. When every current quest is finished it calls RefreshQuest. The Count check
    /// stops an empty list, which passes the loop as all finished, from advancing the stage.
    /// </summary>
    public static void GetCurAllQuestFinish()
    {
        bool isAllFinish = true;
        for (int i = 0; i < GetCurrentQuest().Count; i++)
        {
            if (!GetCurrentQuest()[i].IsFinish())
            {
                isAllFinish = false;
            }
        }

        if (isAllFinish && GetCurrentQuest().Count > 0)
        {
            RefreshQuest();
        }
    }

    public static bool GetAllTaskFinish()
    {
        return model.GetNextQuestId() == -1;
    }

    public static void SetQuestValue(int id, BigInteger value)
    {
        model.SetQuestProgress(id, value);
    }

    public static BigInteger GetQuestValue(int id)
    {
        return model.GetQuestProgress(id);
    }

    public static int GetIntQuestValue(int id)
    {
        return model.GetIntQuestProgress(id);
    }

    public static void SetQuestHasGotReward(int id, bool flag)
    {
        model.SetGotReward(id, flag);
    }

    public static bool GetQuestHasGotReward(int id)
    {
        return model.GetGotReward(id);
    }

    public static void SetQuestHasGotVideoReward(int id, bool flag)
    {
        model.SetGotVideoReward(id, flag);
    }

    public static bool GetQuestHasGotVideoReward(int id)
    {
        return model.GetGotVideoReward(id);
    }

    public static void SetTotalQuestHasGotReward(bool index)
    {
        model.SetTotalQuestHasGotReward(index);
    }

    public static bool GetTotalQuestHasGotReward()
    {
        return model.GetTotalQuestHasGotReward();
    }

    /// <summary>
    /// Returns true at the first quest that is finished but whose reward flag is not yet set.
    /// </summary>
    public static bool GetHasNeedGetRewardQuest()
    {
        for (int i = 0; i < model.GetCurrentQuests().Count; i++)
        {
            if (model.GetCurrentQuests()[i].IsFinish() && !GetQuestHasGotReward(model.GetCurrentQuests()[i].id))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when every current quest is both finished and rewarded. An empty list also gives
    /// true.
    /// </summary>
    public static bool GetCanGotTotalQuestReward()
    {
        bool enougth = true;
        for (int i = 0; i < GetCurrentQuest().Count; i++)
        {
            if (!GetCurrentQuest()[i].IsFinish() || !GetCurrentQuest()[i].GetHasGotReward())
            {
                enougth = false;
            }
        }

        return enougth;
    }

    /// <summary>
    /// Stops at the first unfinished quest. An empty list gives true.
    /// </summary>
    public static bool IsCurrentQuestFinish()
    {
        List<BaseQuest> quests = model.GetCurrentQuests();
        for (int i = 0; i < quests.Count; i++)
        {
            if (!quests[i].IsFinish())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Works as read-and-mark. The first call for an id records it, saves QuestInfo and returns
    /// false. Later calls return true until a reset clears finishQuestId. For example, two calls
    /// with id 7 return false and then true.
    /// </summary>
    public static bool GetFinishQuestId(int id)
    {
        QuestInfo info = DataStatic.player.GetQuestInfo();
        if (info.finishQuestId.Contains(id))
        {
            return true;
        }
        else
        {
            info.finishQuestId.Add(id);
            Mgr.saveMgr.Save(info);
            return false;
        }
    }

    /// <summary>
    /// 是否可刷新
    /// </summary>
    /// <returns></returns>
    public static bool CanRefresh()
    {
        // An empty saved list means no quest set is in progress, and that is the condition that
        // lets SetQuest build a new one.
        var list = DataStatic.player.GetQuestInfo().currentQuests;
        return list.Count == 0;
    }

    public static string GetQuestTitleText()
    {
        return model.GetQuestTitleTextById();
    }
}
