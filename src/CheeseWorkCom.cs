/*
 * Runs one cheese worker through a loop. It walks in on an entry path, picks up milk boxes from
 * the milk machine until it carries MaxMilkCount, then walks to its own spot at the cheese machine
 * and hands them over. If the cheese machine's container is full, the worker polls once a second
 * until there is space. If the factory is also open and the cheese output is full, it first
 * carries cheese boxes along the shop path to the factory and back. The flags canFind, toPackage
 * and onWait gate Update and the event handlers, and the carried stacks live in MilkBoxList and
 * CheeseBoxList as children of NeckTrans.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CheeseWorkCom : BaseFSMCom
{
    /// <summary>
    /// index picks this worker's saved-role key, its default character (index + idOffset), its
    /// spots at both machines and its entry delay.
    /// </summary>
    public int index = 1;

    /// <summary>
    /// True when the worker is idle and Update may claim the next milk box; cleared while a box is
    /// being fetched or carried.
    /// </summary>
    public bool canFind;

    private float speed = 3;

    public float moveAnimSpeed = 0.8f;

    /// <summary>
    /// Number of milk boxes carried before heading to the cheese machine; with 2, both sit in the
    /// first row of the stack layout used in AddMilk.
    /// </summary>
    private int MaxMilkCount = 2;

    private int MaxCheeseCount = 2;

    /// <summary>
    /// Added to index to get the default character child, so index 1 uses child 10 unless a saved
    /// role overrides it.
    /// </summary>
    private int idOffset = 9;

    /// <summary>
    /// Set when the cheese machine object is inactive on arrival; OnOpenCheeseMachiem checks it to
    /// resume the handover.
    /// </summary>
    public bool onWait;

    public Transform NeckTrans;

    public bool canFindEgg;
    /// <summary>
    /// True from leaving for the cheese machine until all milk is handed over, so Update can't
    /// start another pickup meanwhile.
    /// </summary>
    public bool toPackage;
    protected override void Awake()
    {
       
        base.Awake();
        milkMachineCom = FindObjectOfType<MilkMachiemCom>();
        MilkMachine = milkMachineCom.transform;
        speed = 3;
        MilkBoxList = new List<MilkBoxCom>();
        CheeseBoxList = new List<CheeseBoxCom>();
        CharacterList = new List<GameObject>();
        animators = new List<Animator>();
        // CharacterList and animators are filled here because anim and OnChangeCharacter index
        // into them.
        currentCharacter = index + idOffset;
        for (int i=0;i<transform.Find("Character").childCount;i++)
        {
            CharacterList.Add(transform.Find("Character").GetChild(i).gameObject);
            animators.Add(CharacterList[i].GetComponent<Animator>());
        }
        anim = animators[currentCharacter];
        // Saved roles are keyed by the cheese state name, an underscore and index, with the
        // character index stored as a string.
        if (DataStatic.player.GetWorkerRoleIndex().ContainsKey(PlayerChangeItemCom._State.cheese.ToString() + "_" + index.ToString()))
        {
            int characterIndex = int.Parse(DataStatic.player.GetWorkerRoleIndex()[PlayerChangeItemCom._State.cheese.ToString() + "_" + index.ToString()]);
            if (index + idOffset != characterIndex)
            {
                currentCharacter = characterIndex;
                // Called directly, before AddEvents registers the listener, with the same payload
                // the event uses: worker index, then character index.
                OnChangeCharacter(new object[] { index, characterIndex });
            }
        }
        else
        {
            // On the first run for this worker, the default character is stored so later lookups
            // find the key.
            DataStatic.player.AddWorkerRoleIndex(PlayerChangeItemCom._State.cheese.ToString() + "_" + index.ToString(), (index + idOffset).ToString());
        }
        AddEvents();
    }
    private void OnDestroy()
    {
        RemoveEvents();
    }
    private void  AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChangeCheeseRole, OnChangeCharacter);
        EvtDispatcher.AddListener(Events.OnOpenCheeseMachiem, OnOpenCheeseMachiem);
    }
    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeCheeseRole, OnChangeCharacter);
        EvtDispatcher.RemoveListener(Events.OnOpenCheeseMachiem, OnOpenCheeseMachiem);
    }
    private void Start()
    {
        if(ShipWorker==null)
        {
            ShipWorker = transform.parent.Find("ShipWorkerCom/ShopWom").gameObject;
        }
        if (CheeseToShop == null)
        {
            CheeseToShop = transform.parent.Find("CheeseToShop").gameObject;
        }
        // toShop keeps the CheeseToShop children in order and backToMachine holds the same points
        // reversed, e.g. children A, B, C give C, B, A.
        toShop = new Vector3[CheeseToShop.transform.childCount];
        for (int i = 0; i < CheeseToShop.transform.childCount; i++)
        {
            toShop[i] = CheeseToShop.transform.GetChild(i).position;
        }
        backToMachine = new Vector3[CheeseToShop.transform.childCount];
        for (int i = 0; i < CheeseToShop.transform.childCount; i++)
        {
            backToMachine[i] = CheeseToShop.transform.GetChild(CheeseToShop.transform.childCount-1 - i).position;
        }
        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
        // Replaces the milk machine found in Awake by FindObjectOfType with the one under this
        // worker's parent.
        milkMachineCom = transform.parent.Find("MilkMachime").GetComponent<MilkMachiemCom>();
        MilkMachine = milkMachineCom.transform;
        cheeseMachiemCom = transform.parent.Find("CheeseMachine").GetComponent<CheeseMachiemCom>();
        transform.localPosition = new Vector3(transform.localPosition.x, 2, transform.localPosition.z);
        

        // For worker 1, unless the follow-worker flag is set, the camera follows this worker and
        // the joystick is hidden until StopFllow ends it.
        if (index==1&&!DataStatic.player.GetFollowWorker(PlayerChangeItemCom._State.cheese))
        {
            FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(false);
            CameraFollow.Get().follow_target = gameObject;
            StartCoroutine(StopFllow());
        }
        EnterTrans = transform.Find("enterTrans");
        // The entry path is the current position followed by each enterTrans child flattened to
        // the worker's height, hence one extra slot.
        enterPoints = new Vector3[EnterTrans.childCount+1];
        enterPoints[0] = transform.position;
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            enterPoints[i+1] =new  Vector3(EnterTrans.GetChild(i).position.x, transform.position.y, EnterTrans.GetChild(i).position.z);
        }
        
        anim.SetFloat(eAnimType.run.ToString(),moveAnimSpeed);
        // A 6-second curved walk delayed by |index - 1| seconds, so worker 1 starts at once and
        // worker 3 after 2 seconds; when it ends the worker is free to search.
        transform.DOPath(enterPoints, 6, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.01f).SetDelay(Mathf.Abs(index - 1)).OnComplete(() =>
        {
            anim.SetFloat(eAnimType.run.ToString(), 0);
            canFind = true;
        });
        
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // A pickup starts only when the worker is free, not heading to the cheese machine, the
        // milk machine has stock and the worker has room.
        if (canFind && !toPackage &&!milkMachineCom.IsEmpty() && !IsFull())
        {
            // Cleared first so later frames don't claim a second box while this one is fetched.
            canFind = false;
            curFindMilk = milkMachineCom.GetTopMilk();
            if (curFindMilk)
            {
                curFindMilk.GetComponent<MilkBoxCom>().SetDirty(true);
                Gain();
            }
            else
            {
                // No top box came back, so the worker stays free and retries next frame.
                canFind = true;
            }
        }
    }
    public virtual void Gain()
    {
        // The worker walks only when more than 0.2 units away in XZ from its spot at the milk
        // machine; otherwise it takes the box in place.
        if(Mathf.Abs( UnityExtension.DistanceXZ(transform.position, GetMilkTrans())) > 0.2f)
        {
            enterPoints = new Vector3[] { transform.position, new Vector3(GetMilkTrans().x, transform.position.y, GetMilkTrans().z) };
            anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
            transform.DOKill(false);
            // Duration is distance over speed, e.g. 6 units at speed 3 gives a 2-second linear
            // walk; DOKill(false) above drops any running path without completing it, so that
            // path's callback does not run.
            transform.DOPath(enterPoints, Mathf.Abs(UnityExtension.DistanceXZ(transform.position, GetMilkTrans()) / speed), PathType.Linear, PathMode.Full3D, 10).SetLookAt(0).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                // Unity's null check is false for a destroyed object, so a box that vanished
                // during the walk frees the worker instead of being added.
                if (curFindMilk)
                {
                    AddMilk(curFindMilk);
                }
                else
                {
                    canFind = true;
                }
            });
        }
        else
        {
            anim.SetFloat(eAnimType.run.ToString(), 0);
            if (curFindMilk)
            {
                AddMilk(curFindMilk);
            }
            else
            {
                canFind = true;
            }
        }

    }

    public void AddMilk(GameObject other)
    {
        if (!IsFull())
        {
            // If the machine does not give up the box, the claim is dropped and the worker goes
            // back to searching.
            if (!milkMachineCom.RemoveMilkBox(other))
            {
                curFindMilk = null;
                canFind = true;
                return;
            }
            Vector3 pos = other.transform.position;
            // The machine's box is replaced by a new BaseBox copy spawned at the same world spot,
            // which then tweens onto the neck stack.
            Destroy(other);
            GameObject go = Instantiate(BaseIncGameController.ins.BaseBox, NeckTrans);
            go.transform.position = pos;

            go.SetActive(true);
            MilkBoxList.Add(go.GetComponent<MilkBoxCom>());
            go.transform.SetParent(NeckTrans);
            // The stack slot comes from the count after adding: below 10, the row at y 0.343
            // starts at x 0.332 and steps by -0.25, so count 1 gives x 0.082 and count 2 gives x
            // -0.168; from count 10 on, a row at y -0.75 starts at x 0.
            go.transform.DOLocalMove(new Vector3(MilkBoxList.Count < 10 ? MilkBoxList.Count * -0.25f + 0.332f : (MilkBoxList.Count - 10) * -0.25f, MilkBoxList.Count < 10 ? 0.343f : -0.75f, 0), 0.2f);
            go.transform.DOLocalRotate(new Vector3(0, 90, 90), 0.2f);
            // The next step waits for the 0.2-second scale tween: with a full load the worker
            // leaves for the cheese machine, otherwise it resumes searching.
            go.transform.DOScale(Vector3.one * 0.65f, 0.2f).OnComplete(() =>
            {
                if (IsFull())
                {
                    MoveToCheeseMachine();
                }
                else
                {
                    canFind = true;
                }
            });
        }
    }

    public void MoveToCheeseMachine()
    {
        {
            toPackage = true;
            anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
            enterPoints = new Vector3[] { transform.position, new Vector3(GetPackageTrans().x, transform.position.y, GetPackageTrans().z) };
            transform.DOKill(false);
            // A linear walk to this worker's spot at the cheese machine, lasting distance over
            // speed, that then starts the handover.
            transform.DOPath(enterPoints, Mathf.Abs( UnityExtension.DistanceXZ(transform.position, GetPackageTrans())/speed), PathType.Linear, PathMode.Full3D, 10).SetLookAt(0).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                AddMilkBoxToCheeseMachiem();
            });
        }
    }

    public void AddMilkBoxToCheeseMachiem()
    {
        // If the cheese machine is inactive, the worker parks with onWait set; canFind stays
        // false, so it idles until OnOpenCheeseMachiem.
        if (cheeseMachiemCom.gameObject.activeSelf)
        {
            if (!cheeseMachiemCom.IsContainFull())
            {
                // Boxes go from the end of the list, one per recursive call, until the container
                // fills or the worker is empty.
                cheeseMachiemCom.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.RemoveAt(MilkBoxList.Count - 1);
                if (!IsEmpty())
                {
                    AddMilkBoxToCheeseMachiem();
                }
                else
                {
                    toPackage = false;
                    canFind = true;
                }
            }
            else
            {
                // With the factory open and the cheese output full, the worker takes cheese to the
                // factory before more milk can go in.
                if (AppStatic.isOpenFactory && cheeseMachiemCom.IsCheeseFull())
                {
                    AddCheeseBox();
                    anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
                    // The route is the toShop points plus the factory throw point at the first
                    // toShop point's height, walked in 5 seconds while still carrying the milk.
                    List<Vector3> steps = new List<Vector3>(toShop);
                    if (!factoryMachiemCom)
                    {
                        factoryMachiemCom = FindObjectOfType<FactoryMachiemCom>();
                    }
                    factoryMachiemPathCom = factoryMachiemCom.GetFactoryMachiemPathCom();
                    Vector3 newPos = new Vector3(factoryMachiemPathCom.GetThrowTrans().position.x, toShop[0].y, factoryMachiemPathCom.GetThrowTrans().position.z);
                    steps.Add(newPos);
                    transform.DOPath(steps.ToArray(), 5, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLookAt(0).OnComplete(() =>
                    {
                        anim.SetFloat(eAnimType.run.ToString(), 0);
                        if (waitShopCheeseBox != null)
                        {
                            StopCoroutine(waitShopCheeseBox);
                        }
                        waitShopCheeseBox = StartCoroutine(WaitShopMilkBox());
                    });
                    return;
                }
                // Otherwise the worker stays put and polls; any earlier poller is stopped so only
                // one runs.
                if (waitAddMilkBox != null)
                {
                    StopCoroutine(waitAddMilkBox);
                }
                waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
            }
        }
        else
        {
            toPackage = false;
            anim.SetFloat(eAnimType.run.ToString(), 0);
            onWait = true;
        }
    }

    /// <summary>
    /// Takes cheese boxes from the cheese machine, one per recursive call, until CheeseBoxList
    /// reaches MaxCheeseCount or the machine returns none.
    /// </summary>
    public void AddCheeseBox()
    {
        if (!IsCheeseFull())
        {
            curFindCheese = cheeseMachiemCom.GetTopCheese();
            if (curFindCheese)
            {
                curFindCheese.GetComponent<CheeseBoxCom>().SetDirty(true);
                cheeseMachiemCom.RemoveCheeseBox(curFindCheese);
                Destroy(curFindCheese);
                GameObject go = Instantiate(BaseIncGameController.ins.CheeseBox, NeckTrans);
                go.transform.SetParent(NeckTrans);
                // The slot uses the combined milk and cheese count before adding, with the same
                // layout as AddMilk; e.g. a combined count of 3 gives x = 3 * -0.25 + 0.332 =
                // -0.418 at y 0.343.
                go.transform.localPosition = new Vector3(
                    MilkBoxList.Count + CheeseBoxList.Count < 10 ? (MilkBoxList.Count + CheeseBoxList.Count) * -0.25f + 0.332f : (MilkBoxList.Count + CheeseBoxList.Count - 10) * -0.25f,
                    MilkBoxList.Count + CheeseBoxList.Count < 10 ? 0.343f : -0.75f, 0);
                go.SetActive(true);
                // Rotation and scale are set directly here, without the tweens the milk boxes get.
                go.transform.localEulerAngles = new Vector3(0, 90, 0);
                go.transform.localScale = Vector3.one * 0.65f;
                CheeseBoxList.Add(go.GetComponent<CheeseBoxCom>());
                if (!IsCheeseFull())
                {
                    AddCheeseBox();
                }
            }
        }
    }
    /// <summary>
    /// After 3 seconds the camera goes back to the player and the joystick is shown again.
    /// </summary>
    private IEnumerator StopFllow()
    {
        yield return new WaitForSeconds(3);
        CameraFollow.Get().follow_target = CameraFollow.Get().player;
        FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(true);
    }
    /// <summary>
    /// Polls once a second while the cheese machine's container is full and hands over one box when
    /// space opens; if boxes remain, a new coroutine is started and stored in waitAddMilkBox to
    /// wait for the next slot.
    /// </summary>
    private IEnumerator WaitAddMilkBox()
    {
        while (cheeseMachiemCom.IsContainFull())
        {
            yield return new WaitForSeconds(1);
            if (!cheeseMachiemCom.IsContainFull()&&!IsEmpty())
            {
                cheeseMachiemCom.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.RemoveAt(MilkBoxList.Count - 1);
                if (!IsEmpty())
                {
                    if (waitAddMilkBox != null)
                    {
                        StopCoroutine(waitAddMilkBox);
                    }
                    waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
                }
                else
                {
                    toPackage = false;
                    canFind = true;
                }
            }
        }

        // Covers entry with room already free, when the loop body never ran.
        if (!cheeseMachiemCom.IsContainFull() && !IsEmpty())
        {
            cheeseMachiemCom.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
            MilkBoxList.RemoveAt(MilkBoxList.Count - 1);
            if (!IsEmpty())
            {
                if (waitAddMilkBox != null)
                {
                    StopCoroutine(waitAddMilkBox);
                }
                waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
            }
            else
            {
                toPackage = false;
                canFind = true;
            }
        }
    }
    /// <summary>
    /// Moves cheese boxes: waits once a second for room in the factory path's container, hands over
    /// the last cheese box, and repeats through a new coroutine until the cheese stack is empty.
    /// </summary>
    private IEnumerator WaitShopMilkBox()
    {
        while (factoryMachiemPathCom.IsContainFull())
        {
            yield return new WaitForSeconds(1);
        }

        if (!factoryMachiemPathCom.IsContainFull() && !IsCheeseEmpty())
        {
            factoryMachiemPathCom.AddContainBox(CheeseBoxList[CheeseBoxList.Count - 1].gameObject);
            CheeseBoxList.RemoveAt(CheeseBoxList.Count - 1);
            if (!IsCheeseEmpty())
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
                // With no cheese left, the worker walks the reversed shop path in 5 seconds and
                // retries the milk handover at the cheese machine.
                transform.DOPath(backToMachine, 5, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLookAt(0).OnComplete(() =>
                {
                    anim.SetFloat(eAnimType.run.ToString(), 0);
                    AddMilkBoxToCheeseMachiem();
                });
            }
        }
    }
    /// <summary>
    /// Handles a cheese machine being opened: it finds the machine again and, for a parked worker,
    /// hands over milk boxes one per recursive call without walking, since parking happens at the
    /// worker's spot.
    /// </summary>
    private void OnOpenCheeseMachiem(object[] args)
    {
        cheeseMachiemCom = FindObjectOfType<CheeseMachiemCom>();
        if (onWait)
        {
            if (!cheeseMachiemCom.IsContainFull())
            {
                cheeseMachiemCom.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.Remove(MilkBoxList[MilkBoxList.Count - 1]);
                if (!IsEmpty())
                {
                    // args is not read here, so null is passed.
                    OnOpenCheeseMachiem(null);
                }
                else
                {
                    onWait = false;
                    toPackage = false;
                    canFind = true;
                }
            }
            else
            {
                // The container filled up, so the worker leaves the parked state and falls back to
                // polling.
                onWait = false; ;
                if (waitAddMilkBox != null)
                {
                    StopCoroutine(waitAddMilkBox);
                }
                waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
            }
        }
    }
    private System.Collections.Generic.List<UnityEngine.GameObject> CharacterList;

    public List<MilkBoxCom>  MilkBoxList;
    public List<CheeseBoxCom> CheeseBoxList;
    public List<Animator> animators;
    public Animator anim;
    /// <summary>
    /// Handler shared by every worker: args[0] is the worker index and args[1] the character child
    /// index, and only the matching worker switches.
    /// </summary>
    public void OnChangeCharacter(object[] args)
    {
        if ((int)args[0] != index)
        {
            return;
        }
        int nextcharacter = (int)args[1];
        for(int i=0;i<CharacterList.Count;i++)
        {
            if(i==nextcharacter)
            {
                CharacterList[i].SetActive(true);
            }
            else
            {
                CharacterList[i].SetActive(false);
            }
        }
        currentCharacter = nextcharacter;
        anim = animators[nextcharacter];
        // Keeps the run animation on the new model if a tween is moving the worker and it isn't
        // parked; otherwise the model idles.
        anim.SetFloat("run", ((!onWait && DOTween.IsTweening(transform)) ? moveAnimSpeed : 0));
    }
    public Transform EnterTrans;
    private Vector3[] enterPoints;
    public Transform MilkMachine;
    public Transform CheeseMachine;
    public int currentCharacter;
    private Coroutine waitAddMilkBox;
    private Coroutine waitShopCheeseBox;
    /// <summary>
    /// This worker's spot in the cheese machine's local space: index 1 gives (4, 0, 0), index 2
    /// gives (4, 0, 1).
    /// </summary>
    public Vector3 GetPackageTrans()
    {
        return CheeseMachine.TransformPoint(new Vector3(4, 0, index - 1));
    }
    /// <summary>
    /// This worker's spot in the milk machine's local space: index 1 gives (-2, 0, 1), index 2
    /// gives (-2, 0, 2).
    /// </summary>
    public Vector3 GetMilkTrans()
    {
        return MilkMachine.TransformPoint(new Vector3(-2, 0, index));
    }
    public bool IsFull()
    {
        return MilkBoxList.Count >= MaxMilkCount;
    }
    public bool IsCheeseFull()
    {
        return CheeseBoxList.Count >= MaxCheeseCount;
    }
    public bool IsEmpty()
    {
        return MilkBoxList.Count==0;
    }
    public bool IsCheeseEmpty()
    {
        return CheeseBoxList.Count==0;
    }
    MilkMachiemCom milkMachineCom;
    CheeseMachiemCom cheeseMachiemCom;
    public GameObject curFindMilk;
    public GameObject curFindCheese;
    GameObject ShipWorker;
    GameObject CheeseToShop;
    Vector3[] toShop;
    Vector3[] backToMachine;
    FactoryMachiemCom factoryMachiemCom;
    FactoryMachiemPathCom factoryMachiemPathCom;
    WorldGoodsModel goodsModel;
}
