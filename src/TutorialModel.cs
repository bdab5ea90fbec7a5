/// <summary>
/// Wraps the saved TutorialInfo and exposes one flag per tutorial: new island, ship upgrade,
/// level-up, phase change, speed boosts and quests. Each setter writes its flag and saves the whole
/// TutorialInfo through Mgr.saveMgr at once, so finishing a tutorial persists immediately.
/// GetTutorial must run first, because every other method reads the info that Init stores.
/// </summary>
public class TutorialModel
{
	private TutorialInfo info;

	//--------------------------------------------------------------------------
	public static TutorialModel GetTutorial(TutorialInfo tinfo)
	{
		var p = new TutorialModel();
		p.Init(tinfo);
		return p;
	}

	public void Init(TutorialInfo tinfo)
	{
		this.info = tinfo;
	}

	public void SetFinishNewIslandTutorial(bool hasFinish)
	{
		info.hasFinishNewIslandTutorial = hasFinish;
		Save();
	}
	public bool HasFinishNewIslandTutorial()
	{
		return info.hasFinishNewIslandTutorial;
	}

	public void SetShipUpgradeTutorial(bool hasFinish)
	{
		info.hasFinishUpgradeShipTutorial = hasFinish;
		Save();
	}
	public bool HasFinishUpgradeShipTutorial()
	{
		return info.hasFinishUpgradeShipTutorial;
	}

	public void SetLevelupTutorial(bool hasFinish)
	{
		info.hasFinishLevelupTutorial = hasFinish;
		Save();
	}
	public bool HasFinishLevelupTutorial()
	{
		return info.hasFinishLevelupTutorial;
	}

	public void SetPhaseChangeTutorial(bool hasFinish)
	{
		info.hasFinishPhaseTutorial = hasFinish;
		Save();
	}
	public bool HasFinishPhaseTutorial()
	{
		return info.hasFinishPhaseTutorial;
	}

	public void SetSpeedBoostsTutorial(bool hasFinish)
	{
		info.hasFinishSpeedBoostsTutorial = hasFinish;
		Save();
	}
	public bool HasFinishSpeedBoostsTutorial()
	{
		return info.hasFinishSpeedBoostsTutorial;
	}
	
	public void SetQuestTutorial(bool hasFinish)
	{
		info.hasFinishQuestTutorial = hasFinish;
		Save();
	}
	public bool HasFinishQuestTutorial()
	{
		return info.hasFinishQuestTutorial;
	}



	public void Save()
	{
		Mgr.saveMgr.Save<TutorialInfo>(info);
	}
}
