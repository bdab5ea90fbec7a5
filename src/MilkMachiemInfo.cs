/*
 * Saved state of one milk machine: its level, how many cow stalls are open (CurIndex counts the
 * first stall too), the milk boxes waiting in it, one trough per stall, and the resources already
 * given towards its next level.
 */
using System.Collections.Generic;

public class MilkMachiemInfo : BaseSaveInfo {
    public int CurLevel;
    public int CurIndex;
    public int CurContainBaseBoxCount;
    public List<MilkFeedInfo> milkFeedInfos;
    public List<int> UnlockLevelLastUse;

    public override void InitDefault() {
        CurLevel = 1;
        CurIndex = 1;
        CurContainBaseBoxCount = 0;
        // A machine has at most 12 stalls (Milks01 to Milks12 at level 3).
        milkFeedInfos = new List<MilkFeedInfo>();
        for (int i = 0; i < 12; i++) {
            MilkFeedInfo feed = new MilkFeedInfo();
            feed.InitDefault();
            milkFeedInfos.Add(feed);
        }
        UnlockLevelLastUse = new List<int> { 0, 0, 0, 0, 0 };
    }
}
