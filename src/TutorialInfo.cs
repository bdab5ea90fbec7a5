/// <summary>
/// Saved completion flags for six tutorials. All are false after InitDefault, so a fresh save
/// counts every tutorial as unfinished.
/// </summary>
public class TutorialInfo : BaseSaveInfo {
    public bool hasFinishNewIslandTutorial;
    public bool hasFinishUpgradeShipTutorial;
    public bool hasFinishLevelupTutorial;
    public bool hasFinishPhaseTutorial;

	public bool hasFinishSpeedBoostsTutorial;
	public bool hasFinishQuestTutorial;


    public override void InitDefault() {
        this.hasFinishUpgradeShipTutorial = false;
        this.hasFinishLevelupTutorial = false;
        this.hasFinishNewIslandTutorial = false;
        this.hasFinishPhaseTutorial = false;
		this.hasFinishSpeedBoostsTutorial = false;
		this.hasFinishQuestTutorial = false;
    }
}
