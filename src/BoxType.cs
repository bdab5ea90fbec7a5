/// <summary>
/// 箱子类型
/// </summary>
public enum BoxType
{
	/// <summary>
	/// Values 0 to 7 follow the box flag order in BoxNeedInfo.
	/// </summary>
	Base = 0,//底箱
	Package = 1,//小包装箱
	Feed = 2,//饲料箱
	Cheese = 3,//奶酪箱
	Money = 4,//金币箱
	Egg = 5,//鸡蛋箱
	Cake = 6,//蛋糕箱
	Fish = 7,//鱼箱
}
