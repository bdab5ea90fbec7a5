/*
 * Base class for points where the player hands in resources. need holds the remaining count per
 * resource slot, and forceShow says whether a slot's icon stays visible at zero. Init takes a new
 * bubble id and sends a full description through OnShowBoxNeed. FreshUI later sends the current
 * counts under that same id with OnChangeBoxNeed, so Init has to run first. Subclasses override
 * the UseFor hooks to spend counts, and OnFinish marks the point over, disables its collider and
 * removes the bubble.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseResourse : MonoBehaviour
{
    public int price;
    /// <summary>
    /// Slots follow the forceShow order: 0 Base, 1 Package, 2 Feed, then Cheese, Money, Egg, Cake
    /// and Fish up to index 7. A count at zero or below is met.
    /// </summary>
    public List<int> need;
    public int curIndex;
    public int maxIndex;
    public int CurLevel;
    public int MaxLevel;

    public float ScaleIndex;

    public bool isOver;

    [HideInInspector]
    protected List<bool> forceShow;

    [SerializeReference]
    public int BubbleId;

    public int MachiemIndex;

    public bool isRVToLevelUp;

    /// <summary>
    /// Filled and sent by Init; FreshUI builds a new one.
    /// </summary>
    public BoxNeedInfo info;

    public Vector3 Offset;


    private void Awake()
    {
     
    }

    /// <summary>
    /// Defaults: empty need, scale 1, every forceShow entry false, and the bubble 5 units above the
    /// target.
    /// </summary>
    public UseResourse()
    {
        need = new List<int>();
        ScaleIndex = 1;
        forceShow = new List<bool>()
        {
            false,//Base
            false,//Package
            false,//Feed
            false,//Cheese
            false,//Money
            false,//Egg
            false,//Cake
            false,//Fish
            false,
            false,
            false
        };
        Offset = new Vector3(0, 5, 0);
    }

    /// <summary>
    /// Needs at least two entries in need; slots from 2 upward are read only when present. Example:
    /// need {8,0,0} shows only Base with count 8.
    /// </summary>
    public virtual void Init()
    {
        info.Target = transform;
        BubbleId = S1.GetNewBubbleID();
        info.Id = BubbleId;
        info.Offset = Offset;
        info.ChangeScale = true;
        info.ScaleIndex = ScaleIndex;
        info.Base = need[0] != 0 || forceShow[0];
        info.BaseCount = need[0];
        info.Package = need[1] != 0 || forceShow[1];
        info.PackageCount = need[1];
        if (need.Count > 2)
        {
            // Feed does not use forceShow, here or in FreshUI.
            info.Feed = need[2] != 0;
            info.FeedCount = need[2];
        }
        if (need.Count > 3)
        {
            info.Cheese = need[3] != 0 || forceShow[3];
            info.CheeseCount = need[3];
        }
        if (need.Count > 4)
        {
            info.Money = need[4] != 0 || forceShow[4];
            info.MoneyCount = need[4];
        }
        if (need.Count > 5)
        {
            info.Egg = need[5] != 0 || forceShow[5];
            info.EggCount = need[5];
        }
        if (need.Count > 6)
        {
            info.Cake = need[6] != 0 || forceShow[6];
            info.CakeCount = need[6];
        }
        if (need.Count > 7)
        {
            info.Fish = need[7] != 0 || forceShow[7];
            info.FishCount = need[7];
        }
        // A machine icon shows only for a non-zero MachiemIndex, and a level only for a non-zero
        // MaxLevel.
        info.HaveMachiem = MachiemIndex != 0;
        info.MachiemIndex = MachiemIndex;
        info.RVToLevelUp = isRVToLevelUp;
        info.HaveLevel = MaxLevel != 0;
        info.LevelIndex = CurLevel;
        EvtDispatcher.Trigger(Events.OnShowBoxNeed, info);
    }

    private void Update()
    {

    }

    public virtual void UseForAddChicken(int index)
    {
    }

    public virtual void UseForWork(int index)
    {
        
    }
    
    public virtual void UseForPackageEgg(int index)
    {
       
    }
    
    public virtual void UseForCheeseEgg(int index)
    {
    }
    public virtual void UseForPase(int index)
    {
        
    }
    public virtual void UseForGiveMoney(int index)
    {
       
    }

    public virtual void OnPlayerEnter()
    {
         // Enter and exit events carry the bubble id so the matching bubble can be told apart.
         EvtDispatcher.Trigger(Events.OnPlayerEnter, BubbleId);
    }

    public virtual void OnPlayerExit()
    {
        EvtDispatcher.Trigger(Events.OnPlayerExit, BubbleId);
    }

    public virtual void OnFinish()
    {
        // The collider is disabled, so no further enter or exit triggers come from this point.
        isOver = true;
        GetComponent<BoxCollider>().enabled = false;
        EvtDispatcher.Trigger(Events.OnDestroyBubble, BubbleId);
    }

    /// <summary>
    /// Only slot 0 is refilled, with price; other slots keep their counts and curIndex restarts at
    /// 0.
    /// </summary>
    public virtual void LevelUp()
    {
        CurLevel++;
        need[0] = price;
        curIndex = 0;
    }

    /// <summary>
    /// Unlike Init it needs at least three entries in need, because need[2] is read without a
    /// check. It takes no new id, so it updates the bubble Init created.
    /// </summary>
    public virtual void FreshUI()
    {
        BoxNeedInfo info;
        info = new BoxNeedInfo();
        info.Id = BubbleId;

        info.Base = need[0] != 0 || forceShow[0];
        info.BaseCount = need[0];
        info.Package = need[1] != 0 || forceShow[1];
        info.PackageCount = need[1];
        info.HaveMachiem = MachiemIndex != 0;
        info.MachiemIndex = MachiemIndex;
        info.RVToLevelUp = isRVToLevelUp;
        info.Feed = need[2] != 0;
        info.FeedCount = need[2];
        if (need.Count > 3)
        {
            info.Cheese = need[3] != 0 || forceShow[3];
            info.CheeseCount = need[3];
        }
        if (need.Count > 4)
        {
            info.Money = need[4] != 0 || forceShow[4];
            info.MoneyCount = need[4];
        }
        if (need.Count > 5)
        {
            info.Egg = need[5] != 0 || forceShow[5];
            info.EggCount = need[5];
        }
        if (need.Count > 6)
        {
            info.Cake = need[6] != 0 || forceShow[6];
            info.CakeCount = need[6];
        }
        if (need.Count > 7)
        {
            info.Fish = need[7] != 0 || forceShow[7];
            info.FishCount = need[7];
        }
        info.HaveLevel = MaxLevel != 0;
        info.LevelIndex = CurLevel;

        info.Offset = Offset;

        EvtDispatcher.Trigger(Events.OnChangeBoxNeed, info);
    }


    /// <summary>
    /// True when every count is zero or below; an empty list also counts as full.
    /// </summary>
    public virtual bool IsAllNeedFull()
    {
        for (int i = 0; i < need.Count; i++)
        {
            if (need[i] > 0)
            {
                return false;
            }
        }
        return true;
    }
}
