/*
 * Drives the bubble for unlocking a chain of statues. Init loads the current statue's requirement
 * from player data, or generates one if none is stored, subtracts what has already been delivered
 * and shows the bubble. UseForWork and UseForGiveMoney take deliveries, and coins in slot 4 are
 * taken only by UseForGiveMoney. When every slot is met, the saved statue index advances, progress
 * is cleared and a new requirement is saved for the next Init. FreshUI updates the bubble created
 * in Init by reusing its BubbleId.
 */
using System.Collections.Generic;
using UnityEngine;

public class LimitStatueWorkerUse : UseResourse
{
    /// <summary>
    /// Zero-based position in the statue chain; it is read in Init and goes up by one each time a
    /// statue's needs are all met.
    /// </summary>
    public int StatueIndex;

    public override void Init()
    {
        StatueIndex = DataStatic.player.GetUnlockStatueIndex();
        List<int> statueNeedInfo = DataStatic.player.GetStatueUnlockNeed();

        // A stored list with fewer than two entries counts as no requirement, so one is generated
        // for the current statue, saved and then read back.
        if (statueNeedInfo.Count < 2)
        {
            DataStatic.player.SetStatueUnlockNeed(CreatStatueNeed(StatueIndex));         
            statueNeedInfo = DataStatic.player.GetStatueUnlockNeed();
        }

        // maxNum is summed before saved progress is subtracted, so the event gets the full total;
        // for [0,0,50,0,0,50] it is 100.
        int maxNum = 0;
        MachiemIndex = StatueIndex + 1;

        // need is cleared first so that a repeated Init does not append to the previous statue's
        // list.
        need.Clear();
        for (int i = 0; i < statueNeedInfo.Count; i++)
        {
            need.Add(statueNeedInfo[i]);
            maxNum += statueNeedInfo[i];
        }

        // Slots that start with a positive amount stay visible even after their remaining count
        // drops to zero.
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

        // Saved deliveries are subtracted slot by slot and clamped at zero; if the saved list is
        // shorter than need, the later slots keep their full amount.
        List<int> changeList = DataStatic.player.GetUnlockStatueLastUse();
        for (int i = 0; i < need.Count; i++)
        {
            if (changeList.Count - 1 < i)
            {
                break;
            }

            need[i] -= changeList[i];

            if (need[i] < 0)
            {
                need[i] = 0;
            }

        }

        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = true;
        }

        Offset = new Vector3(-1, 6, 0);
        info.Target = transform;
        BubbleId = S1.GetNewBubbleID();
        info.Id = BubbleId;
        info.Offset = Offset;
        info.ChangeScale = true;
        info.ScaleIndex = ScaleIndex;
        // Slots 0 to 2 are read without a length check, so the list needs at least three entries;
        // CreatStatueNeed always returns at least four. Slots 3 to 7 are set only when the list
        // reaches them.
        info.Base = need[0] != 0 || forceShow[0];
        info.BaseCount = need[0];
        info.Package = need[1] != 0 || forceShow[1];
        info.PackageCount = need[1];
        info.Feed = need[2] != 0 || forceShow[2];
        info.FeedCount = need[2];
        if (need.Count > 3)
        {
            info.Cheese = need[3] != 0 || forceShow[3];
            info.CheeseCount = need[3];
        }
        if (need.Count > 4)
        {
            info.Money = need[4] != 0 || forceShow[4];
            info.MoneyCount = need[4];
        }
        if (need.Count > 5)
        {
            info.Egg = need[5] != 0 || forceShow[5];
            info.EggCount = need[5];
        }
        if (need.Count > 6)
        {
            info.Cake = need[6] != 0 || forceShow[6];
            info.CakeCount = need[6];
        }
        if (need.Count > 7)
        {
            info.Fish = need[7] != 0 || forceShow[7];
            info.FishCount = need[7];
        }

