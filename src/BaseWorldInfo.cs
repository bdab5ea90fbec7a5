/*
 * Saved state of one world, that is one level scene: which build sites are open and what has been
 * given to those still shut, the loads of the truck and the ship that end the level, and the data
 * behind each world sub-model. PlayerInfo keeps one per level in worldInfos. The per-resource lists
 * are indexed by BoxType, so slot 4 holds coins.
 */
using System.Collections.Generic;
using System.Reflection;
using LitJson;

public class BaseWorldInfo : BaseSaveInfo {
    public int id;

    public bool isStartBaseUnlock;
    public bool isFeedUnlock;
    public bool isPackageMachiemUnlock;
    public bool isCheeseMachiemUnlock;
    public bool isTranslateMachiemUnlock;
    public bool isCakeUnlock;
    public bool isFactoryUnlock;
    public List<int> FeedUnlockUseList;
    public List<int> PackageMachiemUnlockUseList;
    public List<int> CheeseMachiemUnlockUseList;
    public List<int> TranslateMachiemUnlockUseList;
    public List<int> TruckUseList;
    public List<int> ShipUseList;

    // LandExpandModel: plot ids (0 is the starting farm, plot n is opened by land expand use n-1),
    // then one entry per land expand use.
    public List<int> UnlockLandIds;
    public int LandExpandUseLevel;
    public List<bool> LandUseUnlock;
    public List<string> LandCountDownTime;
    public List<List<int>> LandUnlockLastUse;
    public bool isTruckOver;
    public bool isTrainUnlock;

    // WorldGoodsModel
    public int GoodsUnlockLevel;
    public List<int> GoodsLevel;
    public List<int> GoodsUnlockLastUse;

    // ADRewardModel
    public int adWatchTimes;
    public float adWatchCD;
    public int adBaseBoxCount;
    public int adPackageBoxCount;
    public bool isADWorkerArrive;

    // TrainModel
    public bool isTrainStart;
    public bool isTrainMiddle;

    // MilkMachiemModel, one per milk machine
    public MilkMachiemInfo milkMachiemInfo;
    public MilkMachiemInfo secondMilkMachiemInfo;

    // PackageMachiemModel
    public int packageMachiemLevel;
    public int packageMachiemBaseBoxCount;
    public int packageMachiemPackageBoxCount;
    public List<int> PackageMachiemLastUse;

    // CheeseMachiemModel
    public int cheeseMachiemLevel;
    public int cheeseMachiemBaseBoxCount;
    public int cheeseMachiemCheeseBoxCount;
    public List<int> CheeseMachiemLastUse;

    // CakeMachiemModel
    public int cakeMachiemLevel;
    public int cakeMachiemEggBoxCount;
    public int cakeMachiemBaseBoxCount;
    public int cakeMachiemPackageBoxCount;
    public List<int> CakeMachiemLastUse;

    // TranslateMachiemModel
    public int translateMachiemLevel;
    public List<int> TranslateMachiemLastUse;

    // FeedFieldModel
    public int feedFieldLevel;
    public List<int> FeedFieldLastUse;

    // A new world: only the starting farm (plot 0) is there, every build site is shut (the first
    // milk station waits for StartOpenMilkUse), no land expand use is open yet (-1), and every
    // machine is at level 1 and empty.
    public override void InitDefault() {
        isStartBaseUnlock = false;
        isFeedUnlock = false;
        isPackageMachiemUnlock = false;
        isCheeseMachiemUnlock = false;
        isTranslateMachiemUnlock = false;
        isCakeUnlock = false;
        isFactoryUnlock = false;
        // The build sites ask for milk, packages and feed, so their lists start with those three.
        FeedUnlockUseList = new List<int> { 0, 0, 0 };
        PackageMachiemUnlockUseList = new List<int> { 0, 0, 0 };
        CheeseMachiemUnlockUseList = new List<int> { 0, 0, 0 };
        TranslateMachiemUnlockUseList = new List<int> { 0, 0, 0 };
        ResetLevelEndLoads();

        UnlockLandIds = new List<int> { 0 };
        LandExpandUseLevel = -1;
        LandUseUnlock = new List<bool>();
        LandCountDownTime = new List<string>();
        LandUnlockLastUse = new List<List<int>>();
        for (int i = 0; i < AppStatic.LandUnlockTimer.Count; i++) {
            LandUseUnlock.Add(false);
            LandCountDownTime.Add(TimeUtils.GetDateTimeStr());
            LandUnlockLastUse.Add(new List<int>());
        }
        isTruckOver = false;
        isTrainUnlock = false;

        GoodsUnlockLevel = 0;
        GoodsLevel = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
        GoodsUnlockLastUse = new List<int> { 0, 0, 0, 0, 0 };

        adWatchTimes = 0;
        // Like ShopInfo's CurWatchCD, so the first ad car is ready soon after the start.
        adWatchCD = 170;
        adBaseBoxCount = 0;
        adPackageBoxCount = 0;
        isADWorkerArrive = false;

        isTrainStart = false;
        isTrainMiddle = false;

        milkMachiemInfo = new MilkMachiemInfo();
        milkMachiemInfo.InitDefault();
        secondMilkMachiemInfo = new MilkMachiemInfo();
        secondMilkMachiemInfo.InitDefault();

        packageMachiemLevel = 1;
        packageMachiemBaseBoxCount = 0;
        packageMachiemPackageBoxCount = 0;
        PackageMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
        cheeseMachiemLevel = 1;
        cheeseMachiemBaseBoxCount = 0;
        cheeseMachiemCheeseBoxCount = 0;
        CheeseMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
        cakeMachiemLevel = 1;
        cakeMachiemEggBoxCount = 0;
        cakeMachiemBaseBoxCount = 0;
        cakeMachiemPackageBoxCount = 0;
        CakeMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
        translateMachiemLevel = 1;
        TranslateMachiemLastUse = new List<int> { 0, 0, 0, 0, 0 };
        feedFieldLevel = 1;
        FeedFieldLastUse = new List<int> { 0, 0, 0, 0, 0 };
    }

    public void Init() {
        InitDefault();
    }

    public void SetId(int worldId) {
        id = worldId;
    }

    // Carries the other world's progress into this one, keeping this world's id. The truck and
    // the ship belong to the level they end, so this world starts with empty loads. A JSON round
    // trip makes the copy deep, so the two worlds share no list or sub-info; other may be this.
    public void CopyByOtherInfo(BaseWorldInfo other) {
        BaseWorldInfo copy = JsonMapper.ToObject<BaseWorldInfo>(JsonMapper.ToJson(other));
        copy.id = id;
        copy.ResetLevelEndLoads();
        foreach (FieldInfo f in typeof(BaseWorldInfo).GetFields()) {
            f.SetValue(this, f.GetValue(copy));
        }
    }

    private void ResetLevelEndLoads() {
        // TruckUse reads one slot per need of AppStatic.ReachLevelCount (3), ShipUse one per need
        // of AppStatic.ReachLevelCount_Ship (7).
        TruckUseList = new List<int> { 0, 0, 0 };
        ShipUseList = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
    }
}
