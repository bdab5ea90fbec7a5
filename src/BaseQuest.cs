/*
 * Holds one quest's data from its constructor arguments and gives the hooks that subclasses
 * override to report finishing and progress. Start keeps a finish callback and fires it at once if
 * the quest is already finished, and OnFinish drops it. The base versions never finish and report
 * zero progress, so real behaviour comes from overrides. Target and limit numbers are read from
 * valueStr, which holds either one integer or two integers joined by a comma, and reward flags are
 * looked up by quest id.
 */
using System.Numerics;
using UnityEngine;

public class BaseQuest
{
    //Args
    public int id;
    public string desStr;
    public string valueStr;
    public eQuestType questType;
    public string rewardNumStr;
    public int rewardType;


    public System.Action<BaseQuest> onFinishCb;

    public BaseQuest(int i, string des, int typeInt, string value, string reward, int rType)
    {
        id = i;
        desStr = des;
        valueStr = value;
        questType = (eQuestType)typeInt;
        rewardNumStr = reward;
        rewardType = rType;
    }

    public virtual void Start(System.Action<BaseQuest> fcb)
    {
        onFinishCb = fcb;
        // Checking right away lets a quest that is already met when it starts report through the
        // callback without waiting for a change.
        if (IsFinish())
        {
            onFinishCb?.Invoke(this);
        }

    }
    public virtual string GetInfoTxt()
    {
        // The key is built from the enum member's name, so each quest type reads its own
        // localization entry.
        return Mgr.localizationMgr.GetStr("QuestPanel_Info_" + questType.ToString());
    }


    public virtual bool IsFinish()
    {
        return false;
    }



    public virtual void OnFinish()
    {
        // With the callback cleared, a finished quest cannot report a second time.
        onFinishCb = null;
    }

    public virtual void OnChange()
    {

    }
    public virtual float GetProgress()
    {
        return 0;
    }

    public virtual int GetCurrentValue()
    {
        return 0;
    }
    public virtual int GetTargetValue()
    {
        return 0;
    }
    public int GetTargetInt()
    {
        // For "5,10" this returns 5, and for "7" it returns 7; int.Parse throws FormatException on
        // any part that is not an integer.
        var ss = valueStr.Split(',');
        if (ss.Length > 1)
        {
            return int.Parse(ss[0]);
        }
        return int.Parse(valueStr);
    }
    public int GetLimitInt()
    {
        var ss = valueStr.Split(',');
        if (ss.Length > 1)
        {
            // The second part is lowered by one, so "5,10" gives a limit of 9, while a single
            // value "7" gives 7, the same as the target.
            return int.Parse(ss[1])-1;
        }
        return int.Parse(valueStr);
    }
    #region RewardPart
    public bool GetHasGotReward()
    {
        return QuestHandler.GetQuestHasGotReward(id);
    }
    public bool GetHasGotVideoReward()
    {
        return QuestHandler.GetQuestHasGotVideoReward(id);
    }

    public void GetReward(int diffType, UnityEngine.Vector3 pos)
    {
        switch (rewardType)
        {
            case 1:
                BigInteger cash = BigInteger.Parse(rewardNumStr);
                break;
            case 2:
                int diamond = int.Parse(rewardNumStr);
                break;
            case 3:
                float tu = float.Parse(rewardNumStr);           
                break;
            default:
                break;
        }
    }

    #endregion
}
