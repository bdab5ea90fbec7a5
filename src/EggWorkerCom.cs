/*
 * Runs a worker that alternates between two errands: it gathers eggs from a shared root into a
 * carried box and delivers the box to the cake machine's egg input, and it takes a milk box from
 * the milk machine to the cake machine's milk input. Update decides the next step whenever canFind
 * is true and ToCakeMachine is false. Each step then runs as a chain of DOTween path callbacks
 * (Gain, AddItem, MoveToMachiem, AddEggBox), and the end of that chain sets canFind again.
 * IsFindEgg picks the errand and flips after each delivery. When the factory is open and the cake
 * machine's package output is full, Sale carries cakes to the factory instead.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//鸡蛋工人
public class EggWorkerCom : BaseFSMCom
{
    /// <summary>
    /// Keys the saved role as "egg_&lt;index&gt;", filters role-change events, and delays the
    /// entrance walk by |index-1| seconds.
    /// </summary>
    public int index = 1;
    /// <summary>
    /// Update acts only while this is true and clears it before acting, so one step is never
    /// started twice; each step's final callback sets it back.
    /// </summary>
    public bool canFind;
    /// <summary>
    /// Set when the worker reaches the cake machine while its object is inactive; OnOpenCakeMachiem
    /// finishes the delivery when land 7 unlocks.
    /// </summary>
    public bool onWait;
    /// <summary>
    /// True while on the egg errand and false while on the milk errand.
    /// </summary>
    public bool IsFindEgg = true;
    /// <summary>
    /// True from the start of the walk to the cake machine until the box is handed over; Update
    /// returns early during that time.
    /// </summary>
    public bool ToCakeMachine = false;
    private float speed = 3;
    public float moveAnimSpeed = 0.8F;
    public int MaxEggBoxCount = 1, MaxMilkBoxCount = 1;
    public bool ToCakeMachineMilk = false;
    public Transform NeckTrans;
    public Transform BackTrans;
    public GameObject curFindEgg;
    public GameObject curFindMilk;
    public Transform EnterTrans;
    /// <summary>
    /// Shared waypoint buffer that is rebuilt before each DOPath; the first point is always the
    /// worker's current position.
    /// </summary>
    private Vector3[] enterPoints;
    public int currentCharacter;
    private List<GameObject> CharacterList;
    public List<PlayerAnimCom> animators;
    public PlayerAnimCom anim;
    /// <summary>
    /// The default character slot is index + 11, so worker 1 shows child 12 under "Character".
    /// </summary>
    private readonly int idOffset = 11;
    private MilkMachiemCom milkMachineCom;
    private CakeMachiemCom cakeMachineCom;
    public Transform CakeEggMachine, CakeMilkMachine;
    public EggBoxCom eggBox;
    /// <summary>
    /// Taken from the two MilkToCakePath children; the worker enters the milk input Begin→End and
    /// leaves End→Begin.
    /// </summary>
    public Vector3 CakeMachineBeginPos, CakeMachineEndPos;
    /// <summary>
    /// Detour waypoints used while land 8 is locked, flattened to the worker's height.
    /// </summary>
    public Vector3[] SinglyChickenPoints;
    public GameObject curFindCake;
    /// <summary>
    /// Cakes carried for sale; the last element is handed over first.
    /// </summary>
    public List<CakeBoxCom> CakeBoxList;
    private int MaxCakeCount = 2;
    private WorldGoodsModel goodsModel;
    private GameObject ShipWorker;
    private GameObject CheeseToShop;
    /// <summary>
    /// Slot 0 is left free so that Sale can overwrite it with the worker's current position; the
    /// remaining slots are the CakeToShop children in order.
    /// </summary>
    private Vector3[] toShop;
    /// <summary>
    /// The same children in reverse, so children A,B,C give the return path C,B,A.
    /// </summary>
    private Vector3[] backToMachine;
    /// <summary>
    /// Holds the running hand-over coroutine so that it can be stopped before a new one starts.
    /// </summary>
    private Coroutine waitShopCheeseBox;
    private FactoryMachiemCom factoryMachiemCom;
    private FactoryMachiemPathCom factoryMachiemPathCom;

    protected override void Awake()
    {
        base.Awake();
        speed = 3;
        CharacterList = new List<GameObject>();
        animators = new List<PlayerAnimCom>();
        currentCharacter = index + idOffset;

        EnterTrans = transform.Find("enterTrans");
        // Each child of "Character" is one look; CharacterList and animators share indices, so
        // currentCharacter indexes both lists.
        for (int i = 0; i < transform.Find("Character").childCount; i++)
        {
            CharacterList.Add(transform.Find("Character").GetChild(i).gameObject);
            animators.Add(transform.Find("Character").GetChild(i)
                .GetComponent<PlayerAnimCom>());
        }
        // Needs at least index + 12 children, otherwise the list indexer throws; anim must be set
        // before OnChangeCharacter and Start use it.
        anim = animators[currentCharacter];
        // If a role is saved under "egg_<index>" and differs from the default, it is applied; if
        // none is saved, the default is stored.
        if (DataStatic.player.GetWorkerRoleIndex().
            ContainsKey(PlayerChangeItemCom._State.egg.ToString() + "_" + index.ToString()))
        {
            int changeIndex = int.Parse(DataStatic.player.GetWorkerRoleIndex(
                )[PlayerChangeItemCom._State.egg.ToString() + "_" + index.ToString()]);
            if (index + idOffset != changeIndex)
            {
                currentCharacter = changeIndex;
                // Passes index as args[0] so that the index filter in OnChangeCharacter accepts
                // the call.
                OnChangeCharacter(new object[] { this.index, changeIndex });
            }
        }
        else
        {
            DataStatic.player.AddWorkerRoleIndex(PlayerChangeItemCom._State.egg.ToString()
                + "_" + index.ToString(), currentCharacter.ToString());
        }
        BackTrans = transform.Find("backTrans");
        cakeMachineCom = transform.parent.Find("LandExpandCom/Land07/chickMachiem")
                    .GetComponent<CakeMachiemCom>();
        milkMachineCom = transform.parent.Find("MilkMachime").GetComponent<MilkMachiemCom>();
        CakeEggMachine = cakeMachineCom.transform.Find("CakeMachiemEggUse");
        CakeMilkMachine = cakeMachineCom.transform.Find("CakeMachiemMilkUse");
        // Listeners are removed in OnDestroy.
        AddEvents();
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChangeEggRole, OnChangeCharacter);
        EvtDispatcher.AddListener(Events.OnUnlockLand, OnOpenCakeMachiem);
    }

    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeEggRole, OnChangeCharacter);
        EvtDispatcher.RemoveListener(Events.OnUnlockLand, OnOpenCakeMachiem);
    }


    private void Start()
    {
        if (ShipWorker == null)
        {
            ShipWorker = transform.parent.Find("ShipWorkerCom/ShopWom").gameObject;
        }
        if (CheeseToShop == null)
        {
            CheeseToShop = transform.parent.Find("CakeToShop").gameObject;
        }
        // Array has one slot more than the route children, because slot 0 is reserved for the
        // start point.
        toShop = new Vector3[CheeseToShop.transform.childCount + 1];
        for (int i = 0; i < CheeseToShop.transform.childCount; i++)
        {
            toShop[i + 1] = CheeseToShop.transform.GetChild(i).position;
        }
        backToMachine = new Vector3[CheeseToShop.transform.childCount];
        for (int i = 0; i < CheeseToShop.transform.childCount; i++)
        {
            backToMachine[i] = CheeseToShop.transform
                .GetChild(CheeseToShop.transform.childCount - 1 - i).position;
        }
        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;

        milkMachineCom = transform.parent.Find("MilkMachime")
            .GetComponent<MilkMachiemCom>();
        cakeMachineCom = transform.parent.Find("LandExpandCom/Land07/chickMachiem")
                .GetComponent<CakeMachiemCom>();

        // Pins local y at 2 before the paths below read transform.position.y, so every route is
        // built at this height.
        transform.localPosition = new Vector3(transform.localPosition.x, 2,
            transform.localPosition.z);
        CakeMachineBeginPos = transform.Find("MilkToCakePath").GetChild(0).position;
        CakeMachineEndPos = transform.Find("MilkToCakePath").GetChild(1).position;


        // Only x and z come from the SinglyChickenPath children; y comes from the worker, so the
        // detour stays level.
        SinglyChickenPoints = new Vector3[]{new Vector3(transform.Find("SinglyChickenPath")
            .GetChild(0).position.x, transform.position.y,transform.Find("SinglyChickenPath")
            .GetChild(0).position.z),
            new Vector3(transform.Find("SinglyChickenPath")
            .GetChild(1).position.x, transform.position.y,transform.Find("SinglyChickenPath")
            .GetChild(1).position.z)};


        enterPoints = new Vector3[EnterTrans.childCount + 1];
        enterPoints[0] = transform.position;
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            enterPoints[i + 1] = new Vector3(EnterTrans.GetChild(i).position.x,
                transform.position.y, EnterTrans.GetChild(i).position.z);
        }

        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        // Entrance walk of 4 seconds along enterTrans, delayed |index-1| seconds (worker 3 starts
        // 2 s late). canFind becomes true only on completion, so Update stays idle until then.
        transform.DOPath(enterPoints, 4f,
            PathType.CatmullRom, PathMode.Full3D, 10).
            SetLookAt(0.01f).SetDelay(Mathf.Abs(index - 1)).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                canFind = true;
            });
    }


    protected override void Update()
    {
        base.Update();
        if (!canFind)
        {
            return;
        }

        if (ToCakeMachine)
        {
            return;
        }
        // Every branch below either sets canFind again or starts a step whose callback sets it.
        canFind = false;

        if (IsFindEgg)
        {
            // Egg input is full and nothing is carried: sell if the factory is open and the
            // package output is full, otherwise switch to milk. A partly filled box keeps the
            // worker collecting.
            if (cakeMachineCom.IsEggContainFull() && eggBox == null)
            {
                if (AppStatic.isOpenFactory && cakeMachineCom.IsPackageFull())
                {
                    Sale();
                }
                else
                {
                    IsFindEgg = false;
                    canFind = true;
                }
                return;
            }
        }
        else
        {
            // Milk input is full: sell in the same case, otherwise go back to eggs.
            if (cakeMachineCom.IsMilkContainFull())
            {
                if (AppStatic.isOpenFactory && cakeMachineCom.IsPackageFull())
                {
                    Sale();
                }
                else
                {
                    canFind = true;
                    IsFindEgg = true;
                }
                return;
            }
        }

        if (IsFindEgg)
        {
            // Always targets the first child of EggRoot. With no eggs, an empty-handed worker
            // switches to milk, while a worker holding a partial box retries on the next frame.
            if (BaseIncGameController.ins.EggRoot.childCount > 0)
            {
                curFindEgg = BaseIncGameController.ins.EggRoot.GetChild(0).gameObject;
                Gain(curFindEgg);

            }
            else
            {
                if (eggBox == null)
                {
                    canFind = true;
                    IsFindEgg = false;
                    return;
                }
                canFind = true;
            }
        }
        else
        {
            if (milkMachineCom.IsEmpty())
            {
                canFind = true;
                IsFindEgg = true;
                return;
            }
            // GetTopMilk may return null; the worker then just retries on the next frame.
            curFindMilk = milkMachineCom.GetTopMilk();
            if (curFindMilk)
            {
                curFindMilk.GetComponent<MilkBoxCom>().SetDirty(true);
                Gain(curFindMilk);
            }
            else
            {
                curFindMilk = null;
                canFind = true;
            }
        }
    }



    public virtual void Gain(GameObject Item)
    {
        if (IsFindEgg)
        {
            // While land 8 is locked and no box is carried, the walk to the egg goes through the
            // detour in reverse (second point, then first).
            if (!DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(8)
                && eggBox == null)
            {
                enterPoints = new Vector3[]
                    {
                    transform.position,
                    GetSinglyPathEnter()[1],
                    GetSinglyPathEnter()[0],
                    new Vector3(curFindEgg.transform.position.x, transform.position.y, curFindEgg.transform.position.z)
                    };
            }
            else
            {
                enterPoints = new Vector3[]
                    {
                    transform.position,
                    new Vector3(curFindEgg.transform.position.x, transform.position.y, curFindEgg.transform.position.z)
                    };
            }
        }
        else
        {
            // The milk pickup point lies 6 local units along the milk machine's z axis.
            enterPoints = new Vector3[] { transform.position, new Vector3(GetMilkMachineTrans().x,
                transform.position.y, GetMilkMachineTrans().z) };
        }
        float time;
        // Duration is the direct XZ distance divided by speed 3, so 12 units take 4 s; detour
        // points add path length but not time, so the worker moves faster on the detour.
        if (IsFindEgg)
        {
            time = transform.position.DistanceXZ(curFindEgg.transform.position) / speed;
        }
        else
        {
            time = transform.position.DistanceXZ(GetMilkMachineTrans()) / speed;
        }
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        transform.DOPath(enterPoints, time, PathType.CatmullRom, PathMode.Full3D, 10).
            SetLookAt(0.01f).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                // The target may have been destroyed during the walk (Unity null check); in that
                // case the worker only resumes searching.
                if (Item)
                {
                    AddItem(Item);
                }
                else
                {
                    canFind = true;
                }
            });
    }

    //添加蛋盒
    public void AddItem(GameObject other)
    {
        if (IsFindEgg)
        {
            // The first egg creates the carried box under NeckTrans and sets canFind so the worker
            // keeps collecting; later eggs are added until the box is full, and then the worker
            // walks to the machine.
            if (eggBox == null)
            {
                GameObject go = GameObject.Instantiate(BaseIncGameController.ins.EggBox,
                    NeckTrans);
                go.transform.localPosition = new Vector3(0.402f, -0.352f, 0f);
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 90));
                go.transform.localScale = Vector3.one * 0.93f;
                go.SetActive(true);
                eggBox = go.GetComponent<EggBoxCom>();
                // The collider is turned off and RemoveCtrl is called before the egg is parented
                // into the box.
                other.GetComponent<BoxCollider>().enabled = false;
                eggBox.AddChild(other);
                other.gameObject.GetComponent<EggCom>().RemoveCtrl();
                canFind = true;
            }
            else
            {
                if (!eggBox.IsFull())
                {
                    other.GetComponent<BoxCollider>().enabled = false;
                    eggBox.AddChild(other.gameObject);
                    other.gameObject.GetComponent<EggCom>().RemoveCtrl();
                    if (eggBox.IsFull())
                    {
                        MoveToMachiem();
                    }
                    else
                    {
                        canFind = true;
                    }
                }
            }
        }
        else
        {
            // The position is read before the milk box is destroyed, so the replacement BaseBox
            // appears at the same spot and then tweens into the carry pose under BackTrans in 0.2
            // s.
            Vector3 pos = other.transform.position;
            milkMachineCom.RemoveMilkBox(other);
            GameObject.Destroy(other);
            GameObject go = GameObject.Instantiate(BaseIncGameController.ins.BaseBox, BackTrans);
            go.transform.position = pos;
            go.SetActive(true);
            go.transform.DOLocalMove(new Vector3(0.402f, 0.352f, 0f), 0.2f);
            go.transform.DOLocalRotate(new Vector3(-90, 0, 90), 0.2f);
            go.transform.DOScale(Vector3.one * 0.65f, 0.2f).OnComplete(() =>
            {
                // Setting canFind here does not wake Update, because MoveToMachiem sets
                // ToCakeMachine in the same callback.
                canFind = true;
                curFindMilk = go;
                MoveToMachiem();
            });
        }
    }

    //走向蛋糕机
    public void MoveToMachiem()
    {
        // Keeps Update idle until AddEggBox or a waiting coroutine clears this flag.
        ToCakeMachine = true;
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        float time;
        if (IsFindEgg)
        {
            if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(8))
            {
                enterPoints = new Vector3[] {transform.position,
                new Vector3(GetEggTrans().x, transform.position.y, GetEggTrans().z)};
            }
            else
            {
                // While land 8 is locked, the route runs through the detour forward, the opposite
                // order to Gain.
                enterPoints = new Vector3[] {transform.position,
                GetSinglyPathEnter()[0],
                GetSinglyPathEnter()[1],
                new Vector3(GetEggTrans().x, transform.position.y, GetEggTrans().z)};
            }
        }
        else
        {
            enterPoints = GetEnterMilkPath();
        }
        if (IsFindEgg)
        {
            // As in Gain, time comes from the direct distance to the machine input, not from the
            // length of the path.
            time = transform.position.DistanceXZ(GetEggTrans()) / speed;
        }
        else
        {
            time = transform.position.DistanceXZ(GetMilkTrans()) / speed;
        }
        // Kills any running tween on the transform so the new path does not compete with it.
        transform.DOKill();
        transform.
            DOPath(enterPoints, time, PathType.CatmullRom, PathMode.Full3D, 10).
            SetLookAt(0.01f).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                AddEggBox();
            });
    }

    //蛋糕机添加
    public void AddEggBox()
    {
        // If the cake machine is inactive, the worker parks with onWait until land 7 unlocks.
        if (cakeMachineCom.gameObject.activeSelf)
        {
            // Room for eggs: hand over the box and switch to milk. Room for milk: hand over the
            // box, walk back out in 1.5 s, then switch to eggs. Full input: poll once per second
            // in a coroutine.
            if (IsFindEgg && !cakeMachineCom.IsEggContainFull())
            {
                cakeMachineCom.AddEggBox(eggBox.gameObject);
                eggBox = null;
                ToCakeMachine = false;
                canFind = true;
                IsFindEgg = false;
            }
            else if (!IsFindEgg && !cakeMachineCom.IsMilkContainFull())
            {
                cakeMachineCom.AddBaseBox(curFindMilk);
                anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);

                transform.DOPath(GetExitMilkPath(), 1.5f, PathType.Linear,
                    PathMode.Full3D, 10).SetLookAt(0).
                    OnComplete(() =>
                    {
                        eggBox = null;
                        curFindMilk = null;
                        ToCakeMachine = false;
                        canFind = true;
                        IsFindEgg = true;
                    });
            }
            else if (IsFindEgg && cakeMachineCom.IsEggContainFull())
            {
                StartCoroutine(WaitAddEggBox());
            }
            else if (!IsFindEgg && cakeMachineCom.IsMilkContainFull())
            {
                StartCoroutine(WaitAddMilkBox());
            }
        }
        else
        {
            onWait = true;
        }
    }

    public void Sale()
    {
        // Loads cakes first, then walks the toShop route plus the throw point in 3 s; the handover
        // runs in a callback passed with 4f.
        AddCakeBox();
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        toShop[0] = transform.position;
        List<Vector3> path = new List<Vector3>(toShop);
        if (factoryMachiemCom == null)
        {
            // Found once by a scene-wide search and cached.
            factoryMachiemCom = FindObjectOfType<FactoryMachiemCom>();
        }
        factoryMachiemPathCom = factoryMachiemCom.GetFactoryMachiemPathCom();
        // Takes x and z from the factory throw transform and y from the worker.
        Vector3 throwPos = new Vector3(factoryMachiemPathCom.GetThrowTrans().position.x,
            toShop[0].y, factoryMachiemPathCom.GetThrowTrans().position.z);
        path.Add(throwPos);
        transform.DOPath(path.ToArray(), 3f, PathType.CatmullRom, PathMode.Full3D, 10)
            .SetEase(Ease.Linear).SetLookAt(0);
        SupportBehavior.inst.AddCbAfter(4f, () =>
        {
            anim.SetFloat(eAnimType.run.ToString(), 0);
            // Stops any earlier hand-over coroutine so only one runs.
            if (waitShopCheeseBox != null)
            {
                StopCoroutine(waitShopCheeseBox);
            }
            waitShopCheeseBox = StartCoroutine(WaitShopMilkBox());
        }, false);
    }

    public void AddCakeBox()
    {
        // Recursive: each call moves the top cake from the machine into a new carried CakeBox,
        // until two are held or the machine returns no cake.
        if (!IsCakeFull())
        {
            curFindCake = cakeMachineCom.GetTopCake();
            if (curFindCake)
            {
                curFindCake.GetComponent<CakeBoxCom>().SetDirty(true);
                cakeMachineCom.RemovePackageBox(curFindCake);
                GameObject.Destroy(curFindCake);
                GameObject go = GameObject.Instantiate(BaseIncGameController.ins.CakeBox, NeckTrans);
                go.transform.SetParent(NeckTrans);
                // Each box is shifted −0.25 in x per box already held, so the second box sits at x
                // = 0.332 − 0.25 = 0.082.
                go.transform.localPosition = new Vector3(CakeBoxList.Count * -0.25f + 0.332f, -0.205f, 0f);
                go.SetActive(true);
                go.GetComponent<CakeBoxCom>().OnFix();
                go.GetComponent<CakeBoxCom>().SetDirty(true);
                go.transform.localEulerAngles = new Vector3(-90, 90, 0);
                go.transform.localScale = Vector3.one * 0.65F;
                CakeBoxList.Add(go.GetComponent<CakeBoxCom>());

                if (!IsCakeFull())
                {
                    AddCakeBox();
                }
            }
        }
    }

    /// <summary>
    /// Each flag keeps its polling loop alive and is cleared when that loop hands a box over.
    /// </summary>
    private bool WaitAddMilk = false, WaitAddEgg = false;
    IEnumerator WaitAddEggBox()
    {
        var com = cakeMachineCom;
        WaitAddEgg = true;
        // Checks every second; when the egg input has room and a box is still held, it delivers
        // the box and switches to milk.
        while (com.IsEggContainFull() && WaitAddEgg)
        {
            yield return new WaitForSeconds(1f);
            if (!com.IsEggContainFull() && eggBox)
            {
                com.AddEggBox(eggBox.gameObject);
                eggBox = null;
                ToCakeMachine = false;
                canFind = true;
                IsFindEgg = false;
                WaitAddEgg = false;
            }
        }
    }

    IEnumerator WaitAddMilkBox()
    {
        var com = cakeMachineCom;
        WaitAddMilk = true;
        // The milk version hands curFindMilk over as soon as the milk input has room, then
        // switches to eggs.
        while (com.IsMilkContainFull() && WaitAddMilk)
        {
            yield return new WaitForSeconds(1f);
            if (!com.IsMilkContainFull())
            {
                com.AddBaseBox(curFindMilk);
                curFindMilk = null;
                ToCakeMachine = false;
                canFind = true;
                IsFindEgg = true;
                WaitAddMilk = false;
            }
        }
    }

    IEnumerator WaitShopMilkBox()
    {
        // Waits while the factory container is full, then hands over the last carried cake.
        while (factoryMachiemPathCom.IsContainFull())
        {
            yield return new WaitForSeconds(1f);
        }
        if (!factoryMachiemPathCom.IsContainFull() && !IsCakeEmpty())
        {
            factoryMachiemPathCom.AddContainBox(CakeBoxList[CakeBoxList.Count - 1].gameObject);
            CakeBoxList.RemoveAt(CakeBoxList.Count - 1);
            // More cakes remain: the coroutine restarts itself for the next one. When none remain,
            // the worker walks backToMachine in 3 s, fires CarryOff and resumes searching.
            if (!IsCakeEmpty())
            {
                if (waitShopCheeseBox != null)
                {
                    StopCoroutine(waitShopCheeseBox);
                }
                waitShopCheeseBox = StartCoroutine(WaitShopMilkBox());
            }
            else
            {
                anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
                transform.DOPath(backToMachine, 3f, PathType.CatmullRom, PathMode.Full3D, 10)
                    .SetEase(Ease.Linear).SetLookAt(0).OnComplete(() =>
                    {
                        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
                        anim.SetTrigger(eAnimType.CarryOff.ToString());
                        canFind = true;
                    });
            }
        }
    }

    private void OnOpenCakeMachiem(object[] args)
    {
        // Reacts only to the unlock of land 7, and only when a delivery is parked.
        if ((int)args[0] != 7)
            return;
        if (onWait)
        {
            var com = cakeMachineCom;
            // Follows the same cases as AddEggBox, except that a full input goes straight to
            // polling.
            if (IsFindEgg && !com.IsEggContainFull())
            {
                com.AddEggBox(eggBox.gameObject);
                eggBox = null;
                ToCakeMachine = false;
                canFind = true;
                IsFindEgg = false;
            }
            else if (!IsFindEgg && !com.IsMilkContainFull())
            {
                com.AddBaseBox(curFindMilk);
                anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);

                transform.DOPath(GetExitMilkPath(), 1.5f, PathType.Linear,
                    PathMode.Full3D, 10).SetLookAt(0).
                    OnComplete(() =>
                    {
                        curFindMilk = null;
                        ToCakeMachine = false;
                        canFind = true;
                        IsFindEgg = true;
                    });
            }
            else if (IsFindEgg)
            {
                StartCoroutine(WaitAddEggBox());
            }
            else
            {
                StartCoroutine(WaitAddMilkBox());
            }
        }
    }

    public bool IsCakeFull()
    {
        // Holds at most MaxCakeCount (2) cakes.
        return CakeBoxList.Count >= MaxCakeCount;
    }

    public bool IsCakeEmpty()
    {
        return CakeBoxList.Count == 0;
    }

    public Vector3 GetEggTrans()
    {
        return CakeEggMachine.position;
    }

    public Vector3 GetMilkTrans()
    {
        return CakeMilkMachine.position;
    }

    public Vector3 GetMilkMachineTrans()
    {
        return milkMachineCom.transform.TransformPoint(0, 0, 6);
    }

    public void OnChangeCharacter(object[] args)
    {
        // args[0] is the worker index and args[1] is the child slot to show.
        if ((int)args[0] != index)
        {
            return;
        }
        int currentId = (int)args[1];
        // Only the chosen child stays active; all other looks are hidden.
        for (int i = 0; i < CharacterList.Count; i++)
        {
            if (i == currentId)
            {
                CharacterList[i].SetActive(true);
            }
            else
            {
                CharacterList[i].SetActive(false);
            }
        }
        currentCharacter = currentId;
        anim = animators[currentId];
        // The new animator copies the run state: moveAnimSpeed if a tween is moving the transform
        // and the worker isn't parked, otherwise 0.
        anim.SetFloat("run", ((!onWait && DOTween.IsTweening(transform)) ? moveAnimSpeed : 0));
    }

    public Vector3[] GetEnterMilkPath()
    {
        // Both milk paths use the worker's own height at every point.
        return new Vector3[] {transform.position,new Vector3(CakeMachineBeginPos.x,
            transform.position.y,CakeMachineBeginPos.z),
            new Vector3(CakeMachineEndPos.x, transform.position.y,CakeMachineEndPos.z) };
    }

    public Vector3[] GetExitMilkPath()
    {
        return new Vector3[] {transform.position,new Vector3(CakeMachineEndPos.x,
            transform.position.y,CakeMachineEndPos.z),
            new Vector3(CakeMachineBeginPos.x, transform.position.y,CakeMachineBeginPos.z)};
    }

    public Vector3[] GetSinglyPathEnter()
    {
        // Returns fresh arrays, so callers cannot change SinglyChickenPoints.
        return new Vector3[] { SinglyChickenPoints[0], SinglyChickenPoints[1] };
    }

    public Vector3[] GetSinglyPathExit()
    {
        return new Vector3[] { SinglyChickenPoints[1], SinglyChickenPoints[0] };
    }
}
