/*
 * Holds game-wide settings as public static fields that any code can read or overwrite while the
 * game runs, so a change is seen by every later reader. The lists are lookup tables read by index
 * with no bounds checks here, so callers must keep indexes inside each table. The outer and inner
 * lists are shared objects, so editing one alters it for everyone.
 */
using System.Collections.Generic;

public class AppStatic
{
    public static string ShowEvtName = "init";

    public static bool isOpenPay = false;

    public static bool Interstitial_Open = true;
    public static int Interstital_levelup = 1;
    public static float Interstitial_pause_afterRV = 60;
    public static float Interstitial_frequency = 150;
    public static float Interstitial_startupdelay = 30;
    public static int NoInterAd_Show_Gap = 4;
    public static int OpenForceInter = 0;
    public static bool isOpenForceInter = false;
    public static int CurShowInterAdTimes = 4;
    public static int Notifications = 1;
    public static int Sfx = 1;
    public static int Music = 1;
    public static int Noads_offer = 1;
    public static int GoodsLevelUnlockMaxIndex = 15;
    /// <summary>
    /// Seven non-decreasing entries; the last two are equal.
    /// </summary>
    public static List<int> MilkLevelUnlockMaxIndex = new List<int>
    {
        0,2,8,15,19,29,29
    };
    /// <summary>
    /// Twelve rows: the first eight hold three values and the last four hold four, so index 3
    /// exists only from row 8 on.
    /// </summary>
    public static List<List<int>> MilkMachiemIndexCount = new List<List<int>>
    {
        new List<int> { 0,0,0}, new List<int> { 5,0,0}, new List<int> { 7,0,0}, new List<int> { 10,0,0},
        new List<int> { 0,15,0},new List<int> { 0,20,0},new List<int> { 0,30,0},new List<int> { 0,40,0},
        new List<int> { 0,0,0,15},new List<int> { 0,0,0,30},new List<int> { 0,0,0,45},new List<int> { 0,0,0,60},
    };

    /// <summary>
    /// Row 0 has three values; every later row has five, with only index 4 non-zero.
    /// </summary>
    public static List<List<int>> SecondMilkMachiemIndexCount = new List<List<int>>
    {
        new List<int> { 0,0,0}, new List<int> { 0,0,0,0,250},
        new List<int>{0,0,0,0,300 }, new List<int> { 0,0,0,0,350 },
        new List<int>{0,0,0,0,400 }, new List<int> { 0,0,0,0,450 },
        new List<int>{0,0,0,0,1000 }, new List<int> { 0,0,0,0,1200 },
        new List<int>{0,0,0,0,1400 }, new List<int> { 0,0,0,0,1600 },
        new List<int>{0,0,0,0,1800 }, new List<int> { 0,0,0,0,2000 },
    };
    /// <summary>
    /// Six rows of three; the third value is 0 in every row.
    /// </summary>
    public static List<List<int>> ReachLevelCount = new List<List<int>> {
        new List<int>{20,0,0},
        new List<int>{40,20,0},
        new List<int>{70,40,0},
        new List<int>{100,60,0},
        new List<int>{180,70,0},
        new List<int>{240,90,0}
    };

    /// <summary>
    /// Seven rows of seven values, with only index 4 non-zero, rising from 150 to 100000.
    /// </summary>
    public static List<List<int>> ReachLevelCount_Ship = new List<List<int>> {
        new List<int>{ 0, 0, 0, 0, 150,0, 0},
        new List<int> { 0, 0, 0, 0, 150,0, 0 },
        new List<int> { 0, 0, 0, 0, 150,0, 0 },
        new List<int> { 0, 0, 0, 0, 688,0, 0 },
        new List<int> { 0, 0, 0, 0, 1888,0, 0 },
        new List<int> { 0, 0, 0, 0, 5888,0, 0 },
        new List<int>{ 0, 0, 0, 0, 100000,0, 0},
    };

    /// <summary>
    /// Eight non-decreasing entries that end in three 12s.
    /// </summary>
    public static List<int> QuestLimitIndex = new List<int>
    {
        0,2,5,9,11,12,12,12
    };

    /// <summary>
    /// Twelve entries; the products are plain integers, for example 15*60 is 900 and 2*60 is 120.
    /// </summary>
    public static List<int> LandUnlockTimer = new List<int>
    {
        10, 60, 15, 50, 15*60,
        2*60, 5*60,20 * 60, 3 * 60, 20 * 60, 30 * 60, 50 * 60
    };

  public static string SceneName = "S101"; 

    /// <summary>
    /// The only constant here; every other member is a static field that can change while the game
    /// runs.
    /// </summary>
    public const float STOP_DISTANCE = 0.5f;
    public static int CurEggManEggCount = 0;
    public static int EggManEggMaxCount = 20;
    public static bool isCheat = false;
    public static bool isATT = false;
    public static float BasicSpeed = 1;
    public static float SpeedMultiplying = 1;
    //是否开启画质优化
    public static bool FpsOptimization = true;
    public static bool isCrack = false;
    public static bool isOpenFactory = false;
    public static bool LoadSaveProgress = true;
    public static float GameTimeScale = 1F;
    public static bool paylistener = false;
    public static bool datalistener = false;
    public static bool playbgm = false;
    public static bool fakedata = false;
}
