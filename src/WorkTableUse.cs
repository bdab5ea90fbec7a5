/*
 * Runs the tech-tree work table. It loads each tech level's resource cost, takes off what the
 * player already deposited, and counts deposits down until the level completes. Start pads every
 * cost to three slots and either finishes at once, when the unlock level already reaches this
 * stage's cap, or selects the current cost and calls Init. UseForWork and UseForGiveMoney lower
 * need, and OnTechLevelUp advances curIndex and saves the new unlock level through BagLevelUp. It
 * also toggles a guide-arrow child on quest and arrow events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorkTableUse: UseResourse
{
    /// <summary>
    /// Holds one cost list per entry from DicStatic.GetAllTech, each padded to at least three ints
    /// and indexed by curIndex.
    /// </summary>
    private List<List<int>> target;
    /// <summary>
    /// Set when the stage was already complete at Start, so OnFinish skips base.OnFinish.
    /// </summary>
    private bool isOpenFinish;
    private GameObject FeedField1;
    private FeedGrassCom[] FeedFieldChilds;
    private GameObject Use;
    private GameObject GuideArrow;//前期新手指引箭头这个物体的挂点
    /// <summary>
    /// Lists the unlock levels whose first reach raises OnFirstUnlockLevelUp in BagLevelUp.
    /// </summary>
    private List<int> moveCamTechLvList;
	private void Start()
	{
        target = new List<List<int>>();
        moveCamTechLvList = new List<int>();
        moveCamTechLvList.Add(2);
        moveCamTechLvList.Add(3);
        moveCamTechLvList.Add(4);
        moveCamTechLvList.Add(5);
        moveCamTechLvList.Add(9);
        moveCamTechLvList.Add(15);
        AddEvents();
        // Find returns null when the child is missing, so .gameObject would throw.
        Use = transform.Find("yuanjiao").gameObject;
        if (transform.Find("jiantou"))
        {
            GuideArrow = transform.Find("jiantou").gameObject;
        }
        // Runs after GuideArrow is looked up, so the arrow matches the current quest at startup.
        OnAddQuestTitle(null);
        if(Mgr.inst.isInitGame)
        {
            // The table is indexed by level minus one, so level 1 reads entry 0.
            maxIndex = AppStatic.MilkLevelUnlockMaxIndex[DataStatic.player.GetLevel()-1];
            curIndex = DataStatic.player.GetUnlockLevel();
            if(curIndex >=maxIndex)
            {
                isOpenFinish = true;
                // Three zero slots keep need sized like a normal cost; return skips loading the
                // cost table.
                need = new List<int>() { 0, 0, 0 };
                Use.SetActive(false);
                OnFinish();
                return;
            }
        }
        Offset = new Vector3(-1.1f,6.5f, 0);
        List<TechTreeData> tempList = DicStatic.GetAllTech();
        for (int i = 0; i < tempList.Count; i++)
        {
            List<int> temp = new List<int>(tempList[i].UnlockResources);
            if (temp.Count < 3)
            {
                // For example, a cost of [5,2] becomes [5,2,0].
                int recomMendcount = 3 - temp.Count;
                for (int j = 0; j < recomMendcount; j++)
                {
                    temp.Add(0);
                }
            }
            target.Add(temp);
        }
        // need is the same list object as target[curIndex], so later decrements change that entry
        // too.
        need = target[curIndex];
        // Computed before deposits are subtracted, so a slot already paid off is still forced to
        // show.
        for (int i = 0; i < need.Count; i++)
        {
            if (need[i] > 0)
                forceShow[i] = true;
            else
                forceShow[i] = false;
        }
        // Saved per-slot deposits are removed and clamped at zero. For example, need 5 with 7
        // deposited becomes 0.
        List<int> lastUse = DataStatic.player.GetUnlockLevelLastUse();
        for (int i = 0; i < need.Count; i++)
        {
            if (lastUse.Count > i)
            {
                need[i] -= lastUse[i];
                if (need[i] < 0)
                    need[i] = 0;
            }
        }
        MachiemIndex = GetMachiemIndex();
        isRVToLevelUp = true;
        Init();
    }
    private void OnDestroy()
    {
        RemoveEvents();
    }
    private void AddEvents()
	{
        EvtDispatcher.AddListener(Events.OnGetBaseBox, OnGetBaseBox);
        EvtDispatcher.AddListener(Events.OnGuideArrowShow, OnGuideArrowShow);
        EvtDispatcher.AddListener(Events.OnGuideArrowHide, OnGuideArrowHide);
        EvtDispatcher.AddListener(Events.OnRefreshQuestUI, OnAddQuestTitle);
        EvtDispatcher.AddListener(Events.OnForceTechLevelUp, OnForceTechLevelUp);
    }
    private void RemoveEvents()
	{
        EvtDispatcher.RemoveListener(Events.OnGetBaseBox, OnGetBaseBox);
        EvtDispatcher.RemoveListener(Events.OnGuideArrowShow, OnGuideArrowShow);
        EvtDispatcher.RemoveListener(Events.OnGuideArrowHide, OnGuideArrowHide);
        EvtDispatcher.RemoveListener(Events.OnRefreshQuestUI, OnAddQuestTitle);
        EvtDispatcher.RemoveListener(Events.OnForceTechLevelUp, OnForceTechLevelUp);
    }
    private bool isOpenArrow;
    void OnGetBaseBox(object[] args)
	{
        // Only at player level 2, and only once per instance, the arrow is pointed at this table.
        if(DataStatic.player.GetLevel()==2&&!isOpenArrow)
		{
            isOpenArrow = true;
            var arrow = FindObjectOfType<ArrowFollowShowCom>();
            if(arrow)
			{
                arrow.SetGuid(transform);
			}
        }
	}
    void OnGuideArrowShow(object[] args)
	{
        if (GuideArrow != null && !GuideArrow.activeSelf)
            GuideArrow.SetActive(true);
    }
    void OnGuideArrowHide(object[] args)
	{
        if (GuideArrow != null && GuideArrow.activeSelf)
            GuideArrow.SetActive(false);

    }
    //刷新前期牛牛身上的箭头
    void OnAddQuestTitle(object[] args)
    {
        // The arrow changes only at level 3. Quest titles 5, 6 and 7 hide it once the unlock level
        // reaches 4, 5 and 6; other titles leave it unchanged.
        if (GuideArrow == null)
            return;
        if(DataStatic.player.GetLevel()==3)
        {
            if (DataStatic.player.GetQuestInfo().CurQuestTitle == 5)
            {
                if (DataStatic.player.GetUnlockLevel() >= 4)
                {
                    GuideArrow.SetActive(false);
                }
                else
                {
                    GuideArrow.SetActive(true);
                }
            }
            else if (DataStatic.player.GetQuestInfo().CurQuestTitle == 6)
            {
                if (DataStatic.player.GetUnlockLevel() >= 5)
                {
                    GuideArrow.SetActive(false);
                }
                else
                {
                    GuideArrow.SetActive(true);
                }
            }
            else if (DataStatic.player.GetQuestInfo().CurQuestTitle == 7)
            {
                if (DataStatic.player.GetUnlockLevel() >= 6)
                {
                    GuideArrow.SetActive(false);
                }
                else
                {
                    GuideArrow.SetActive(true);
                }
            }
        }
        
    }
    /// <summary>
    /// This advances a level without any deposits.
    /// </summary>
    void OnForceTechLevelUp(object[] args)
	{
        OnTechLevelUp();
    }
    public override void Init()
    {
        base.Init();
    }
    public override void UseForWork(int index)
    {
        // The Diamond slot is not decremented here; money goes through UseForGiveMoney.
        if (index != (int)eResourceType.Diamond)
        {
            need[index]--;
            // The deposit is saved so a later Start subtracts it through GetUnlockLevelLastUse.
            DataStatic.player.ChangeUnlockLevelLastUse(index);
        }
        

        EvtDispatcher.Trigger(Events.OnPutResourcesToTech);
        FreshUI();

        if(IsAllNeedFull())
        {
                OnTechLevelUp();
            }
    }

	

	private void OnTechLevelUp()
	{
        // Saved deposits are cleared because they belonged to the level just completed.
        curIndex ++;
        DataStatic.player.ResetUnlockLevelLastUse();
        BagLevelUp();
        // BagLevelUp has already saved the new unlock level, so this check sees it.
        if (DataStatic.player.GetLevel() > 3 && DataStatic.player.GetUnlockLevel() > 11)
        {
            Mgr.adMgr.ForceShowInterstitialAD();
        }
        // Only exact equality finishes; otherwise the next cost is loaded without subtracting
        // deposits, which were just reset.
        if (curIndex == maxIndex)
        {
            OnFinish();
        }
        else
        {
            need = target[curIndex];
            for (int i = 0; i < need.Count; i++)
            {
                if (need[i] > 0)
                    forceShow[i] = true;
                else
                    forceShow[i] = false;
            }
            FreshUI();
        }
    }
	public override void UseForGiveMoney(int index)
    {
        // Here index is an amount. For example, 30 lowers both the Diamond slot and the coins by
        // 30.
        need[(int)eResourceType.Diamond] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index);
        DataStatic.player.ChangeUnlockLevelLastMoneyUse(index);
    }
    public void BagLevelUp()
    {
        // i is the next unlock level. It is saved before GetMachiemIndex reads it back.
        int i = DataStatic.player.GetUnlockLevel() + 1;
        if (i == 1)
        {
            Mgr.uiMgr.Add<MachineDirection>(true).ChangePanel(0, false);
        }
        DataStatic.player.SetUnlockLevel(i);
        MachiemIndex = GetMachiemIndex();
       
        if(moveCamTechLvList.Contains(i))
        {
            EvtDispatcher.Trigger(Events.OnFirstUnlockLevelUp,new object[] { i });
        }
    }
    //科技树挂孢子挂载哪些模型
    public int GetMachiemIndex()
    {
        // Unlock levels 0 to 28 map to fixed values; any other level returns 0.
        int index = 0;
        switch (DataStatic.player.GetUnlockLevel())
        {
            case 0: index = 3; break;
            case 1: index = 1; break;
            case 2: index = 1; break;
            case 3: index = 4; break;
            case 4: index = 2; break;
            case 5: index = 6; break;
            case 6: index = 3; break;
            case 7: index = 7; break;
            case 8: index = 8; break;
            case 9: index = 6; break;
            case 10: index = 9; break;
            case 11: index = 1; break;
            case 12: index = 4; break;
            case 13: index = 7; break;
            case 14: index = 8; break;
            case 15: index = 3; break;
            case 16: index = 11; break;
            case 17: index = 10; break;
            case 18: index = 8; break;
            case 19: index = 4; break;
            case 20: index = 1; break;
            case 21: index = 4; break;
            case 22: index = 3; break;
            case 23: index = 1; break;
            case 24: index = 8; break;
            case 25: index = 17; break;
            case 26: index = 8; break;
            case 27: index = 17; break;
            case 28: index = 3; break;
        }
        return index;
    }

    public override void OnFinish()
    {
        // Skipped when Start found the stage already complete.
        if(!isOpenFinish)
        base.OnFinish();
        var unlock = FindObjectOfType<UnlockTechOnSceneCom>();
        if(unlock)
		{
            unlock.OnLeave();
		}
        if (GuideArrow != null && DataStatic.player.GetLevel() ==2)
        {
            FindObjectOfType<ArrowFollowShowCom>().Finish();
            if(GuideArrow.activeSelf)
                GuideArrow.SetActive(false);
        }
        // The collider is disabled and isOver is set, ending interaction with the table.
        isOver = true;
        GetComponent<BoxCollider>().enabled = false;
        info.Target = transform;
        // The new bubble id goes to both BubbleId and info.Id.
        int newIndex = S1.GetNewBubbleID();
        BubbleId = newIndex;
        info.Id = newIndex;
        Offset = new Vector3(-1.1f, 6.5f, 0);
        info.Offset = Offset;
        info.ChangeScale = true;
        info.ScaleIndex = 1;
        // The finish event goes out only at level 2 or below, while Use is hidden at every level.
        if(DataStatic.player.GetLevel() <= 2)
        EvtDispatcher.Trigger(Events.OnShowFinishBoxNeed, info);
        Use.SetActive(false);
    }
    public override void FreshUI()
    {
        base.FreshUI();
    }
}
