public class SO
{
	//Goods whose price the goods table (GoodsTableUse) raises, valued as their BoxType index, and the
	//machine icons its need bubble cycles through (MACHINE_n shows icon n)
	public enum Type
	{
		JINWAN = 0,        //金碗: milk (BoxType.Base)
		YINWAN = 1,        //银碗: package (BoxType.Package)
		ZUOXUAN = 3,       //左旋: cheese (BoxType.Cheese)
		SHENGSIKE = 5,     //生死刻: egg (BoxType.Egg)
		QIONGHUAJIANG = 6, //琼华浆: cake (BoxType.Cake)
		MACHINE_5 = 5,
		MACHINE_6 = 6,
		MACHINE_7 = 7,
		MACHINE_8 = 8,
		MACHINE_9 = 9,
	}
}
