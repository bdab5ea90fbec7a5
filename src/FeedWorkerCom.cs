/*
 * Drives an automatic feed worker that looks for ripe tiles in a 9 by 11 grass grid, walks to one
 * with DOTween, plays a weeding animation, and for every 9 ripe tiles cut spawns a feed box
 * stacked on its neck. Control runs in a loop: the Find coroutine calls FindGrass, the CutGrass
 * tween starts the cuting coroutine, and that calls AddFeedBox or restarts Find. Once the carried
 * count reaches MaxBoxCount, GoAddFeeder picks the least-filled cow or chicken feeder, drops one
 * box per trip and calls itself again, then walks back to the feed field. Coroutine handles are
 * stopped before each restart so only one search, one cut and one ForceRun run at a time.
 * EvtDispatcher events stop the worker, resume it by running Awake again, and swap its visible
 * character model.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Core;
using Random = UnityEngine.Random;

/// <summary>
/// 喂食工人
/// </summary>
public class FeedWorkerCom : MonoBehaviour
{
    /// <summary>
    /// Picks the default model (index workerIndex + 4), forms the save key suffix, and sets the
    /// grid scan order: worker 1 scans from the first tile, any other worker from the last.
    /// </summary>
    public int workerIndex = 1;
    public List<BaseBoxCom> boxs = new List<BaseBoxCom>();
    /// <summary>
    /// How many boxes are carried before a delivery trip starts; Awake raises it to 10 on level 6.
    /// </summary>
    private int MaxBoxCount = 5;
    public List<GameObject[,]> allGrass = new List<GameObject[,]>();
    private Animator anim;
    public List<Animator> animators;
    private float MoveSpeed = 3;
    /// <summary>
    /// Filled in Awake from the children of grass1P, row by row.
    /// </summary>
    public GameObject[,] grass1 = new GameObject[9, 11];
    public Transform NeckTrans;
    /// <summary>
    /// Counts only tiles that were full when cut; at 9 a box is spawned and the count resets.
    /// </summary>
    private int curNum; //已切草数量 
    /// <summary>
    /// Set while delivering boxes; CutGrass returns at once while it is true.
    /// </summary>
    public bool isOnMoveFeedMachiem;    //是否存在喂食机搬运行为
    public GameObject grass1P;
    public GameObject sickle;
    public GameObject temp;
    private Vector3[] path;
    /// <summary>
    /// once and once2 make the entry walk along the "path" child happen only the first time ripe
    /// grass is found: once for worker 1, once2 for other workers.
    /// </summary>
    private bool once;
    private bool once2;
    public int Pi;    //每次查找是从(Pi, Pj)开始的
    public int Pj;
    private List<MilkMachiemCom> MilkMachiems;

    /// <summary>
    /// Index into both CharacterList and animators; the stop and continue events compare their
    /// first argument to this value.
    /// </summary>
    private int currentCharacter;	//目前使用的角色
	private List<GameObject> CharacterList;
    private Vector3 defaultPos;
    private Coroutine Coroutine_Find;
    private Coroutine Coroutine_Cutting;
    private Coroutine Coroutine_ForceRun;
    /// <summary>
    /// Both lists are filled only when needDetailPath is set; ChickenToCowPos holds the same points
    /// in reverse order.
    /// </summary>
    public List<Vector3> CowToChickenPos= new List<Vector3>();
    public List<Vector3> ChickenToCowPos= new List<Vector3>();
    private bool needDetailPath;
    /// <summary>
    /// Holds 2 while the worker is on the chicken side, 1 after a cow feeder trip and 0 after
    /// walking back from the chicken side; GoAddFeeder reads it to decide whether detour waypoints
    /// are needed.
    /// </summary>
    private int detailIndex;
    private void Awake()
    {
        if (DataStatic.player.GetLevel() == 6)
        {
            needDetailPath = true;
            MaxBoxCount = 10;
        }
        // Captured before y is forced to 2, so OnFeedWorkerStop sends the worker back to this
        // unadjusted position.
        defaultPos = transform.position;
        once = false;
        transform.localPosition = new Vector3(transform.localPosition.x, 2f, transform.localPosition.z);
        
        currentCharacter = workerIndex + 4;
        CharacterList = new List<GameObject>();
        animators = new List<Animator>();
        // Each child of "Character" is one model; animators is filled in the same order, so one
        // index selects both a model and its Animator.
        for(int i = 0; i < transform.Find("Character").childCount; i++)
		{
			CharacterList.Add(transform.Find("Character").GetChild(i).gameObject);

			animators.Add(CharacterList[i].GetComponent<Animator>());
		}

        if (needDetailPath)
        {
            Transform trans_pos =transform.parent.Find("FeedToDetailPath"); 
            for (int i = 0; i < trans_pos.childCount; i++)
            {
                CowToChickenPos.Add(trans_pos.GetChild(i).position);
            }
            // Reverse walk of the same children; with children A, B, C, CowToChickenPos is A, B, C
            // and ChickenToCowPos is C, B, A.
            for (int i = trans_pos.childCount-1; i >-1; i--)
            {
                ChickenToCowPos.Add(trans_pos.GetChild(i).position);
            }
        }
       
        
        // Starts with the default model's Animator; if a different role is saved,
        // OnChangeCharacter below replaces it.
        anim = animators[workerIndex + 4];
        MoveSpeed = 3;
        Pi = 0;
        Pj = 0;
        for (int i = 0; i < grass1.GetLength(0); i++)
        {
            for (int j = 0; j < grass1.GetLength(1); j++)
            {
                // The +1 skips child 0 of grass1P; for example tile [2,3] maps to child 2 * 11 + 3
                // + 1 = 26.
                grass1[i, j] = grass1P.transform.GetChild(i * grass1.GetLength(1) + j + 1).gameObject;
            }
        }
        if (DataStatic.player.GetWorkerRoleIndex().ContainsKey(PlayerChangeItemCom._State.feed + "_" + workerIndex)) {
			int characterIdx = int.Parse (DataStatic.player.GetWorkerRoleIndex ()[PlayerChangeItemCom._State.feed + "_" + workerIndex]);
            // The model is switched only when the saved role differs from the default workerIndex
            // + 4.
            if (workerIndex + 4 != characterIdx)
            {
                currentCharacter = characterIdx;
                OnChangeCharacter(new object[] {workerIndex, characterIdx});
            }
        }
        else
        {
			// On first run the default role is saved, so later loads take the ContainsKey branch.
			DataStatic.player.AddWorkerRoleIndex (PlayerChangeItemCom._State.feed + "_" + workerIndex, (workerIndex + 4).ToString());
        }
		// The sickle is the first child of the current model's right hand bone; it is hidden
		// except while cutting.
		sickle = CharacterList[currentCharacter].transform.Find("QuickRigCharacter_Hips/QuickRigCharacter_Spine/" +
		                                                        "QuickRigCharacter_RightShoulder/QuickRigCharacter_RightArm/QuickRigCharacter_RightForeArm/" +
		                                                        "QuickRigCharacter_RightHand").GetChild(0).gameObject;

        allGrass.Add(grass1);
        AddEvents();
        // Deferred by 0.1 s through SupportBehavior, so the MilkMachiemCom list is gathered and
        // the search loop starts after Awake has returned.
        SupportBehavior.inst.AddCbAfter(0.1f, () =>
        {
            MilkMachiems = new List<MilkMachiemCom>(FindObjectsOfType<MilkMachiemCom>());
            Coroutine_Find = StartCoroutine(Find());
        }, false);
    }

    // Use this for initialization
    void Start () {
        // The camera focus runs only for worker 1, only when its grass field is active, and only
        // while the saved follow flag for feed is false.
        if (workerIndex == 1 && grass1P.activeSelf && !DataStatic.player.GetFollowWorker(PlayerChangeItemCom._State.feed))
        {
            Follow();
        }
    }

    /// <summary>
    /// Hides the joystick and points the camera at this worker; StopFollow gives control back after
    /// 5 seconds.
    /// </summary>
    public void Follow()
    {
        FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(false);
        CameraFollow.Get().follow_target = gameObject;
        StartCoroutine(StopFollow());
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnFeedWorkerStop, OnFeedWorkerStop);
        EvtDispatcher.AddListener (Events.OnFeedWorkerContinue, OnFeedWorkerContinue);

		EvtDispatcher.AddListener (Events.OnChangeFeederRole, OnChangeCharacter);
        EvtDispatcher.AddListener(Events.OnShowBaseFull, OnShowBaseFull);
    }

    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnFeedWorkerStop, OnFeedWorkerStop);
        EvtDispatcher.RemoveListener(Events.OnFeedWorkerContinue, OnFeedWorkerContinue);

        EvtDispatcher.RemoveListener(Events.OnChangeFeederRole, OnChangeCharacter);
        EvtDispatcher.RemoveListener(Events.OnShowBaseFull, OnShowBaseFull);
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    void OnShowBaseFull(object[] args)
    {
        // The feeder list is rebuilt from the scene so GoAddFeeder sees milk machines added since
        // Awake.
        MilkMachiems = new List<MilkMachiemCom>(FindObjectsOfType<MilkMachiemCom>());
    }

    void FindGrass()
    {

        // Worker 1 takes the first full tile in ascending row and column order; other workers scan
        // in descending order, so two workers start from opposite corners of the grid.
        if (workerIndex == 1)
        {

            if (grass1P.activeSelf && haveFull(grass1))
            {
                // First time only: walk the "path" waypoints for a fixed 3 seconds, then choose a
                // tile; later calls go straight to the scan.
                if (!once)
                {
                    once = true;
                    GameObject path1 = transform.Find("path").gameObject;
                    path = new Vector3[path1.transform.childCount];
                    for (int i = 0; i < path1.transform.childCount; i++)
                    {
                        // Waypoints keep the worker's own height so the walk stays level.
                        path[i] = new Vector3(path1.transform.GetChild(i).position.x, transform.position.y, path1.transform.GetChild(i).position.z);
                    }
                    anim.SetFloat("run", 0.7f);
                    transform.DOPath(path, 3).SetLookAt(0).OnComplete(() =>
                    {
                        for (int i = 0; i < grass1.GetLength(0); i++)
                        {
                            for (int j = 0; j < grass1.GetLength(1); j++)
                            {
                                // The grid is scanned again after the walk, so the tile chosen is
                                // one that is full when the worker arrives.
                                if (grass1[i, j].GetComponent<FeedGrassCom>().isFull)
                                {
                                    // The search and any cut in progress are stopped before
                                    // walking; cuting or AddFeedBox restarts Find when the cut is
                                    // done.
                                    if (Coroutine_Find != null)
                                    {
                                        StopCoroutine(Coroutine_Find);
                                        Coroutine_Find = null;
                                    }
                                    if (Coroutine_Cutting != null)
                                    {
                                        StopCoroutine(Coroutine_Cutting);
                                        Coroutine_Cutting = null;
                                    }
                                    CutGrass(grass1[i, j]);
                                    return;
                                }
                            }
                        }
                    });
                }
                else
                {
                    for (int i = 0; i < grass1.GetLength(0); i++)
                    {
                        for (int j = 0; j < grass1.GetLength(1); j++)
                        {
                            if (grass1[i, j].GetComponent<FeedGrassCom>().isFull)
                            {
                                if (Coroutine_Find != null)
                                {
                                    StopCoroutine(Coroutine_Find);
                                    Coroutine_Find = null;
                                }
                                if (Coroutine_Cutting != null)
                                {
                                    StopCoroutine(Coroutine_Cutting);
                                    Coroutine_Cutting = null;
                                }
                                CutGrass(grass1[i, j]);
                                return;
                            }
                        }
                    }
                }

            }
        }
        else
        {

            if (grass1P.activeSelf && haveFull(grass1))
            {
                if (!once2)
                {
                    once2 = true;
                    GameObject path1 = transform.Find("path").gameObject;
                    path = new Vector3[path1.transform.childCount];
                    for (int i = 0; i < path1.transform.childCount; i++)
                    {
                        path[i] = new Vector3(path1.transform.GetChild(i).position.x, transform.position.y, path1.transform.GetChild(i).position.z);
                    }
                    anim.SetFloat("run", 0.7f);
                    transform.DOPath(path, 3).SetLookAt(0).OnComplete(() =>
                    {
                        for (int i = grass1.GetLength(0) - 1; i >= 0; i--)
                        {
                            for (int j = grass1.GetLength(1) - 1; j >= 0; j--)
                            {
                                if (grass1[i, j].GetComponent<FeedGrassCom>().isFull)
                                {
                                    if (Coroutine_Find != null)
                                    {
                                        StopCoroutine(Coroutine_Find);
                                        Coroutine_Find = null;
                                    }
                                    if (Coroutine_Cutting != null)
                                    {
                                        StopCoroutine(Coroutine_Cutting);
                                        Coroutine_Cutting = null;
                                    }
                                    CutGrass(grass1[i, j]);
                                    return;
                                }
                            }
                        }
                    });
                }
                else
                {
                    for (int i = grass1.GetLength(0) - 1; i >= 0; i--)
                    {
                        for (int j = grass1.GetLength(1) - 1; j >= 0; j--)
                        {
                            if (grass1[i, j].GetComponent<FeedGrassCom>().isFull)
                            {
                                if (Coroutine_Find != null)
                                {
                                    StopCoroutine(Coroutine_Find);
                                    Coroutine_Find = null;
                                }
                                if (Coroutine_Cutting != null)
                                {
                                    StopCoroutine(Coroutine_Cutting);
                                    Coroutine_Cutting = null;
                                }
                                CutGrass(grass1[i, j]);
                                return;
                            }
                        }
                    }
                }

            }

        }




    }
    /// <summary>
    /// 判断是否有已成熟的草
    /// </summary>
    /// <param name="grass"></param>
    /// <returns></returns>
    public bool haveFull(GameObject[,] grass)
    {
        
        // Returns true at the first full tile in rows 0 to 7 and columns 0 to 9, and false if none
        // of those is full.
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (grass[i, j].GetComponent<FeedGrassCom>().isFull)
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    /// <summary>
    /// 走向需要收割的草坪
    /// </summary>
    /// <param name="grass"></param>
    void CutGrass(GameObject grass)
    {
        // While boxes are being delivered, requests to cut are ignored.
        if (isOnMoveFeedMachiem)
        {
            return;
        }
        Vector3 newPos = new Vector3(grass.transform.position.x, transform.position.y, grass.transform.position.z);

        Vector3[] path = new Vector3[] { transform.position, newPos };
        anim.SetFloat("run", 0.7f);

        // Duration is DistanceXZ divided by MoveSpeed; a tile 6 units away at speed 3 takes 2
        // seconds.
        transform.DOPath(path, transform.position.DistanceXZ(grass.transform.position) / MoveSpeed).SetLookAt(0.01f).OnComplete(() =>
        {
            if (Coroutine_Cutting != null)
            {
                StopCoroutine(Coroutine_Cutting);
            }
            Coroutine_Cutting = StartCoroutine(cuting(grass));
        });
    }
    /// <summary>
    /// 结束跟随流程，准备开始搬运
    /// </summary>
    /// <returns></returns>
    public IEnumerator StopFollow()
    {
        // After 5 seconds the unlock direction UI opens, the camera goes back to the player and
        // the joystick is shown again.
        yield return new WaitForSeconds(5);
		BasePlayerCtrl localPlayer = FindObjectOfType<BasePlayerCtrl>();
		//添加day6的指引图标
		var obj = Mgr.uiMgr.Add<AfterWorkerUnlockDirection>(true);
		obj.Open();
        CameraFollow.Get().follow_target = CameraFollow.Get().player;
        localPlayer.joyStick.gameObject.SetActive(true);
    }

    private IEnumerator Find()
    {
        while (true)
        {
            FindGrass();
            // If FindGrass found no full tile, the loop simply tries again after a random 2 to 3
            // seconds.
            yield return new WaitForSeconds(Random.Range(2f, 3f));
        }
    }
    /// <summary>
    /// 剪草动画;计数制造搬运动作;并判断是否开始搬运行为
    /// </summary>
    /// <param name="grass"></param>
    /// <returns></returns>
    private IEnumerator cuting(GameObject grass)
    {
        sickle.SetActive(true);
        anim.speed = 0.5f;
        anim.SetFloat("run", 0);
        anim.SetTrigger("Weeding");
        yield return new WaitForSeconds(0.2f);
        anim.speed = 1;
        temp = null;
        // isFull is read before OnWork is called, so the count reflects the tile's state when the
        // worker arrived.
        curNum += grass.GetComponent<FeedGrassCom>().isFull ? 1 : 0;
        grass.GetComponent<FeedGrassCom>().OnWork();
        // On the ninth full cut AddFeedBox takes over, and it decides between searching again and
        // delivering; otherwise the search restarts here.
        if (curNum >= 9)
        {
            AddFeedBox();
            curNum = 0;
        }
        else
        {
            if (Coroutine_Find != null)
            {
                StopCoroutine(Coroutine_Find);
            }
            Coroutine_Find = StartCoroutine(Find());
        }
        sickle.SetActive(false);
    }

    private IEnumerator ForceRun()
    {
        // After 0.2 s it fires the Idle trigger, then every 0.1 s sets run to 0.7 and fires Idle
        // again until the run parameter reads at least 0.5.
        yield return new WaitForSeconds(0.2f);
        anim.SetTrigger(eAnimType.Idle.ToString());
        while (anim.GetFloat("run")<0.5f)
        {
            yield return new WaitForSeconds(0.1f);
            anim.SetFloat("run",0.7f);
            anim.SetTrigger(eAnimType.Idle.ToString());   
        }
    }

    /// <summary>
    /// 剪草动画结束后工人开始搬运行为（存在裁剪的草数达到喂食机的情况）
    /// </summary>
    void GoAddFeeder()
    {
        isOnMoveFeedMachiem = true;
        // Gathers the feedUse of every item of every known milk machine.
        List < FeederUse > feeds = new List<FeederUse>();
        for (int i = 0;i < MilkMachiems.Count;i++)
        {
            for(int j = 0;j < MilkMachiems[i].milkMachiemItems.Count; j++)
            {
                feeds.Add(MilkMachiems[i].milkMachiemItems[j].feedUse);
            }
        }

        // Sorts by content in ascending order, so feeds[0] is the least-filled cow feeder.
        feeds.Sort(CompFeed);
        GameObject curFeed = feeds[0].gameObject;
        bool isChicken = false;
        // Despite its name, curDistance holds a feeder content value, not a distance.
        float curDistance = feeds[0].content;

        // Land 6 egg feeder: if it is filled as much or less, it wins. For example, cow 4 and egg
        // 2 picks egg with curDistance 2 and isChicken true; a tie of 3 and 3 also picks egg.
        if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(6))
        {
            EggFeederUse chickenEgg =
                transform.parent.Find("LandExpandCom/Land06/chickenLandCtrl/Feeder1/EggFeedMachiem")
                    .GetComponent<EggFeederUse>();
            curFeed = curDistance < chickenEgg.content ? curFeed : chickenEgg.gameObject;
            curDistance = curDistance < chickenEgg.content ? curDistance : chickenEgg.content;
            isChicken = curDistance >= chickenEgg.content;
        }

        // Land 8 egg feeder is compared with the current lowest content; curDistance is not
        // updated here, and isChicken can only change from false to true.
        if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(8))
        {
            EggFeederUse chickenEgg =
                transform.parent.Find("LandExpandCom/Land08/chickenLandCtrl/Feeder1/EggFeedMachiem")
                    .GetComponent<EggFeederUse>();
            curFeed = curDistance < chickenEgg.content ? curFeed : chickenEgg.gameObject;
            if (!isChicken)
            {
                isChicken = curDistance >= chickenEgg.content;
            }
        }


        Vector3 newPos = new Vector3(curFeed.transform.position.x, transform.position.y, curFeed.transform.position.z);

        Vector3[] path = new Vector3[] {transform.position, newPos};
        // Moving from the cow side to a chicken feeder inserts the CowToChickenPos detour, and
        // moving from the chicken side back to a cow feeder inserts ChickenToCowPos; otherwise the
        // path is a straight line.
        if (needDetailPath)
        {
            if (isChicken) { 
                if (GetDetailIndex() != 2)
                {
                    List<Vector3> temp = new List<Vector3>();
                    temp.Add(transform.position);
                    for (int i = 0; i < CowToChickenPos.Count; i++)
                    {
                        temp.Add(CowToChickenPos[i]);
                    }
                    temp.Add(newPos);
                    path = temp.ToArray();
                }
                SetDetailIndex(2);
            }
            else
            {
                if (GetDetailIndex() == 2)
                {
                    List<Vector3> temp = new List<Vector3>();
                    temp.Add(transform.position);
                    for (int i = 0; i < ChickenToCowPos.Count; i++)
                    {
                        temp.Add(ChickenToCowPos[i]);
                    }
                    temp.Add(newPos);
                    path = temp.ToArray();
                }
                SetDetailIndex(1);
            }
        }

        anim.SetFloat("run", 0.7f);
        if (Coroutine_ForceRun != null)
        {
            StopCoroutine(Coroutine_ForceRun);
        }
        // ForceRun keeps pushing the run animation while the delivery tween plays.
        Coroutine_ForceRun = StartCoroutine(ForceRun());
        // Duration uses the straight distance to the feeder even when detour waypoints are added.
        transform.DOPath(path, newPos.DistanceXZ(transform.position) / MoveSpeed).SetLookAt(0.01f).OnComplete(() =>
        {
            // Unity's overloaded bool check: the callback stops here if this object has been
            // destroyed.
            if (!this.gameObject)
            {
                return;
            }
            // Each arrival delivers one box to the chosen feeder type.
            if (isChicken)
            {
                curFeed.GetComponent<EggFeederUse>().AddFeedBox();
            }
            else
            {
                curFeed.GetComponent<FeederUse>().AddFeedBox();
            }

            // The most recently added box is removed and destroyed.
            BaseBoxCom box = boxs[boxs.Count - 1];
            boxs.Remove(box);
            Destroy(box.gameObject);
            // When the last box is gone the worker walks back to FeedField1 and restarts the
            // search loop on arrival.
            if (boxs.Count == 0)
            {
                isOnMoveFeedMachiem = false;
                Vector3 newPos2 = new Vector3(BaseIncGameController.ins.FeedField1.transform.position.x, transform.position.y,
                    BaseIncGameController.ins.FeedField1.transform.position.z);

                Vector3[] path2 = new Vector3[] {transform.position, newPos2};
                if (needDetailPath)
                {
                    // Returning from the chicken side retraces the detour in reverse and sets the
                    // detail index to 0.
                    if (isChicken) { 
                        List<Vector3> temp = new List<Vector3>();
                        temp.Add(transform.position);
                        for (int i = 0; i < ChickenToCowPos.Count; i++)
                        {
                            temp.Add(ChickenToCowPos[i]);
                        }
                        temp.Add(newPos2);
                        path2 = temp.ToArray();
                        SetDetailIndex(0);
                    }
                }
                transform.DOPath(path2, newPos2.DistanceXZ(transform.position) / MoveSpeed).SetLookAt(0.01f).
                    OnComplete(() =>
                    {
                        if (Coroutine_Find != null)
                        {
                            StopCoroutine(Coroutine_Find);
                        }
                        anim.SetFloat("run", 0);
                        Coroutine_Find = StartCoroutine(Find());
                    });
            }
            else
            {
                // Boxes remain, so the target feeder is chosen again and another trip starts.
                GoAddFeeder();
            }

        });
    }

    /// <summary>
    /// Ascending order by content, the same result as a.content.CompareTo(b.content).
    /// </summary>
    private int CompFeed(FeederUse a, FeederUse b)
    {
        if ((a.content).CompareTo((b.content)) != 0)
            return (a.content).CompareTo((b.content));
        else
            return 0;

    }
	//通过深度优先遍历,查找存在已成熟的草：存储当前全局遍历值为Pi,Pj,并将该草transfrom赋值给temp
	private void DFS(GameObject[,] grass, int i, int j)
	{
		if (i > 8 || i < 0 || j < 0 || j > 10)
		{
			return;
		}
		if (grass[i, j].GetComponent<FeedGrassCom>().isFull)
		{
			temp = grass[i, j];
			Pi = i; 
			Pj = j;
			return;
		}
		DFS(grass, i + 1, j);
		DFS(grass, i - 1, j);
		DFS(grass, i, j - 1);
		DFS(grass, i, j + 1);
	}
    /// <summary>
    /// 生成并移动草块
    /// </summary>
	void AddFeedBox()
    {
        GameObject box = Instantiate(BaseIncGameController.ins.FeedBox);
        box.transform.position = transform.position;
        box.SetActive(true);
        box.transform.SetParent(NeckTrans);
        // The first 10 boxes form one row at y 0.343 with x = 0.332 - 0.25 * count, so the third
        // box (count 2) sits at x -0.168; from the eleventh box on, they go to a row at y -0.75
        // with x = -(count - 10) * 0.25.
        box.transform.DOLocalMove(new Vector3(boxs.Count < 10 ? (boxs.Count * -0.25f + 0.332f) : (boxs.Count - 10) * -0.25f,boxs.Count<10? 0.343f:-0.75f, 0), 0.2f);
		box.transform.DOLocalRotate(new Vector3(-90, 0, 90), 0.2f);
        box.transform.DOScale(Vector3.one * 0.65f, 0.2f);
        boxs.Add(box.GetComponent<FeedBoxCom>());
        // At capacity the delivery starts; otherwise searching resumes.
        if (boxs.Count >= MaxBoxCount)
        {
            GoAddFeeder();
        }
        else
        {
            if (Coroutine_Find != null)
            {
                StopCoroutine(Coroutine_Find);
            }
            Coroutine_Find = StartCoroutine(Find());
        }
    }
	/// <summary>
	/// args holds the worker index and the role index; only that model is shown, its Animator takes
	/// over, and the sickle is looked up again on the new model's hand.
	/// </summary>
	public void OnChangeCharacter(object[] args)
	{
		if ((int)args [0] != workerIndex)
			return;
		int workerRoleIdx = (int)args [1];
		for(int i=0; i<CharacterList.Count;i++)
		{
			CharacterList[i].SetActive(i == workerRoleIdx);
		}
		currentCharacter = workerRoleIdx;
        // If layer 1 of the old Animator is in the Weeding state, the new one restarts Weeding
        // with run 0; otherwise it starts running at 0.7.
        float speed = anim.GetCurrentAnimatorStateInfo(1).IsName("Weeding") ? 0f : 0.7f;
        anim = animators[workerRoleIdx];
        if (speed == 0f) {
            anim.SetFloat("run", speed);
            anim.SetTrigger("Weeding");
        } else {
            anim.SetFloat("run", speed);
        }		
		sickle = CharacterList[currentCharacter].transform.Find("QuickRigCharacter_Hips/QuickRigCharacter_Spine/" +
			"QuickRigCharacter_RightShoulder/QuickRigCharacter_RightArm/QuickRigCharacter_RightForeArm/" +
			"QuickRigCharacter_RightHand").GetChild(0).gameObject;
	}
    /// <summary>
    /// 开始位置返回，工作停止
    /// </summary>
    /// <param name="args"></param>
    public void OnFeedWorkerStop(object[] args)
    {
        // Matches on currentCharacter, not workerIndex.
        if ((int)args[0] != currentCharacter)
            return;
        // Kills this transform's tweens, resets position and carried boxes, and deactivates the
        // object, which also stops its coroutines.
        transform.DOKill();
        isOnMoveFeedMachiem = false;
        transform.position = defaultPos;
        foreach (Transform item in Extend.GetChilds(NeckTrans))
        {
            Destroy(item.gameObject);
        }
        boxs.Clear();
        once = false;
        if (Coroutine_Find != null)
        {
            StopCoroutine(Coroutine_Find);
            Coroutine_Find = null;
        }
        gameObject.SetActive(false);
    }
    public void OnFeedWorkerContinue(object[] args)
    {
        if ((int)args[0] != currentCharacter)
            return;
        gameObject.SetActive(true);
        // Listeners are removed and waypoint lists cleared so that running Awake again does not
        // register handlers twice or add duplicate waypoints; Awake then rebuilds state and
        // restarts the search after its delay.
        RemoveEvents();
        CowToChickenPos.Clear();
        ChickenToCowPos.Clear();
        Awake();
    }
    /// <summary>
    /// Read and written only by GoAddFeeder in the code shown, to track which side of the detour
    /// path the worker is on.
    /// </summary>
    public int GetDetailIndex()
    {
        return detailIndex;
    }
    public void SetDetailIndex(int index)
    {
        detailIndex = index;
    }
}
