/// <summary>
/// 问题类型
/// </summary>
public enum eQuestType
{
    /// <summary>
    /// Values are explicit and run 1 to 25 with no zero member, so an unset eQuestType field holds
    /// 0, which names no quest. Because the numbers are explicit, reordering these lines keeps each
    /// quest's value.
    /// </summary>
    GetStartOpenMilk = 1,//得到开始收集牛奶按钮
    UnlockMilkMachiem = 2,//解锁收集牛奶机械按钮
    AddCows = 3,//增加新奶牛
    PutResourcesToTruck = 4,//装资源到卡车
    GetMilkMachiemMilk = 5,//收集牛奶机械收集牛奶
    PutResourcesToTech = 6,//将资源放到科技师
    UnlockPackageMachiem = 7,//解锁牛奶包装机械
    BuilkPackageMachiem = 8,//包装牛奶
    PutResourcesToPackage = 9,//上交资源
    CompleteLevel = 10,//完成级关卡
    UnLockLvTwoMilkMachiemTech = 11,//升级牛奶工厂2级科技
    UnLockLvTwoPackageMachiemTech = 12,//升级牛奶包装2级科技(又称芝士)
    LevelUpMachiem = 13,//升级机器
    UnLockLvOneFeedTech = 14,//升级牛饲料1级科技(又称饲料机器)
    UnLockLvOneFeed = 15,//得到开始收集饲料按钮
    FeedCows = 16,//解锁喂养动物按钮
    UnLockLvOneFeedWorkerTech = 17,//升级牛饲料1级科技工人(又称饲料机器工人)
    UnLockLvTwoFeed = 18,//得到开始升级牛饲料2级科技(又称饲料机器)
    UnLockCheeseMachiem = 19,//开始解锁芝士工厂机器
    UnLockTrainStation = 20,//解锁火车站
    UnLockCruise = 21,//解锁游船
    SellGoods = 22,//出售货物(展示广场部分暂时搁置)
    UnLockChickenFarm = 23,//解锁鸡蛋工厂
    UnLockFishPlace = 24,//解锁鱼工厂
    /// <summary>
    /// The last value is 25. A new quest type needs an unused number, because duplicate values
    /// would make two names compare equal.
    /// </summary>
    UnlockFishWorker = 25,//解锁渔夫
}
