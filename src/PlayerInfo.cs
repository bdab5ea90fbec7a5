/*
 * Holds the player's saved progress: currency, levels, unlocked roles and statues, worker skins
 * and states, quest data and per-world info. Fields are public so Fill and JSON serialization can
 * reach them, and InitDefault sets up a fresh game.
 */
using System.Collections.Generic;

public class PlayerInfo : BaseSaveInfo {
    public int coinStr;
    public int gem;
    public int level;
    public int UnlockLevel;
    public int CurRoleIndex;
    public int lastEnterLevelTimes;
    public int lastFinishLevelTimes;
    public List<int> UnlockLevelLastUse = new List<int>();
    public List<int> UnlockRoleList=new List<int>();
    public string createDataStr;
    public bool isGameFinish;
    public bool isNotificationEnable;
    public bool isFirstGetMilk;
    public bool isFirstUseMilk;
    public bool isFirstUnlockMilkMachiem;
    public bool isOpenAfterTruckDirectionPanel;
    public Dictionary<string,string > WorkerRoleIndex = new Dictionary<string,string>(); //To record what skin the worker is using
    public Dictionary<string, string > WorkerStateDic = new Dictionary<string,string>();  //To record the worker state,state about use(only player or none),use(anim)
    public List<int> startLevel = new List<int>();
    public List<PlayerChangeItemCom._State> followWorker = new List<PlayerChangeItemCom._State>();
    public int watchFlashRoleTimes;
    public bool isFirstEnter = true;
    public string watchFlashRoleTimer = string.Empty;
    public double adAggregatedValue;


    public bool isUnlockStatue;
    public int curUnlockStatueIndex;
    public List<int> StatueUnlockNeed = new List<int>();
    public List<int> UnlockStatueLastUse = new List<int>();
    public int UnlockQuestPlayerIndex;
    public QuestInfo questInfo;


    public List<BaseWorldInfo> worldInfos = new List<BaseWorldInfo>(); 


    /// <summary>
    /// Replaces every collection with a new empty or seeded instance, so calling it on a loaded
    /// object discards that state.
    /// </summary>
    public override void InitDefault() {
        this.UnlockQuestPlayerIndex = 0;
        this.questInfo = new QuestInfo();
        this.questInfo.InitDefault();
        this.createDataStr = TimeUtils.GetDateTimeStr();


        this.worldInfos = new List<BaseWorldInfo>();
        // Seeds five worlds with ids 0 to 4, matching the five zero entries in UnlockLevelLastUse.
        for (int i = 0; i < 5; i++)
        {
            worldInfos.Add(GetInitedInfo(i));
        }

        this.startLevel = new List<int>();
        this.followWorker = new List<PlayerChangeItemCom._State>();
        this.UnlockLevelLastUse = new List<int>() { 0, 0, 0, 0, 0 };
        this.lastEnterLevelTimes = 1;
        this.lastFinishLevelTimes = 1;
        this.level = 1;
        this.UnlockLevel = 0;
        coinStr = 0;
        // A new player starts at level 1 with 0 coins and 20 gems, with role 0 as the only
        // unlocked role.
        gem = 20;
        CurRoleIndex = 0;
        this.watchFlashRoleTimes = 0;
        this.adAggregatedValue = 0;
        this.isUnlockStatue = false;
        this.curUnlockStatueIndex = 0;
        this.UnlockStatueLastUse = new List<int>();
        this.StatueUnlockNeed = new List<int>();
        this.watchFlashRoleTimer = TimeUtils.GetDateTimeStr();
        this.UnlockRoleList = new List<int>() { 0 };
        // Left empty here; InitWorkerStateDic fills WorkerStateDic afterwards.
        this.WorkerRoleIndex = new Dictionary<string, string>();
        this.WorkerStateDic = new Dictionary<string, string>();

        isFirstEnter = true;
        isGameFinish = false;
        isNotificationEnable = false;
        isFirstGetMilk = false;
        isFirstUseMilk = false;
        isFirstUnlockMilkMachiem = false;
        isOpenAfterTruckDirectionPanel = false;
    }

    /// <summary>
    /// Marks the first character as player and every other as none, each with a _normal suffix and
    /// keyed by character Id; three characters give player_normal, none_normal, none_normal.
    /// Dictionary.Add throws on an existing key, so run this only on an empty dictionary; it also
    /// throws if the character list is empty.
    /// </summary>
    public void InitWorkerStateDic()
    {
        List<CharacterData> m_CharacterData = DicStatic.GetAllCharacter();
        this.WorkerStateDic.Add(m_CharacterData[0].Id.ToString(),PlayerChangeItemCom._State.player.ToString()+"_normal");

        for(int i=1;i<m_CharacterData.Count;i++)
        {
            this.WorkerStateDic.Add(m_CharacterData[i].Id.ToString(),PlayerChangeItemCom._State.none.ToString()+"_normal");
        }
    }
    
    public BaseWorldInfo GetInitedInfo(int id)
    {
        // Builds a world entry, calling Init before SetId.
        BaseWorldInfo info = new BaseWorldInfo();
        info.Init();
        info.SetId(id);
        return info;
    }

}
