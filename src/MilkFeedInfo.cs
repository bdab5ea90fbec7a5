/*
 * Saved trough of one cow stall of a milk machine: how full it is (0 to 1) and whether the stall
 * has been opened.
 */
public class MilkFeedInfo : BaseSaveInfo {
    public float Content;
    public bool isUnlock;

    public override void InitDefault() {
        // A new trough starts full, as FeederUse's content does.
        Content = 1f;
        isUnlock = false;
    }
}
