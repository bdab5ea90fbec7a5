/// <summary>
/// 游戏全局常量
/// </summary>
public class Const
{
	#region 项目基础配置

	/// <summary>
	/// 游戏名称（用于显示 eg: 微信，qq，大众点评）
	/// </summary>
	public const string APP_NAME = "";

	/// <summary>
	/// UI画布宽 
	/// </summary>
	public const int APP_WIDTH = 1125;

	/// <summary>
	/// UI画布高
	/// </summary>
	public const int APP_HEIGHT = 2001;

	/// <summary>
	/// PHP 加密使用的 Secret 要与服务器一致
	/// </summary>
	public const string APP_SECRET = "YOUR_APP_SECRET";
	
	/// <summary>
	/// UI类型（UGUI/NGUI）
	/// </summary>
	public const eUIType UITYPE = eUIType.UGUI;
	
	/// <summary>
	/// 屏幕适配类型
	/// </summary>
	public const eUIMatchType UIMATCH = eUIMatchType.Dock;
	
	/// <summary>
	/// 游戏开始场景Load
	/// </summary>
	public const int MAX_LOAD = 2;

	#endregion

	#region AD

	/// <summary>
	/// Short ad format tags for banner, interstitial and rewarded video. They are plain strings.
	/// </summary>
	public const string BNR_ID = "BNR";
    public const string INT_ID = "INT";
    public const string RV_ID = "RV";

	/// <summary>
	/// Store and SDK identifiers held as literal text. Nothing in these classes derives or checks
	/// them.
	/// </summary>
	public const string APPSTORE_ID  =   "YOUR_APPSTORE_ID";
    public const string FACEBOOK_ID = "YOUR_FACEBOOK_APP_ID";
    public const string TENJIN_ID = "YOUR_TENJIN_API_KEY";
    /// <summary>
    /// Both store links end in an id parameter with no value, so a store identifier has to be
    /// appended to form a usable link, for example IOS_URL + APPSTORE_ID.
    /// </summary>
    public const string IOS_URL = "itms-apps://itunes.apple.com/app/id";
    public const string GP_URL = "market://details?id=";

    /// <summary>
    /// Ad unit identifiers for the banner and interstitial placements. The rewarded unit follows
    /// below.
    /// </summary>
    public const string BANNER_AD1 = "YOUR_BANNER_AD_UNIT_ID";
    public const string INTERSTITIAL_AD1 = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    public const string REWARD_VIDEO_AD1 = "YOUR_REWARDED_AD_UNIT_ID";


    /// <summary>
    /// SDK key string kept with the ad unit identifiers.
    /// </summary>
    public const string MOPUB_APPLOVIN = "YOUR_APPLOVIN_SDK_KEY";

    /// <summary>
    /// Gameplay tuning numbers. No unit is stated for any of them, so check every reader before
    /// changing one.
    /// </summary>
    public const int MaxLevelIndex = 6;
    public const int StartBaseBoxCount = 8;

    public const int GrassAddCount = 9;
    public const int DropBigCount = 50;
    public const int DropResourcesTimer = 10;

    /// <summary>
    /// This is a float, unlike the integer tuning values above, so fractional speeds are possible.
    /// </summary>
    public const float WorkerSpeed = 3;

    // unlock
    public const string AD_RESOURCES = "adcarres";
    /// <summary>
    /// Each unlock key is a distinct lowercase string beginning with "ad". Keep new keys distinct
    /// from these and from the event keys further down.
    /// </summary>
    public const string AD_SmallRESOURCES = "addropres";
    public const string AD_WatchGetMoney = "adsalemoney";
    public const string AD_WatchFlashRole = "adunlockrole";
    public const string AD_UnlockEva = "adunlockevarole";
    public const string AD_UseFlash = "aduseflashrole";
    public const string AD_WatchRemoveUseTimer = "adremoveunlocktimer";
    public const string AD_UnlockTech = "adunlocktech";

    /// <summary>
    /// Integer intervals with no stated unit. The float interstitial values below are a separate
    /// set.
    /// </summary>
    public const int PlayerWatchAdInter = 90;
    public const int PlayerWatchSaleAdInter = 180;
    public const int PlayerWatchFlashRoleTimer = 180;

    /// <summary>
    /// These values rise group by group: 60, then 120, then 1000.
    /// </summary>
    public const float Interstitial_groupOne = 60f;
    public const float Interstitial_groupTwo = 120f;
    public const float Interstitial_groupThree = 1000f;

    public const int MaxUnlockStatueIndex = 5;

    public const int UnlockStatueMachiem = 10001;

