/*
 * Wraps one BaseWorldInfo for the game: the build sites' unlock flags, the resources given to the
 * sites still shut, the truck and ship loads, and one sub-model for each part of the world. Every
 * getter and setter works on that same info object and hands out its live lists, so a change made
 * through any of them is in the info at once and is kept when the info is saved. AddUse is the one
 * counting step, and the sub-models call it too for their per-BoxType lists.
 */
using System.Collections.Generic;

public class BaseWorldModel
{
	/// <summary>
	/// Set only by Init. GetId and every unlock and list method read through it, so Init has to run
	/// before any of them.
	/// </summary>
	private BaseWorldInfo info;

	public LandExpandModel landExpandModel;
	public WorldGoodsModel worldGoodsModel;
	public ADRewardModel adRewardModel;
	public TrainModel trainModel;
	public MilkMachiemModel milkMachiemModel;
	public MilkMachiemModel secondMilkMachiemModel;
	public PackageMachiemModel packageMachiemModel;
	public CheeseMachiemModel cheeseMachiemModel;
	public CakeMachiemModel cakeMachiemModel;
	public TranslateMachiemModel translateMachiemModel;
	public FeedFieldModel feedFieldModel;
	public FactoryMachiemModel factoryMachiemModel;

	//--------------------------------------------------------------------------
	public static BaseWorldModel GetWorldModel(BaseWorldInfo winfo)
	{
		// Init runs before the model is returned; a model made with new and no Init has no info
		// and no sub-models.
		var w = new BaseWorldModel();
		w.Init(winfo);
		return w;
	}

	//The sub-models wrap parts of the info, so they are built again for every info
	public void Init(BaseWorldInfo winfo)
	{
		this.info = winfo;
		landExpandModel = LandExpandModel.GetLandExpandModel(winfo);
		worldGoodsModel = WorldGoodsModel.GetWorldGoodsModel(winfo);
		adRewardModel = ADRewardModel.GetADRewardModel(winfo);
		trainModel = TrainModel.GetTrainModel(winfo);
		// The two milk models hold the MilkMachiemInfo objects themselves, not the world info. If
		// those fields are replaced, as CopyByOtherInfo does, these models keep the old objects
		// until Init runs again.
		milkMachiemModel = MilkMachiemModel.GetMilkMachiemModel(winfo.milkMachiemInfo);
		secondMilkMachiemModel = MilkMachiemModel.GetMilkMachiemModel(winfo.secondMilkMachiemInfo);
		packageMachiemModel = PackageMachiemModel.GetPackageMachiemModel(winfo);
		cheeseMachiemModel = CheeseMachiemModel.GetCheeseMachiemModel(winfo);
		cakeMachiemModel = CakeMachiemModel.GetCakeMachiemModel(winfo);
		translateMachiemModel = TranslateMachiemModel.GetTranslateMachiemModel(winfo);
		feedFieldModel = FeedFieldModel.GetFeedFieldModel(winfo);
		// Made without the info; the factory's unlock flag is read and set through
		// GetFactoryUnlock and SetFactoryUnlock here.
		factoryMachiemModel = new FactoryMachiemModel();
	}

	public BaseWorldInfo GetInfo()
	{
		return info;
	}

	public int GetId()
	{
		return info.id;
	}

	//Adds count to slot index (a BoxType value), growing the list with zeros as needed
	internal static void AddUse(List<int> list, int index, int count)
	{
		// Pads with zeros up to index, so a short list grows to fit the slot. For example, a
		// three-slot site list given 25 coins at slot 4 goes from {0,0,0} to {0,0,0,0,25}. A
		// negative index skips the loop and throws on the indexer.
		while (list.Count <= index)
		{
			list.Add(0);
		}
		list[index] += count;
	}

	//--------------------------------------start milk station-------------------------------------------//
	public bool GetStartBaseUnlock()
	{
		return info.isStartBaseUnlock;
	}

	public void SetStartBaseUnlock(bool unlock)
	{
		info.isStartBaseUnlock = unlock;
	}

