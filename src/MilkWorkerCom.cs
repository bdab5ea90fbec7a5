/*
 * Drives a worker that walks in along an entry path, takes boxes one by one from a milk machine up
 * to MaxMilkCount, carries them to the package machine and unloads them. When the factory is open
 * and the package machine is backed up, it also carries package boxes to a factory drop point and
 * walks back. Each move is a DOTween path whose OnComplete starts the next step, and Update only
 * starts a pickup while canFind is set. The flags canFind, toPackage and onWait pass control
 * between Update, tween callbacks, coroutines and the package-machine event.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牛奶小工人
/// </summary>
public class MilkWorkerCom : BaseFSMCom
{
    /// <summary>
    /// canFind is cleared when a pickup starts and set again once the box is stacked, so Update
    /// runs only one pickup at a time.
    /// </summary>
    public bool canFind = false; //在巡航状态下能否找下一个寻找目标
    public bool onWait = false; //在巡航状态下是否等待下一个任务
    /// <summary>
    /// toPackage stays true while the worker heads to or unloads at the package machine; while it
    /// is set, Update starts neither a pickup nor a second trip.
    /// </summary>
    public bool toPackage = false; 

    /// <summary>
    /// 小工人的脖颈
    /// </summary>
    public Transform NeckTrans; 

    /// <summary>
    /// 是否可以拿蛋
    /// </summary>
    public bool canFindEgg;
    MilkMachiemCom milkMachineCom; 

    /// <summary>
    /// 包装机
    /// </summary>
    PackageMachiemCom packageMachineCom;

    /// <summary>
    /// 当前寻找的牛奶机器
    /// </summary>
    public GameObject curFindMilk;

    /// <summary>
    /// 当前寻找的包装机
    /// </summary>
    public GameObject curFindPackage;

    /// <summary>
    /// 入口
    /// </summary>
    public Transform EnterTrans;
    Vector3[] enterPoints;

    /// <summary>
    /// currentCharacter starts as index plus idOffset, so worker 1 starts on character child 8 and
    /// worker 2 on child 9.
    /// </summary>
    public int index=1; // 唯一编码

    private float speed = 3; // 速度

    /// <summary>
    /// 动画播放速度
    /// </summary>
    public float moveAnimSpeed = 0.8f;

    /// <summary>
    /// 牛奶机器
    /// </summary>
    public Transform MilkMachine;

    /// <summary>
    /// 包装机器
    /// </summary>
    public Transform PackageMachine;

    private int idOffset = 7;

    /// <summary>
    /// 角色列表
    /// </summary>
    List<GameObject> CharacterList;

    public List<MilkBoxCom> MilkBoxList;// 牛奶盒列表
    public List<PackageBoxCom> PackageBoxList; // 包装盒列表

    public List<Animator> animators; // 动画列表

    public Animator anim; // 动画机

    public int MaxMilkCount = 2; // 普工牛奶最大数
    public int MaxPackageCount = 2; // 普工包装最大数

    public int currentCharacter=0;

    /// <summary>
    /// Each handle is kept so a running wait can be stopped before a new one starts, leaving at
    /// most one of each kind running.
    /// </summary>
    private Coroutine waitAddMilkBox; // 等待放置牛奶盒到包装机
    private Coroutine waitShopMilkBox; // 等待放置包装盒到自动机


    WorldGoodsModel goodsModel;

    private GameObject PackageToShop;

    /// <summary>
    /// toShop lists the PackageToShop children in order and backToMachine lists them reversed, so
    /// children A, B, C give A, B, C going out and C, B, A coming back.
    /// </summary>
    private Vector3[] toShop;

    private Vector3[] backToMachine;

    private FactoryMachiemCom factoryMachiemCom;

    private FactoryMachiemPathCom factoryMachiemPathCom;

    protected override void Awake()
    {
        base.Awake();
        speed = 3;
        MilkBoxList = new List<MilkBoxCom>();
        PackageBoxList = new List<PackageBoxCom>();
        MaxMilkCount = 2;
        MaxPackageCount = 2;
        CharacterList = new List<GameObject>();
        animators = new List<Animator>();
        currentCharacter = index + idOffset;
        for (int i = 0; i < transform.Find("Character").childCount; i++)
        {
            CharacterList.Add(transform.Find("Character").GetChild(i).gameObject);
            animators.Add(CharacterList[i].GetComponent<Animator>());
        }
        // The Character object needs more than index + idOffset children for this lookup to
        // succeed.
        anim = animators[index + idOffset];

        var json = DataStatic.player.GetWorkerRoleIndex();
        // The saved role is keyed by the enum name, "_" and the index, for example "milk_1". A
        // saved value that differs from the default switches the model now; with no saved value,
        // the default is stored.
        if (json.ContainsKey(PlayerChangeItemCom._State.milk.ToString()+"_"+ index.ToString()))
        {
            var s = int.Parse(DataStatic.player.GetWorkerRoleIndex()[PlayerChangeItemCom._State.milk.ToString()+"_" + index.ToString()]);
            if (index + idOffset != s)
            {
                currentCharacter = s;
                OnChangeCharacter(new object[] { index, s });
            }
        }
        else
        {
            DataStatic.player.AddWorkerRoleIndex(PlayerChangeItemCom._State.milk.ToString() + "_" + index.ToString(), (index + idOffset).ToString());

        }
        AddEvents();

    }
    private void OnDestroy()
    {
        RemoveEvents();
    }
    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChangeMilkRole, OnChangeCharacter);
        EvtDispatcher.AddListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }
    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeMilkRole, OnChangeCharacter);
        EvtDispatcher.RemoveListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }

    private void Start()
    {
        if (PackageToShop==null)
        {
            PackageToShop = transform.parent.Find("PackageToShop").gameObject;
        }
        toShop = new Vector3[PackageToShop.transform.childCount];
        for (int i = 0; i < PackageToShop.transform.childCount; i++)
        {
            toShop[i] = PackageToShop.transform.GetChild(i).position;
        }
        backToMachine = new Vector3[PackageToShop.transform.childCount];
        for (int i = 0; i < PackageToShop.transform.childCount; i++)
        {
            backToMachine[i] = PackageToShop.transform.GetChild(PackageToShop.transform.childCount - 1 -i).position;
        }

        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;

        MilkMachine = transform.parent.Find("MilkMachime");
        PackageMachine = transform.parent.Find("PackageMachiem");
        milkMachineCom = transform.parent.Find("MilkMachime").GetComponent<MilkMachiemCom>();
        packageMachineCom = transform.parent.Find("PackageMachiem").GetComponent<PackageMachiemCom>();
        // Worker 2 uses the second milk machine once the unlock level reaches 20; every other
        // worker keeps the first one.
        if (index==2)
        {
            if (DataStatic.player.GetUnlockLevel() >= 20)
            {
                MilkMachine = transform.parent.Find("MilkMachime2");
                milkMachineCom = transform.parent.Find("MilkMachime2").GetComponent<MilkMachiemCom>();
            }
        }
        // Local height is set to 2 before the entry walk, and the entry points copy the worker's y
        // so the path stays level.
        transform.localPosition = new Vector3(transform.localPosition.x, 2, transform.localPosition.z);
        // For worker 1, when the player flag for following milk workers is false, the camera
        // follows this worker for 3 seconds with the joystick hidden, and StopFllow gives both
        // back.
        if (index == 1 && !DataStatic.player.GetFollowWorker(PlayerChangeItemCom._State.milk))
        {
            FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(false);
            CameraFollow.Get().follow_target = gameObject;
            StartCoroutine(StopFllow());
        }

        EnterTrans = transform.Find("enterTrans");
        // Slot 0 is the current position, so the entry path starts where the worker stands.
        enterPoints = new Vector3[EnterTrans.childCount+1];
        enterPoints[0] = transform.position;
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            enterPoints[i+1] = new Vector3(EnterTrans.GetChild(i).position.x,transform.position.y, EnterTrans.GetChild(i).position.z);

        }
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        // Both branches walk the entry path in 6 seconds, but other workers start 1 second later;
        // canFind is only set when the walk ends.
        if (index==1)
        {
            transform.DOPath(enterPoints, 6, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.01f).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                canFind = true;
            });
        }
        else
        {
            transform.DOPath(enterPoints, 6, PathType.CatmullRom, PathMode.TopDown2D, 10).SetDelay(1).SetLookAt(0.01f).OnComplete(() =>
            {
                anim.SetFloat(eAnimType.run.ToString(), 0);
                canFind = true;
            });
        }
        
    }

    IEnumerator StopFllow() 
    {
        yield return new WaitForSeconds(3);
        CameraFollow.Get().follow_target = CameraFollow.Get().player;
        FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(true);

    }

    protected override void Update()
    {
        base.Update();
        // A pickup needs a non-empty milk machine, an active package machine and room on the neck.
        // If GetTopMilk returns nothing, canFind is restored so the next frame tries again.
        if (canFind && !toPackage && !milkMachineCom.IsEmpty() && PackageMachine.gameObject.activeSelf && !IsMilkFull())
        {
            canFind = false;
            curFindMilk = milkMachineCom.GetTopMilk();
            if (curFindMilk)
            {
                curFindMilk.GetComponent<MilkBoxCom>().SetDirty(true);
                Gain();
            }
            else
            {
                canFind = true;
            }
        }
        else if (IsMilkFull() && !toPackage)
        {
            MoveToPackageMachiem();
        }
    }
    /// <summary>
    /// 前往牛奶机器获得盒子
    /// </summary>
    public virtual void Gain()
    {
        enterPoints = new Vector3[] { transform.position, new Vector3(GetMilkTrans().x, transform.position.y, GetMilkTrans().z) };
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        // The duration is the XZ distance divided by speed, so 6 units at speed 3 take 2 seconds
        // and walking speed stays the same over any distance.
        transform.DOPath(enterPoints, UnityExtension.DistanceXZ(transform.position, GetMilkTrans()) / speed, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.0f).OnComplete(() =>
        {
            anim.SetFloat("run", 0);
            canFind = false;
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
    /// <summary>
    /// 添加牛奶
    /// </summary>
    /// <param name="other"></param>
    public void AddMilk(GameObject other)
    {
        if (!IsMilkFull())
        {
            // If the machine no longer holds that box, the worker drops the target and goes back
            // to searching.
            if (!milkMachineCom.RemoveMilkBox(other))
            {
                curFindMilk = null;
                canFind = true;
                return;
            }
            Vector3 pos = other.transform.position;
            Destroy(other);
            // The machine's box is destroyed and a fresh BaseBox copy takes its place on the neck,
            // starting from the old box's world position.
            GameObject go = Instantiate<GameObject>(BaseIncGameController.ins.BaseBox, NeckTrans);
            go.transform.position = pos;
            go.SetActive(true);
            MilkBoxList.Add(go.GetComponent<MilkBoxCom>());
            go.transform.SetParent(NeckTrans);
            // The stack offset uses the count after the add: the first box sits at x 0.082, the
            // second at -0.168, each one 0.25 further along.
            go.transform.DOLocalMove(new Vector3(MilkBoxList.Count * -0.25f+0.332f, 0.343f, 0), 0.2f);
            go.transform.DOLocalRotate(new Vector3(0, 90, 90), 0.2f);
            // canFind comes back only after the 0.2-second scale tween, so the next pickup waits
            // for the stacking to finish.
            go.transform.DOScale(Vector3.one * 0.65f, 0.2f).OnComplete(()=> 
            {
                canFind = true;
            });
        }
        else
        {
            MoveToPackageMachiem();
        }
    }

    /// <summary>
    /// 去包装机
    /// </summary>
    public void MoveToPackageMachiem() 
    {
        toPackage = true;
        anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);
        enterPoints = new Vector3[] { transform.position, new Vector3(GetPackageTrans().x,transform.position.y, GetPackageTrans().z) };
        // DOKill(false) stops the worker's running tweens without completing them, so a pickup
        // walk still in progress cannot run its callback after this trip starts.
        transform.DOKill(false);
        transform.DOPath(enterPoints, UnityExtension.DistanceXZ(transform.position, GetPackageTrans())/speed, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.0f).OnComplete(()=> 
        {
            anim.SetFloat(eAnimType.run.ToString(), 0);
            AddMilkBox();
        });
    }

    public void AddMilkBox() 
    {
        /*
         如果包装机开启
         1、将牛奶盒添加到包装机
         2...MilkBoxList.Count不为0
            AddMilkBox() 
          ...MilkBoxList.Count为0
            设置状态，停下休息
       */
        if (packageMachineCom.gameObject.activeSelf)
        {
            // Each call hands over the newest box, so the stack empties from the top. It recurses
            // until the worker is empty, which resumes searching, or the machine is full.
            if (!packageMachineCom.IsContainFull())
            {
                packageMachineCom.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.RemoveAt(MilkBoxList.Count - 1);
                if (!IsEmpty())
                {
                    AddMilkBox();
                }
                else
                {
                    toPackage = false;
                    canFind = true;
                }
            }
            else
            {
                // With the container full, the factory open and the package machine's own output
                // full, the worker carries packages to the factory instead of waiting.
                if (AppStatic.isOpenFactory && packageMachineCom.IsPackageFull())
                {
                    AddPackageBox();
                    anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);

                    // The factory route is the toShop points followed by the throw point at
                    // toShop[0]'s height, walked in 8 seconds at linear ease.
                    List<Vector3> backPathVertexs = new List<Vector3>(toShop);
                    if (factoryMachiemCom == null)
                    {
                        factoryMachiemCom = FindObjectOfType<FactoryMachiemCom>();
                    }
                    factoryMachiemPathCom = factoryMachiemCom.GetFactoryMachiemPathCom();
                    Vector3 ttrans = new Vector3(factoryMachiemPathCom.GetThrowTrans().position.x, toShop[0].y, factoryMachiemPathCom.GetThrowTrans().position.z);
                    backPathVertexs.Add(ttrans);

                    transform.DOPath(backPathVertexs.ToArray(), 8, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.Linear).SetLookAt(0f).OnComplete(() =>
                    {
                        anim.SetFloat(eAnimType.run.ToString(), 0f);
                        if (waitShopMilkBox != null)
                            StopCoroutine(waitShopMilkBox);
                        waitShopMilkBox = StartCoroutine(WaitShopMilkBox());
                    });
                }
                else
                {
                    // Otherwise WaitAddMilkBox checks once a second for room.
                    if (waitAddMilkBox != null)
                        StopCoroutine(waitAddMilkBox);
                    waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
                }
            }
        }
        else
        {
            // With the package machine inactive, the worker keeps its boxes: toPackage blocks
            // Update, and onWait marks it for OnOpenPackageMachiem to resume.
            toPackage = true;
            anim.SetFloat(eAnimType.run.ToString(), 0);
            onWait = true;
        }
    }

    public void AddPackageBox() 
    {
        if (!IsPackageFull())
        {
            curFindPackage = packageMachineCom.GetTopPackage();
            if (curFindPackage)
            {
                curFindPackage.GetComponent<PackageBoxCom>().SetDirty(true);
                packageMachineCom.RemovePackageBox(curFindPackage);
                Destroy(curFindPackage);
                GameObject go = Instantiate<GameObject>(BaseIncGameController.ins.PackageBox, NeckTrans);
                go.transform.SetParent(NeckTrans);
                // Placement uses n, the number of boxes carried before this one. Below 10 the box
                // goes at x = n * -0.25 + 0.332 and y 0.343; from 10 on it goes in a second row at
                // x = (n - 10) * -0.25 and y -0.75. So n 0 gives x 0.332, and n 10 gives x 0 at y
                // -0.75.
                go.transform.localPosition = new Vector3((MilkBoxList.Count + PackageBoxList.Count) < 10 ? (MilkBoxList.Count + PackageBoxList.Count) * -0.25f + 0.332f : (MilkBoxList.Count + PackageBoxList.Count - 10) * -0.25f, (MilkBoxList.Count + PackageBoxList.Count) < 10 ? 0.343f : -0.75f, 0);
                go.transform.localEulerAngles = new Vector3(0, 90, 90);
                go.transform.localScale = Vector3.one * 0.65f;
                go.SetActive(true);
                PackageBoxList.Add(go.GetComponent<PackageBoxCom>());
                // The recursion keeps taking package boxes until MaxPackageCount is reached or the
                // machine has none left.
                if (!IsPackageFull())
                {
                    AddPackageBox();
                }
            }
        }
    }

    IEnumerator WaitAddMilkBox() 
    {
        PackageMachiemCom com = FindObjectOfType<PackageMachiemCom>();
        // Each second it checks the container. If there is room and boxes remain, it hands over
        // the top box and starts a fresh wait while more remain. toPackage is cleared when the
        // loop ends.
        while (com.IsContainFull())
        {
            yield return new WaitForSeconds(1);
            if (!com.IsContainFull() && !IsEmpty())
            {
                com.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.RemoveAt(MilkBoxList.Count - 1);
                if (!IsEmpty())
                {
                    if(waitAddMilkBox!=null)
                        StopCoroutine(waitAddMilkBox);
                    waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
                }
                else
                {
                    toPackage = false;
                    canFind = true;
                }
            }
        }
        toPackage = false;
    }
    IEnumerator WaitShopMilkBox()
    {
        // It waits in one-second steps until the factory container has room, then hands over the
        // top package box.
        while (factoryMachiemPathCom.IsContainFull())
        {
            yield return new WaitForSeconds(1);
        }

        if (!factoryMachiemPathCom.IsContainFull() && !IsPackageEmpty())
        {
            factoryMachiemPathCom.AddContainBox(PackageBoxList[PackageBoxList.Count - 1].gameObject);
            
           
            PackageBoxList.RemoveAt(PackageBoxList.Count - 1);
            // If package boxes remain, a fresh WaitShopMilkBox handles the next one. If none
            // remain, the worker walks backToMachine in 8 seconds and resumes AddMilkBox for the
            // milk it still carries.
            if (!IsPackageEmpty())
            {
                if (waitShopMilkBox != null)
                    StopCoroutine(waitShopMilkBox);
                waitShopMilkBox = StartCoroutine(WaitShopMilkBox());
            }
            else
            {
                anim.SetFloat(eAnimType.run.ToString(), moveAnimSpeed);

                transform.DOPath(backToMachine, 8, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.Linear).SetLookAt(0f).OnComplete(() =>
                {
                    anim.SetFloat(eAnimType.run.ToString(), 0f);
                    AddMilkBox();
                });
            }
        }

    }
    private void OnOpenPackageMachiem(object[] args)
    {
        PackageMachiemCom com = PackageMachine.GetComponent<PackageMachiemCom>();
        // Only a worker that stopped because the package machine was inactive acts here: it
        // unloads recursively until empty, or starts WaitAddMilkBox if the container is full.
        if (onWait)
        {
            if (!com.IsContainFull())
            {
                com.AddEggBox(MilkBoxList[MilkBoxList.Count - 1].gameObject);
                MilkBoxList.Remove(MilkBoxList[MilkBoxList.Count - 1]);
                if (!IsEmpty())
                {
                    OnOpenPackageMachiem(null);
                }
                else
                {
                    toPackage = false;
                    canFind = true;
                }
            }
            else
            {
                if (waitAddMilkBox != null)
                    StopCoroutine(waitAddMilkBox);
                waitAddMilkBox = StartCoroutine(WaitAddMilkBox());
            }
           
        }
        // toPackage is cleared for every worker that receives the event, whether it was waiting or
        // not.
        toPackage = false;
    }

    public void OnChangeCharacter(object[] args)
    {
        // The event reaches all milk workers; args[0] selects the worker by index and args[1] is
        // the character child to show.
        if ((int)args[0] == index)
        {
            var value = (int)args[1];
            for (int i = 0; i < CharacterList.Count; i++)
            {
                CharacterList[i].SetActive(i == value);
            }
            currentCharacter = value;
            anim = animators[value];
            // The new Animator runs only if the worker is tweening and not waiting, so the swap
            // neither freezes a walking worker nor animates an idle one.
            anim.SetFloat("run", ((!onWait && DOTween.IsTweening(transform)) ? moveAnimSpeed : 0));
        }
    }
    public Vector3 GetPackageTrans()
    {
        // This is local (2, 0, index - 0.5) in the package machine's space, so each worker has its
        // own drop spot: worker 1 at z 0.5, worker 2 at z 1.5.
        return PackageMachine.TransformPoint(new Vector3(2, 0, index - 0.5f));
    }
    public Vector3 GetMilkTrans()
    {
        return MilkMachine.TransformPoint(new Vector3(2, 0, index));
    }

    public bool IsMilkFull()
    {
        // Full means at or above the cap, which Awake sets to 2.
        return MilkBoxList.Count >= MaxMilkCount;
    }
    public bool IsPackageFull()
    {
        return PackageBoxList.Count >= MaxPackageCount;
    }
    public bool IsEmpty()
    {
        return MilkBoxList.Count == 0;
    }
    public bool IsPackageEmpty()
    {
        return PackageBoxList.Count == 0;
    }
}
