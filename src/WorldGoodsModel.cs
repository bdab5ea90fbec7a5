using System.Collections.Generic;

//Goods are indexed by BoxType; the goods table (GoodsTableUse) raises their levels, and so their prices
public class WorldGoodsModel
{
	private BaseWorldInfo info;

	//coins one good sells for at goods level 0: milk, package, feed, cheese, coin, egg, cake, fish
	private static readonly int[] BasePrice = { 2, 4, 1, 6, 1, 3, 10, 5 };

	//--------------------------------------------------------------------------
	public static WorldGoodsModel GetWorldGoodsModel(BaseWorldInfo winfo)
	{
		var m = new WorldGoodsModel();
		m.info = winfo;
		return m;
	}

	//each goods level adds the level-0 price once more
	public int GetGoodsPrice(int index)
	{
		return BasePrice[index] * (GetGoodsLevel(index) + 1);
	}

	public int GetGoodsLevel(int index)
	{
		return info.GoodsLevel[index];
	}

	public void SetGoodsLevel(int index, int level)
	{
		info.GoodsLevel[index] = level;
	}

	//--------------------------------------goods table-------------------------------------------//
	//how many goods table steps are done
	public int GetUnlockLevel()
	{
		return info.GoodsUnlockLevel;
	}

	public void SetUnlockLevel(int level)
	{
		info.GoodsUnlockLevel = level;
	}

	public List<int> GetUnlockLevelLastUse()
	{
		return info.GoodsUnlockLastUse;
	}

	public void ChangeUnlockLevelLastUse(int index)
	{
		BaseWorldModel.AddUse(info.GoodsUnlockLastUse, index, 1);
	}

	public void ChangeUnlockLevelLastMoneyUse(int count)
	{
		BaseWorldModel.AddUse(info.GoodsUnlockLastUse, (int)BoxType.Money, count);
	}

	public void ResetUnlockLevelLastUse()
	{
		info.GoodsUnlockLastUse = new List<int> { 0, 0, 0, 0, 0 };
	}
}
