/*
 * Saved quest state of the player, stored as a BaseSaveInfo that QuestHandler reads, rewrites and
 * saves. currentQuests carries each active quest's id, progress and reward flags. The other lists
 * record quest ids per city, cities already finished, and ids already marked by
 * QuestHandler.GetFinishQuestId.
 */
using System;
using System.Collections.Generic;

public class QuestInfo : BaseSaveInfo
{
    public List<QuestProgress> currentQuests; //当前进行任务
    public List<int> recordQuests; //记录任务id
    public List<int> recordFinishCity; //记录已完成任务的城市id
    public List<int> finishQuestId; //已完成了的任务id
    public int CurQuestTitle; //当前任务阶段
    public string refreshTime; //刷新时间
    public bool hasTotalQuestGotReward; //是否领取总奖励


    /// <summary>
    /// Gives every list an empty instance, so the lookups below and QuestHandler's Clear and Add
    /// calls never meet a null list.
    /// </summary>
    public override void InitDefault()
    {
        currentQuests = new List<QuestProgress>();
        recordQuests = new List<int>();
        recordFinishCity = new List<int>();
        finishQuestId = new List<int>();
        CurQuestTitle = 0;
        refreshTime = "";
        hasTotalQuestGotReward = false;
    }

    /// <summary>
    /// Updates every entry with a matching id, not only the first. An unknown id changes nothing.
    /// </summary>
    public void SetGotReward(int id, bool hasGot)
    {
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == id)
            {
                currentQuests[i].SetGotReward(hasGot);
            }
        }
    }

    /// <summary>
    /// Returns the flag of the first entry with this id, or false when no entry matches.
    /// </summary>
    public bool GetGotReward(int id)
    {
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == id)
            {
                return currentQuests[i].HasGotReward();
            }
        }

        return false;
    }

    public void SetGotVideoReward(int id, bool hasGot)
    {
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == id)
            {
                currentQuests[i].SetGotVideoReward(hasGot);
            }
        }
    }

    public bool GetGotVideoReward(int id)
    {
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == id)
            {
                return currentQuests[i].HasGotVideoReward();
            }
        }

        return false;
    }

    public void SetTotalGotReward(bool index)
    {
        hasTotalQuestGotReward = index;
    }

    public bool GetTotalGotReward()
    {
        return hasTotalQuestGotReward;
    }

    /// <summary>
    /// refreshTime is kept as a string and is converted to a DateTime by TimeUtils on each call.
    /// </summary>
    public DateTime GetQuestRefreshTime()
    {
        return TimeUtils.GetDateTime(refreshTime);
    }
}
