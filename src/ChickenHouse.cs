/*
 * Runs a chicken coop that spawns hens in batches of four at its first four child transforms. It
 * hands an egg to a random hen at an interval that shrinks as the flock grows, up to MaxEggCount
 * eggs. Each new hen flies along the FlyToGround path of its spawn point. The coop also listens
 * for the unlock-level-up event and opens a level-up panel once the player's unlock level reaches
 * 5 or 11; on confirmation it swaps the coop model and raises the egg cap. The FeederUse, found
 * after a short delay, forces the slowest egg interval when it reports no feed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ChickenHouse : MonoBehaviour
{
    [SerializeField] private Transform Born1;
    [SerializeField] private Transform Born2;
    [SerializeField] private Transform Born3;
    [SerializeField] private Transform Born4;

    [SerializeField] private GameObject Chicken;
    [SerializeField] private GameObject Feather;
    
    [SerializeField] private float addTimer;

    /// <summary>
    /// Set while a spawn batch runs; any AddChicken call during that time queues a retry instead of
    /// starting a second batch.
    /// </summary>
    [SerializeField] public bool isAdding;
    /// <summary>
    /// Live egg count, changed by callers through AddEggCount and RemoveEggCount; egg creation
    /// pauses while it is at MaxEggCount.
    /// </summary>
    public int curEggCount;


    public int CurLevel = 1;

    public bool canLevelUp = true;
    
    public GameObject ChickenHouseLvUp;

    public FeederUse Feeder; 
    
    public int MaxEggCount=20;

    public List<Hen> allHens=new List<Hen>();
    
    private GameObject level1Go;
    private GameObject level2Go;
    private GameObject level3Go;

    private float timer;
    
    void Awake()
    {
        level1Go = transform.Find("ChickenCoop1").gameObject;
        level2Go = transform.Find("ChickenCoop2").gameObject;
        level3Go = transform.Find("ChickenCoop3").gameObject;
        level1Go.SetActive(true);
        StartCoroutine(GetFeederUse());
        // Spawn points are the first four children in hierarchy order, so the coop's child order
        // decides where hens appear.
        Born1 = transform.GetChild(0);
        Born2 = transform.GetChild(1);
        Born3 = transform.GetChild(2);
        Born4 = transform.GetChild(3);
        addTimer = 4f;
        // Prefabs are loaded in Awake, which runs before OnEnable spawns the first batch.
        Chicken = Resources.Load<GameObject>("Chicken");
        Feather = Resources.Load<GameObject>("Feather");
        AddEvents();
        EvtDispatcher.Trigger(Events.OnOpenMilkMachiem);
        // Checked once at start as well as on the event, so a player already past the unlock level
        // gets the panel without waiting for the event. It returns early until Mgr.inst.isInitGame
        // is set.
        OnUnlockLevelUp();
    }

    private void OnEnable()
    {
        AddChicken();
    }

    IEnumerator GetFeederUse()
    {
        // Waits 0.1 s before looking up the scene's FeederUse and giving it this coop.
        yield return new WaitForSeconds(0.1f);
        Feeder = FindObjectOfType<FeederUse>();
        Feeder.SetChickenHouse(this);
    }

    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp,OnUnlockLevelUp);
    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp,OnUnlockLevelUp);
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    public void AddChicken(Transform target)
    {
        // The hen and a feather effect appear at the spawn point, then that point's FlyToGround
        // moves the hen along its curve. The hen joins allHens at once.
        GameObject go = Instantiate(Chicken, target.position, target.rotation);
        Instantiate(Feather, target.position, target.rotation);
        target.GetComponent<FlyToGround>().Fly(go);
        allHens.Add(go.GetComponent<Hen>());
    }

    public void AddChicken()
    {
        if (isAdding)
        {
            // After addTimer seconds, WaitToAdd clears isAdding and calls again, and that call
            // starts a new batch.
            StartCoroutine(WaitToAdd());
            return;
        }

        isAdding = true;
        StartCoroutine(StartInsChicken());
    }

    IEnumerator WaitToAdd()
    {
        yield return new WaitForSeconds(addTimer);

        isAdding = false;

        AddChicken();
    }

    IEnumerator StartInsChicken()
    {
        // ran is 0 to 3. Each case spawns at all four points in a different order, 0.3 s apart,
        // then waits 3.1 s. A batch therefore holds isAdding for 4 s, the same as addTimer.
        var ran = Random.Range(0, 4);
        switch (ran)
        {
            case 0:

                AddChicken(Born1);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born2);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born3);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born4);
                yield return new WaitForSeconds(3.1f);
                isAdding = false;
                break;
            case 1:
                AddChicken(Born2);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born4);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born1);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born3);
                yield return new WaitForSeconds(3.1f);
                isAdding = false;
                break;
            case 2:
                AddChicken(Born2);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born1);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born4);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born3);
                yield return new WaitForSeconds(3.1f);
                isAdding = false;
                break;
            case 3:
                AddChicken(Born3);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born4);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born2);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born1);
                yield return new WaitForSeconds(3.1f);
                isAdding = false;
                break;
            case 4:
                AddChicken(Born4);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born1);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born3);
                yield return new WaitForSeconds(0.3f);
                AddChicken(Born2);
                yield return new WaitForSeconds(3.1f);
                isAdding = false;
                break;
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        // timer keeps growing while the cap is reached, so once an egg is removed the next one
        // comes at once if the interval has already passed.
        if (timer>=GetCreatEggSpeed()&&curEggCount<MaxEggCount)
        {
            CreatEgg();
            timer = 0;
        }
    }


    void CreatEgg()
    {
        // Any hen in allHens may be picked, each with equal chance.
        var ran=Random.Range(0, allHens.Count);
        allHens[ran].AddEgg();
        AddEggCount();
    }

    public bool CanAddEgg()
    {
        return curEggCount < MaxEggCount;
    }

    public void AddEggCount()
    {
        curEggCount++;
    }

    public void RemoveEggCount()
    {
        curEggCount--;
    }

    float GetCreatEggSpeed()
    {
        // An empty feeder forces the slowest interval no matter how many hens there are.
        if (Feeder&&Feeder.IsNoneFeed())
        {
            return 1.2f;
        }

        // Intervals are in seconds by exact flock size, which grows four per batch: 4 hens give an
        // egg every 1.2 s and 20 give one every 0.3 s. Any other count, such as 6 or 24, gets 1.0
        // s.
        if (allHens.Count==4)
        {
            return 1.2f;
        }else if (allHens.Count==8)
        {
            return 0.6f;
        }else if (allHens.Count==12)
        {
            return 0.45f;
        }else if (allHens.Count==16)
        {
            return 0.4f;
        }else if (allHens.Count==20)
        {
            return 0.3f;
        }
        
        
        return 1.0f;
    }
    
    private void OnUnlockLevelUp(object[] args=null)
    {
        // canLevelUp goes false once the panel opens, so the panel is not opened again while it
        // stays false.
        if (CurLevel>=3||!canLevelUp)
        {
            return;
        }
        if(!Mgr.inst.isInitGame)
            return;

        var unlocklevel = DataStatic.player.GetUnlockLevel();
        // An unlock level of 11 or more offers up to level 3, and 5 to 10 offers level 2. Below 5
        // nothing opens.
        if (unlocklevel >= 11)
        {
            if (ChickenHouseLvUp)
            {
                ChickenHouseLvUp.SetActive(true);
                canLevelUp = false;

                ChickenHouseLvUp.GetComponent<ChickenHouseLevelUpUse>()
                    .Open(CurLevel, 3, LevelUp);
            }
        }
        else if (unlocklevel >= 5)
        {
            if (ChickenHouseLvUp)
            {
                ChickenHouseLvUp.SetActive(true);
                canLevelUp = false;

                ChickenHouseLvUp.GetComponent<ChickenHouseLevelUpUse>()
                    .Open(CurLevel, 2, LevelUp);
            }
        }
    }
    
    public void LevelUp()
    {
        // Called back by the level-up panel. Example: at CurLevel 1 with unlock level 12, CurLevel
        // becomes 2, fails the CurLevel>=3 test and takes the second branch, which shows coop 2
        // and sets the cap to 40. A second call reaches level 3, coop 3 and a cap of 60.
        CurLevel++;
        int unlocklevel = DataStatic.player.GetUnlockLevel();
        if (unlocklevel >= 11&&CurLevel>=3)
        {
            if (level1Go.activeSelf)
            {
                level1Go.SetActive(false);
            }

            if (level2Go.activeSelf)
            {
                level2Go.SetActive(false);
            }

            level3Go.SetActive(true);
            FindObjectOfType<ChickenHouseUse>().ChickenHouseLevelUp(12);
            MaxEggCount = 60;
        }
        else if (unlocklevel >= 5)
        {
            if (level1Go.activeSelf)
            {
                level1Go.SetActive(false);
            }

            level2Go.SetActive(true);
            FindObjectOfType<ChickenHouseUse>().ChickenHouseLevelUp(8);
            MaxEggCount = 40;
        }
    }
}