    /// <summary>
    /// Tech ids run from 1 to 29 with no gaps or repeats. Their order interleaves items and levels
    /// instead of grouping them, so a new tech needs the next free value, 30.
    /// </summary>
    public const int techLv2Bag = 1;
    public const int techLv1PackageMachiem = 2;
    public const int techLv2PackageMachiem  =  3;
    public const int techLv2MilkMachiem  =  4;
    public const int techlv1Feed  =  5;
    public const int techLv1FeedWorker  =  6;
    public const int techLv3Bag  =  7;
    public const int techLv1MilkWorker  =  8;
    public const int techLv1CheeseMachiem  =  9;
    public const int techLv2FeedWorker  =  10;
    public const int techLv1CheeseWorker  =  11;
    public const int techLv3PackageMachiem  =  12;
    public const int techLv3MilkMachiem  =  13;
    public const int techLv2MilkWorker  =  14;
    public const int techLv2CheeseMachiem  =  15;
    public const int techLv4Bag  =  16;
    public const int techLv1EggWorker  =  17;
    public const int techLv1FishWorker  =  18;
    public const int techLv3CheeseMachiem  =  19;
    public const int techLv1MilkMachiemSecond  =  20;
    public const int techLv4PackageMachiem  =  21;
    public const int techLv2MilkMachiemSecond  =  22;
    public const int techLv5Bag  =  23;
    public const int techLv5PackageMachiem  =  24;
    public const int techLv4CheeseMachiem  =  25;
    public const int techLv2CakeMachiem  =  26;
    public const int techLv5CheeseMachiem  =  27;
    public const int techLv3CakeMachiem  =  28;
    public const int techLv6Bag  =  29;

    /// <summary>
    /// Price-upgrade ids cycle Milk, Package, Cheese, Egg, Cake within each level, so level n with
    /// product k gives (n - 1) * 5 + k. For example, level 2 Cheese is 5 + 3 = 8. These numbers
    /// overlap the tech ids, so the same value names different things in each set.
    /// </summary>
    public const int goodsLv1MilkPriceUP  =  1;
    public const int goodsLv1PackagePriceUP  =  2;
    public const int goodsLv1CheesePriceUP  =  3;
    public const int goodsLv1EggPriceUP  =  4;
    public const int goodsLv1CakePriceUP  =  5;
    public const int goodsLv2MilkPriceUP  =  6;
    public const int goodsLv2PackagePriceUP  =  7;
    public const int goodsLv2CheesePriceUP  =  8;
    public const int goodsLv2EggPriceUP  =  9;
    public const int goodsLv2CakePriceUP  =  10;
    public const int goodsLv3MilkPriceUP  =  11;
    public const int goodsLv3PackagePriceUP  =  12;
    public const int goodsLv3CheesePriceUP  =  13;
    public const int goodsLv3EggPriceUP  =  14;
    public const int goodsLv3CakePriceUP  =  15;

    /// <summary>
    /// TechUI values run from 1 to 17 and skip 5. They also overlap the tech and goods ids.
    /// </summary>
    public const int TechUIPackageMachiem   =  1;
    public const int TechUIFeed  =  2;
    public const int TechUIBag  =  3;
    public const int TechUIMilkMachiem  =  4;

    public const int TechUIFeedWorker  =  6;
    public const int TechUIMilkWorker  =  7;
    public const int TechUICheeseMachiem  =  8;
    public const int TechUICheeseWorker  =  9;
    public const int TechUIFishWorker  =  10;
    public const int TechUIEggWorker  =  11;
    public const int TechUIMilkPriceUP  =  12;
    public const int TechUIPackagePriceUP  =  13;
    public const int TechUICheesePriceUP  =  14;
    public const int TechUIEggPriceUP  =  15;
    public const int TechUICakePriceUP  =  16;
    public const int TechUICakeMachiem  =  17;
    


    /// <summary>
    /// Privacy policy link and support contact address, kept as literal strings.
    /// </summary>
    public const string PRIVACY_URL = "https://privacy.example/PrivacyPolicy.html";
    public const string EMAIL = "support@mail.example";

 


    /// <summary>
    /// The values are the literal texts "INT_ID" and "RV_ID". They are not the values of the INT_ID
    /// and RV_ID constants above, which are "INT" and "RV".
    /// </summary>
    public const string AND_INT = "INT_ID";
    public const string AND_RV = "RV_ID";

    /// <summary>
    /// Each of these keys holds the text of its own constant name.
    /// </summary>
    public const string Interstitial_Gap_Sec = "Interstitial_Gap_Sec";
    public const string NoInterAd_Show_Gap = "NoInterAd_Show_Gap";
    public const string Enable_Force_Inter = "Enable_Force_Inter";

