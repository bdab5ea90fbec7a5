/*
 * Holds data for a panel that follows Target at Offset and lists which box kinds are needed and
 * how many, plus flags for machine, ad-upgrade and level-lock views. Each bool is paired with the
 * count field after it. As a struct it is copied on assignment, and its default has every flag
 * false, every count zero and Target null.
 */
using UnityEngine;

/// <summary>
/// 箱子所需信息
/// </summary>
public struct BoxNeedInfo
{
        public Transform Target;//面板的跟随目标
        public Vector3 Offset;//面板的坐标默认偏移量
        public int Id;//Id标记
        public bool ChangeScale;//是否需要改变大小来适应镜头变化
        public float ScaleIndex;//大小变化的比例值
        public bool Base; //是否需要底箱
        public int BaseCount;//底箱数量
        public bool Package;//是否要小包装箱
        public int PackageCount;//小包装箱数量
        public bool Feed;//是否要饲料箱
        public int FeedCount;//饲料箱数量
        public bool Cheese;//是否要奶酪箱
        public int CheeseCount;//奶酪箱数量
        public bool Money;//是否需要金币箱
        public int MoneyCount;//金币箱数量
        public bool Egg;//需要鸡蛋箱
        public int EggCount;//鸡蛋的数量
        public bool Cake; //是否需要蛋糕箱
        public int CakeCount;//蛋糕数量
        public bool Fish;//是否需要鱼箱
        public int FishCount;//鱼数量
        public bool HaveMachiem;  //是否是机器
        public int MachiemIndex; //机器的序号，比如第几个鱼机器
        public bool RVToLevelUp;//是否广告出现升级
        public bool HaveLevel;   //是否出现提示N级解锁的view
        public int LevelIndex;  //机器解锁的等级

}
