/*
 * Saved progress of one quest: its id, a counter kept as a decimal string so it can hold values of
 * any size, and flags for finish, reward and video reward.
 */
using System.Collections.Generic;
using System.Numerics;

public class QuestProgress
{
    public int id;
    public string progress;
    public bool isFinish = false;
    public bool gotReward = false;
    public bool gotVideoReward = false;

    public QuestProgress()
    {
    }

    public QuestProgress(int i, string p)
    {
        this.id = i;
        this.progress = p;
    }

    /// <summary>
    /// progress must hold a valid integer string. GetIntProgress also throws OverflowException when
    /// the value does not fit in an int, such as 3000000000.
    /// </summary>
    public BigInteger GetProgress()
    {
        return BigInteger.Parse(progress);
    }

    public int GetIntProgress()
    {
        return int.Parse(progress);
    }

    public void SetProgress(BigInteger num)
    {
        progress = num.ToString();
    }

    /// <summary>
    /// Once isFinish is true, later calls return at once, so a finished quest cannot be reset. Each
    /// call made while the quest is unfinished logs a finishquest analytics event with the quest id
    /// and the player level.
    /// </summary>
    public void SetFinish(bool finish)
    {
        if (isFinish)
        {
            return;
        }

        isFinish = finish;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("questId", id);
        dic.Add("level", DataStatic.player.GetLevel());
        Mgr.analyMgr.Event("finishquest", dic);
    }

    public void SetGotReward(bool reward)
    {
        gotReward = reward;
    }

    public bool HasGotReward()
    {
        return gotReward;
    }

    public void SetGotVideoReward(bool reward)
    {
        gotVideoReward = reward;
    }

    public bool HasGotVideoReward()
    {
        return gotVideoReward;
    }

    public bool IsFinish()
    {
        return isFinish;
    }
}