    // reward video delegate key
    public const string RV_DelegateKey = "rv_testreceived";

    // event
    public const string OnFirstGetMilk = "firstgetmilk";

    /// <summary>
    /// Event names are distinct lowercase tokens. A new event needs a value not already taken,
    /// including QUEST_FINISH's "QuestFinish" below.
    /// </summary>
    public const string OnFirstPutMilk = "firstusemilk";

    public const string OnTruckOver = "truckover";

    public const string OnMilkMachiemLevelUp = "milkmachiemlv";

    public const string OnPackageMachiemLevelUp = "packagemachiemlv";

    public const string OnCheeseMachiemLevelUp = "cheesemachiemlv";

    public const string OnUnlockLandLevel = "unlocklandarea";

    public const string OnUnlockTechLevel = "unlocktechlv";

    public const string OnUnlockStatueLevel = "unlockstatuelv";

    public const string OnFinishQuest = "finishquest";

    // reward
    public const string REWARD_OFFLINE = "OfflineEarnings";
    /// <summary>
    /// Reward keys use PascalCase text, unlike the lowercase event keys, and each value is
    /// distinct.
    /// </summary>
    public const string REWARD_LEVELUP = "Levelup";
    public const string REWARD_CRAB = "Crab";
    public const string REWARD_SUBMARINE = "Submarine";
    public const string REWARD_BOOST = "Boost";
    public const string REWARD_VIP = "VIP";
    public const string REWARD_DOUBLE_REVENUE = "DoubleRevenue";
    public const string REWARD_UB_PROFIT = "UpgradeButtonProfit";
    public const string REWARD_UB_SPEED = "UpgradeButtonSpeed";
    public const string REWARD_UB_THIRD = "UpgradeButtonThird";
    public const string REWARD_RESETDAILYMISSION = "ResetDailyMissions";

    public const string INTERSTITIAL_CLOSE = "InterstitialClose";

    // 关卡
    public const string First_App_Launch = "first_app_launch";
    /// <summary>
    /// Some values differ from their constant names. Island_Half_Percent holds island_50_percent
    /// and OfflineEarn_Displayed holds OE_displayed, so search by both value and name when tracing
    /// one.
    /// </summary>
    public const string Island_Half_Percent = "island_50_percent";
    public const string Island_Completed = "island_completed";
    public const string Level_Achieved = "level_achieved";
    public const string OfflineEarn_Displayed = "OE_displayed";
    public const string Island_PhaseOne = "island_phase1";
    public const string Map_Open = "map_open";
    public const string Game_Finish = "game_finished";

    // cp
    public const string BONUS_PROPOSED = "bonus_proposed";
    public const string BONUS_DISPLAYED = "bonus_displayed";
    public const string SC_RECEIVED = "sc_received";
    public const string QUEST_FINISH = "QuestFinish";
    /// <summary>
    /// Only BONUS_DURATION is marked as seconds. The two gap values state no unit.
    /// </summary>
    public const float BONUS_GAP = 30;
    public const float VIP_GAP = 60;
    public const float BONUS_DURATION = 15;  //15秒

    // product_id
    public const string BUY_NOAD = "buynoad";
    /// <summary>
    /// Purchase action keys, separate from the store product ids below.
    /// </summary>
    public const string BUY_NOINTERAD = "buynointerad";

    /// <summary>
    /// Store product ids. IAPListenerCom.Buy looks up a PayOrder's itemId with WithID on the loaded
    /// catalog; an id with no match is logged as an error and the purchase never starts.
    /// </summary>
    public const string NOAD_PRODUCT_ID = "calbeto.milkinc.noads";

    public const string NOAD_PRODUCTBUYINTER_ID = "calbeto.milkinc.noadsdiscount";

    public const string NOINTERAD_PRODUCT_ID = "calbeto.milkinc.nointerads";

    // push
    public const string PushEventNormal = "Push_normal";
    /// <summary>
    /// The two push event keys differ only in suffix. The title and message strings below are
    /// player-facing English text.
    /// </summary>
    public const string PushEventTrain = "Push_Train";
    public const string PushTitle = "Milk Inc.";
    public const string Push1 = "Your milk inc. is sitting idle, come back and check them!"; // push1
    public const string Push2 = "Unlock more machines for your milk inc!"; // push2
    public const string Push3 = "Are you forgetting something? Your cows need to be fed!"; // push3
    public const string PushTrainTitle = "The train has arrived!";
    public const string PushTrain = "The train has arrived! They will buy the product at a higher price!"; // pushtrain
    #endregion
}