	//--------------------------------------feed field-------------------------------------------//
	public bool GetFeedUnlock()
	{
		return info.isFeedUnlock;
	}

	public void SetFeedUnlock(bool unlock)
	{
		info.isFeedUnlock = unlock;
	}

	/// <summary>
	/// The live saved list, indexed by BoxType; a caller that writes into it changes the save
	/// directly.
	/// </summary>
	public List<int> GetFeedUnlockUseList()
	{
		return info.FeedUnlockUseList;
	}

	/// <summary>
	/// Counts one more box of resource index given to the feed field site. The unlock flag is not
	/// touched; the caller sets it.
	/// </summary>
	public void ChangeFeedUnlockUseList(int index)
	{
		AddUse(info.FeedUnlockUseList, index, 1);
	}

	//--------------------------------------package machine-------------------------------------------//
	public bool GetPackageMachiemUnlock()
	{
		return info.isPackageMachiemUnlock;
	}

	public void SetPackageMachiemUnlock(bool unlock)
	{
		info.isPackageMachiemUnlock = unlock;
	}

	public List<int> GetPackageMachiemUnlockUseList()
	{
		return info.PackageMachiemUnlockUseList;
	}

	public void ChangePackageMachiemUnlockUseList(int index)
	{
		AddUse(info.PackageMachiemUnlockUseList, index, 1);
	}

	//--------------------------------------cheese machine-------------------------------------------//
	public bool GetCheeseMachiemUnlock()
	{
		return info.isCheeseMachiemUnlock;
	}

	public void SetCheeseMachiemUnlock(bool unlock)
	{
		info.isCheeseMachiemUnlock = unlock;
	}

	public List<int> GetCheeseMachiemUnlockUseList()
	{
		return info.CheeseMachiemUnlockUseList;
	}

	public void ChangeCheeseMachiemUnlockUseList(int index)
	{
		AddUse(info.CheeseMachiemUnlockUseList, index, 1);
	}

	//--------------------------------------conveyor-------------------------------------------//
	public bool GetTranslateMachiemUnlock()
	{
		return info.isTranslateMachiemUnlock;
	}

	public void SetTranslateMachiemUnlock(bool unlock)
	{
		info.isTranslateMachiemUnlock = unlock;
	}

	public List<int> GetTranslateMachiemUnlockUseList()
	{
		return info.TranslateMachiemUnlockUseList;
	}

	public void ChangeTranslateMachiemUnlockUseList(int index)
	{
		AddUse(info.TranslateMachiemUnlockUseList, index, 1);
	}

	//--------------------------------------cake machine, factory-------------------------------------------//
	public bool GetCakeUnlock()
	{
		return info.isCakeUnlock;
	}

	public void SetCakeUnlock(bool unlock)
	{
		info.isCakeUnlock = unlock;
	}

	public bool GetFactoryUnlock()
	{
		return info.isFactoryUnlock;
	}

	public void SetFactoryUnlock(bool unlock)
	{
		info.isFactoryUnlock = unlock;
	}

	//--------------------------------------truck, ship-------------------------------------------//
	public List<int> GetTruckUseList()
	{
		return info.TruckUseList;
	}

	/// <summary>
	/// Counts one box of resource index loaded on the truck; GetTruckUseList returns the running
	/// totals for each need.
	/// </summary>
	public void ChangeTruckUseList(int index)
	{
		AddUse(info.TruckUseList, index, 1);
	}

	public void ResetTruckUseList()
	{
		// A new three-slot list, one slot per truck need. A list fetched earlier from
		// GetTruckUseList still points at the old object.
		info.TruckUseList = new List<int> { 0, 0, 0 };
	}

	public List<int> GetShipUseList()
	{
		return info.ShipUseList;
	}

	/// <summary>
	/// Adds count coins to the ship's BoxType.Money slot, which lies inside its seven slots. For
	/// example, 50 and then 20 leaves 70 there.
	/// </summary>
	public void ChangeShipMoneyUse(int count)
	{
		AddUse(info.ShipUseList, (int)BoxType.Money, count);
	}
}