        info.HaveMachiem = MachiemIndex != 0;
        info.MachiemIndex = MachiemIndex;
        info.HaveLevel = MaxLevel != 0;
        info.LevelIndex = CurLevel;
        EvtDispatcher.Trigger(Events.OnShowStatueResources, maxNum, info);
    }

    /// <summary>
    /// Each call delivers one unit to slot index and saves it; for slot 4 (coins) only the refresh
    /// and the completion check run.
    /// </summary>
    public override void UseForWork(int index)
    {
        if (index != 4)
        {
            need[index] -= 1;
            DataStatic.player.ChangeUnlockStatueLastUse(index);
        }

        FreshUI();

        // On completion the next index and its requirement are saved at once, so the next Init
        // reads them instead of generating new ones; an index of 5 or more also sets the unlock
        // flag.
        if (IsAllNeedFull())
        {
            StatueIndex++;
            DataStatic.player.ResetUnlockStatueLastUse();
            if (StatueIndex >= 5)
            {
                DataStatic.player.SetUnlockStatue(true);
            }
            DataStatic.player.SetUnlockStatueIndex(StatueIndex);
            DataStatic.player.SetStatueUnlockNeed(CreatStatueNeed(StatueIndex));

            OnFinish();
        }
    }

    public override void UseForGiveMoney(int index)
    {
        // Here index is a coin amount: it is removed from the money slot and from the player's
        // coins, and saved as money progress.
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero);
        DataStatic.player.ChangeUnlockStatueLastMoneyUse(index);
    }

    /// <summary>
    /// Picks two different random slots that each need (index + 1) * 50, fills every lower slot
    /// with 0 and pads the list to four. Example: index 0 with picks 2 then 5 gives
    /// [0,0,50,0,0,50]; picks 5 then 2 build six entries and then overwrite slot 2; picks 0 and 1
    /// give [50,50,0,0].
    /// </summary>
    private List<int> CreatStatueNeed(int index)
    {
        int totalNum = (index + 1) * 50;

        List<int> typeList = new List<int>();
        // Six types by default, seven once land 7 is unlocked and eight once land 9 is unlocked;
        // the land 9 check runs second, so it wins when both are unlocked.
        int typeCount = 6;
        if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(7))
        {
            typeCount = 7;
        }
        if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(9))
        {
            typeCount = 8;
        }

        int index1 = GetRandomIndex(0, typeCount, typeList);
        typeList.Add(index1);

        int index2 = GetRandomIndex(0, typeCount, typeList);
        typeList.Add(index2);

        List<int> targetList = new List<int>();
        for (int i = 0; i < typeList.Count; i++)
        {
            int targetIndex = typeList[i];

            if (targetList.Count > targetIndex)
            {
                targetList[targetIndex] = totalNum;
            }
            else
            {
                int offSet = targetIndex - targetList.Count;
                for (int j = 0; j < offSet; j++)
                {
                    targetList.Add(0);
                }
                targetList.Add(totalNum);
            }
        }

        if (targetList.Count < 4)
        {
            int addCount = 4 - targetList.Count;
            for (int i = 0; i < addCount; i++)
            {
                targetList.Add(0);
            }
        }

        return targetList;
    }

    /// <summary>
    /// Retries recursively until Random.Range, whose int form excludes max, returns a value not
    /// already in list.
    /// </summary>
    public int GetRandomIndex(int min, int max, List<int> list)
    {
        int index = Random.Range(min, max);
        if (list.Contains(index))
        {
            return GetRandomIndex(min, max, list);
        }
        else
        {
            return index;
        }
    }

    /// <summary>
    /// Uses the same slot-to-field mapping as Init, with the existing BubbleId so the shown bubble
    /// is updated.
    /// </summary>
    public override void FreshUI()
    {
        BoxNeedInfo boxNeedInfo = new BoxNeedInfo();
        boxNeedInfo.Id = BubbleId;

        boxNeedInfo.Base = need[0] != 0 || forceShow[0];
        boxNeedInfo.BaseCount = need[0];
        boxNeedInfo.Package = need[1] != 0 || forceShow[1];
        boxNeedInfo.PackageCount = need[1];
        boxNeedInfo.HaveMachiem = MachiemIndex != 0;
        boxNeedInfo.MachiemIndex = MachiemIndex;
        boxNeedInfo.Feed = need[2] != 0 || forceShow[2];
        boxNeedInfo.FeedCount = need[2];    

        if (need.Count > 3)
        {
            boxNeedInfo.Cheese = need[3] != 0 || forceShow[3];
            boxNeedInfo.CheeseCount = need[3];
        }
        if (need.Count > 4)
        {
            boxNeedInfo.Money = need[4] != 0 || forceShow[4];
            boxNeedInfo.MoneyCount = need[4];
        }
        if (need.Count > 5)
        {
            boxNeedInfo.Egg = need[5] != 0 || forceShow[5];
            boxNeedInfo.EggCount = need[5];
        }
        if (need.Count > 6)
        {
            boxNeedInfo.Cake = need[6] != 0 || forceShow[6];
            boxNeedInfo.CakeCount = need[6];
        }
        if (need.Count > 7)
        {
            boxNeedInfo.Fish = need[7] != 0 || forceShow[7];
            boxNeedInfo.FishCount = need[7];
        }

        boxNeedInfo.HaveLevel = MaxLevel != 0;
        boxNeedInfo.LevelIndex = CurLevel;
        boxNeedInfo.Offset = Offset;

        EvtDispatcher.Trigger(Events.OnChangeBoxNeed, boxNeedInfo);
    }

    public override void OnFinish()
    {
        base.OnFinish();

    }
}
