/*
 * Static helpers for analytics events. Most methods pack their arguments into a string-keyed
 * dictionary under fixed parameter names such as placement, Island_ID, level, quest_ID or
 * booster_ID. FirstAppLaunch reports whether the player is entering the game for the first time.
 * InterstitalShown, MapOpen and OnBuy have empty bodies. The methods share no state and can be
 * called in any order.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

//xd：判断是否免费领取金币、激励广告、通关、丢弃。关卡、优惠 字符输出
public class GPGAnalyticsHandler
{
    /// <summary>
    /// Reads the first-enter flag from DataStatic.player, so player data must already be loaded;
    /// ClassThatShowPopup calls this after DataStatic.Init.
    /// </summary>
    public static bool FirstAppLaunch()
    {
        if (DataStatic.player.GetIsFirstEnterGame())
        {
            return true;
        }

        return false;
    }


    public static void InterstitalShown(Dictionary<string, object> dic)
    {
    }
    public static void RewardedShown(string place, int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("placement", place);
        // Island_ID goes in as a string here, while the other event methods add it as an int.
        dic.Add("Island_ID", islandId.ToString());
    }
    public static void GameFinished(int islandId)
    {
        // Only builds the event while the player's game-finished flag is still false, so once that
        // flag is set, later calls do nothing.
        if (!DataStatic.player.GetIsGameFinish())
        {
            Debug.Log("GAMEFINISH!");
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("Island_ID", islandId);

        }
    }
    //通关当前关卡
    public static void Level_Achieved(int level, int islandId)
    {
        // Each call creates a new dictionary, so the fixed keys are added once and Add never meets
        // a duplicate key.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("level", level);
        dic.Add("Island_ID", islandId);

    }

    //点击离线奖励的领取按钮的时候
    public static void OfflineEarnDisplay(int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("Island_ID", islandId);
    }
    public static void NoAdsPurchased(int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("Island_ID", islandId);
    }

    public static void BonusPropose(string placement, int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("placement", placement);
        dic.Add("Island_ID", islandId);

    }
    public static void BonusDisplay(string placement, int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("placement", placement);
        dic.Add("Island_ID", islandId);

    }

    public static void QuestCompleted(int questId, int difficultType, int islandId)
    {
        // Difficulty codes map 1 to Easy, 2 to Regular and 3 to Hard. Any other code, such as 0 or
        // 4, falls through the default branch and keeps the initial Easy.
        string questDifficulty = "Easy";
        switch (difficultType)
        {
            case 1:
                questDifficulty = "Easy";
                break;
            case 2:
                questDifficulty = "Regular";
                break;
            case 3:
                questDifficulty = "Hard";
                break;
            default:

                break;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("quest_ID", questId);
        dic.Add("quest_difficulty", questDifficulty);
        dic.Add("Island_ID", islandId);
    }

    //任务小奖励领取
    public static void QuestRewardtaken(int questId, int difficultType, int islandId)
    {
        // Uses the same code-to-difficulty mapping as QuestCompleted, with Easy for unknown codes.
        string questDifficulty = "Easy";

        switch (difficultType)
        {
            case 1:
                questDifficulty = "Easy";
                break;
            case 2:
                questDifficulty = "Regular";
                break;
            case 3:
                questDifficulty = "Hard";
                break;
            default:

                break;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("quest_ID", questId);
        dic.Add("quest_difficulty", questDifficulty);
        dic.Add("Island_ID", islandId);
    }

    public static void QuestBigRewardtaken(int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("Island_ID", islandId);
    }

    //booster的Id
    public static void BoosterCollected(string boosterID, int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("booster_ID", boosterID);
        dic.Add("Island_ID", islandId);
    }
    public static void BoosterActivated(string boosterID, int islandId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("booster_ID", boosterID);
        dic.Add("Island_ID", islandId);

    }
    public static void ScReceived(string placement, int islandId, System.Numerics.BigInteger value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("placement", placement);
        dic.Add("Island_ID", islandId);
        // The BigInteger amount is stored as its decimal string, so values beyond the range of
        // long keep all their digits.
        dic.Add("value", value.ToString());
    }
    public static void MapOpen()
    {

    }
    public static void OnBuy(UnityEngine.Purchasing.PurchaseEventArgs args)
    {

    }

}
