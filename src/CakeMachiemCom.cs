/*
 * Runs a cake packaging station. Egg boxes and base boxes wait on slot transforms. Whenever at
 * least one of each is held and the package area has room, Update takes the most recently added
 * pair. It sends the base box along the entry path, spawns a cake box that follows the exit path,
 * and parks that box in a free package slot. OpenInit must run first because it builds the slot
 * lists and path points, restores saved counts and level, and subscribes to level-up events. The
 * add methods call OnInit themselves if Awake has not run yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CakeMachiemCom : MonoBehaviour
{
    /// <summary>
    /// Starts at 1 and is raised only by LevelUp; each step above 1 enlarges the capacities below.
    /// </summary>
    public int CurLevel = 1;
    public Transform EnterTrans;
    public Transform ExitTrans;
    public Transform EggContainRoot;
    public Transform MilkContainRoot;
    public Transform PackageRoot;
    /// <summary>
    /// Set only at the end of OpenInit, so the LevelUp calls replayed during OpenInit do not write
    /// the level back to the model.
    /// </summary>
    bool isInit;

    private float MachiemAnimSpeed = 1;
    /// <summary>
    /// Caps both the egg and base holding lists and bounds the slot search loops; LevelUp raises it
    /// to 20 and then 25, so the slot roots need at least that many children.
    /// </summary>
    private int MaxContainCount = 15;
    private int MaxPackageCount = 20;
    /// <summary>
    /// Base packaging duration in seconds, before the player's multiplier is applied.
    /// </summary>
    private float inPackageTime = 5;

    /// <summary>
    /// Recomputed on every read. For example, a base of 5 and a multiplier of 0.8 give 4 seconds,
    /// split evenly between the entry path and the exit path. The setter replaces the base value,
    /// not the scaled one.
    /// </summary>
    private float packageTime
    {
        get
        {
            return inPackageTime * DataStatic.player.GetMachiemTimeIndex();
        }
        set
        {
            inPackageTime = value;
        }
    }

    /// <summary>
    /// Slot transforms filled once by Init in child order; a slot counts as free while it has no
    /// child.
    /// </summary>
    List<Transform> EggContainTrans = new List<Transform>();
    List<Transform> MilkContainTrans = new List<Transform>();
    List<Transform> PackageTrans = new List<Transform>();
    /// <summary>
    /// Boxes logically held by the station. Their counts drive fullness checks, the UI and the
    /// saved counts, and the last element is consumed first.
    /// </summary>
    public List<GameObject> EggContainGo = new List<GameObject>();
    public List<GameObject> MilkContainGo = new List<GameObject>();
    public List<GameObject> PackageGo = new List<GameObject>();

    /// <summary>
    /// World positions copied once in Init; moving the machine afterwards does not move these
    /// points.
    /// </summary>
    Vector3[] enterPoints;//进入流水线的点
    Vector3[] exitPoints;//出去流水线放到底部的点
    PipeFlow PipeFlow;

    /// <summary>
    /// Set by Init, so OpenInit runs once whether it is reached from Awake or from an add call.
    /// </summary>
    bool isOpenInit = false;
    public bool canLevelUp = true;
    bool canAdd = false;

    private Animator anim;
    public Transform eggRootTrans;
    public Transform rotateMachiem;
    private GameObject curCakeGo;
    private GameObject CakeMachiemLvUp;
    private CakeMachiemEggUse eggUse;
    private CakeMachiemMilkUse milkUse;
    private CakeMachiemModel cakeMachiemModel;
    /// <summary>
    /// Builds the station on creation unless an add call has already forced it.
    /// </summary>
    private void Awake()
    {
        if (!isOpenInit)
        {
            OpenInit();
        }
    }
    void OpenInit()
    {
        // Every Find below relies on fixed child paths in the prefab; the following calls assume
        // each child exists.
        anim = transform.Find("Cake").GetComponent<Animator>();
        PipeFlow = GetComponentInChildren<PipeFlow>();
        eggUse = GetComponentInChildren<CakeMachiemEggUse>();
        milkUse = GetComponentInChildren<CakeMachiemMilkUse>();
        CakeMachiemLvUp = transform.Find("CakeMachiemLvUpUse").gameObject;

        eggRootTrans = transform.Find("Cake/group2/jixiebi1/pCylinder446/shensuo1/yuanzhu/huadong/Egg");
        rotateMachiem = transform.Find("Cake/group1/dabaoji8");
        // Must come before the restore calls, which index the slot lists and exitPoints.
        Init();
        // The offset passed with the full indicator depends on whether the player is at level 6.
        if (DataStatic.player.GetLevel() == 6)
        {
            EvtDispatcher.Trigger(Events.OnShowCakeFull, transform, new Vector3(1.5f, -3.5f, 0));
        }
        else
        {
            EvtDispatcher.Trigger(Events.OnShowCakeFull, transform, new Vector3(-3.6f, -2.5f, 0));
        }
        cakeMachiemModel = DataStatic.player.GetCurrentWorld().cakeMachiemModel;
        // Replays LevelUp once per saved level above 1. For example, a saved level 3 gives two
        // calls, which bring CurLevel to 3 and the capacities to 25 and 45 before any boxes are
        // restored. isInit is still false here, so the model is not rewritten.
        for (int i = 0; i < cakeMachiemModel.GetLevel() - 1; i++)
        {
            LevelUp();
        }
        AddLastSavePackageBox(cakeMachiemModel.GetPackageBoxCount());
        AddLastSaveBaseBox(cakeMachiemModel.GetBaseBoxCount());
        AddLastSaveEggBox(cakeMachiemModel.GetEggBoxCount());

        // Unity does not start coroutines on an inactive object, hence the check; LateRefresh
        // pushes the counts to the UI again half a second later without saving them.
        if (gameObject.activeSelf) StartCoroutine(LateRefresh());
        isInit = true;
        AddEvents();
        // Runs the level-up check once on open with null args, so an already earned upgrade prompt
        // appears at once.
        OnUnlockLevelUp(null);
        EvtDispatcher.Trigger(Events.OnOpenCakeMachiem);
    }

    IEnumerator LateRefresh()
    {
        yield return new WaitForSeconds(0.5f);
        RefreshContainGo(false);
    }

    void AddLastSaveBaseBox(int count)
    {
        for (int j = 0; j < count; j++)
        {
            // Each restored box is created active, counted in the list and placed in the first
            // free slot; if no slot is free it stays under this transform but still counts.
            GameObject go = Instantiate(BaseIncGameController.ins.BaseBox, transform);
            go.SetActive(true);
            MilkContainGo.Add(go);
            go.GetComponent<MilkBoxCom>().OnPackage();
            for (int i = 0; i < MaxContainCount; i++)
            {
                //检查位置是有物体
                if (MilkContainTrans[i].childCount < 1)
                {
                    go.transform.SetParent(MilkContainTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.1f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    go.transform.DOScale(Vector3.one, 0.1f);
                    break;
                }
            }
        }
        // UI only; passing false keeps the just-loaded counts from being written back.
        RefreshContainGo(false);
    }

    void AddLastSaveEggBox(int count)
    {
        for (int j = 0; j < count; j++)
        {
            // Restored the same way as base boxes, but without the OnPackage call.
            GameObject go = Instantiate(BaseIncGameController.ins.EggFullBox, transform);
            go.SetActive(true);
            EggContainGo.Add(go);
            for (int i = 0; i < MaxContainCount; i++)
            {
                //检查位置是有物体
                if (EggContainTrans[i].childCount < 1)
                {
                    go.transform.SetParent(EggContainTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.1f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    go.transform.DOScale(Vector3.one, 0.1f);
                    break;
                }
            }
        }
        RefreshContainGo(false);
    }

    void AddLastSavePackageBox(int count)
    {
        for (int j = 0; j < count; j++)
        {
            GameObject go = Instantiate(BaseIncGameController.ins.CakeBox, transform);
            // Restored cake boxes appear at the first exit point and tween into the first free
            // package slot; OnFix runs when the scale tween ends.
            go.transform.position = exitPoints[0];//先添加在出口点
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            go.SetActive(true);
            PackageGo.Add(go);
            for (int i = 0; i < MaxPackageCount; i++)
            {
                //检查位置是否有物体
                if (PackageTrans[i].childCount < 1)
                {
                    //包装完毕，添加到位置上
                    go.transform.SetParent(PackageTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.1f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    go.transform.DOScale(Vector3.one, 0.1f).OnComplete(() =>
                    {
                        go.GetComponent<CakeBoxCom>().OnFix();
                    });
                    break;
                }
            }
        }


        // Broadcasts fullness so the indicator matches the restored count.
        CheckPackageFull();
    }

    private void AddEvents()
    {
        // Removed again in OnDestroy.
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        //解锁升级
    }
    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

    /// <summary>
    /// 进入/ 输出 / 添加位置初始化
    /// </summary>
    void Init()
    {
        // Points are read in child order, and DOPath follows that order, so the child order in the
        // hierarchy defines the route.
        enterPoints = new Vector3[EnterTrans.childCount];
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            enterPoints[i] = EnterTrans.GetChild(i).position;
        }
        exitPoints = new Vector3[ExitTrans.childCount];
        for (int i = 0; i < ExitTrans.childCount; i++)
        {
            exitPoints[i] = ExitTrans.GetChild(i).position;
        }

        for (int i = 0; i < EggContainRoot.childCount; i++)
        {
            EggContainTrans.Add(EggContainRoot.GetChild(i));
        }
        for (int i = 0; i < MilkContainRoot.childCount; i++)
        {
            MilkContainTrans.Add(MilkContainRoot.GetChild(i));
        }
        for (int i = 0; i < PackageRoot.childCount; i++)
        {
            PackageTrans.Add(PackageRoot.GetChild(i));
        }

        isOpenInit = true;
    }
    /// <summary>
    /// Lock for a single job. It is cleared when a pair is taken and set again only when the
    /// finished cake box reaches the end of the exit path, so one cake is in progress at a time.
    /// </summary>
    private bool canPackage = true;
    void Update()
    {
        if (canPackage)
        {
            // Fullness is checked only here, and a new cake box joins PackageGo only after its
            // exit path ends.
            if (EggContainGo.Count > 0 && MilkContainGo.Count > 0 && !IsPackageFull())
            {
                canPackage = false;
                PackageBox(EggContainGo[EggContainGo.Count - 1], MilkContainGo[MilkContainGo.Count - 1]);
            }
        }
    }

    void PackageBox(GameObject eggBox, GameObject go)
    {
        // DOKill stops the previous spin so repeated jobs don't stack rotations; each spin turns
        // 360 degrees over 3 seconds.
        anim.SetTrigger("PlayCake");
        rotateMachiem.DOKill();
        rotateMachiem.DOLocalRotate(new Vector3(0, 360, 0), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        //蛋糕包装
        //从列表中移除
        eggBox.transform.SetParent(eggRootTrans);
        // The egg box moves onto the arm and is destroyed 1.1 seconds after it arrives.
        eggBox.transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() =>
        {
            SupportBehavior.inst.AddCbAfter(1.1f, () =>
            {
                Destroy(eggBox);
            });

        });
        // Removed at once, which frees capacity before the animations finish; the saved counts
        // catch up at the RefreshContainGo call in the entry-path callback.
        EggContainGo.Remove(eggBox);
        MilkContainGo.Remove(go);
        // Unparented so that the following DOMove works in world coordinates.
        go.transform.SetParent(null);
        //把该物体添加到流水线中,并且旋转角度
        go.transform.DOLocalRotate(new Vector3(0, -24, -60), 0.5f);
        //进入流水线
        go.transform.DOMove(enterPoints[0], 0.5f).OnComplete(() =>
        {
            // The belt starts one second after the box reaches the entry, with Stop passed as its
            // completion callback.
            SupportBehavior.inst.AddCbAfter(1f, () =>
            {
                PipeFlow.Flow(() =>
                {
                    PipeFlow.Stop();
                });
            });
            //开启包装
            packageProgressCount = 0;
            // Restarts the progress coroutine so that only one instance ticks at a time.
            if (packageProgress != null)
            {
                StopCoroutine(packageProgress);
            }
            packageProgress = StartCoroutine(PackageProgress());
            // The entry path takes half of packageTime. On completion the counts are saved, the
            // base box is destroyed and a cake box is spawned.
            go.transform.DOPath(enterPoints, packageTime * 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                RefreshContainGo();
                Destroy(go);
                //包装完毕，改为出去的图片
                //瞬间添加到exitPos[0]
                AddPackageBox();
            });
        });
    }
    Coroutine packageProgress;
    float packageProgressCount = 0;
    /// <summary>
    /// Ticks every 1% of packageTime and adds 0.01 each time, capped at 1. For example, with
    /// packageTime 4 it waits 0.04 s per tick and takes about 100 ticks, sending the same value to
    /// both the egg and milk progress events.
    /// </summary>
    IEnumerator PackageProgress()
    {
        while (packageProgressCount < 1)
        {
            yield return new WaitForSeconds(packageTime * 0.01f);
            packageProgressCount = (packageProgressCount + 0.01f) > 1 ? 1 : packageProgressCount + (0.01f);
            EvtDispatcher.Trigger(Events.OnCakeEggProgress, packageProgressCount);
            EvtDispatcher.Trigger(Events.OnCakeMilkProgress, packageProgressCount);
        }
    }
    /// <summary>
    /// The new cake box starts at exit point 0 with zero local rotation and follows the exit points
    /// as a CatmullRom curve over the other half of packageTime.
    /// </summary>
    void AddPackageBox()
    {
        GameObject go = Instantiate(BaseIncGameController.ins.CakeBox, transform);
        go.transform.position = exitPoints[0];//先添加在出口点
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        go.SetActive(true);
        //在出去流水线
        go.transform.DOPath(exitPoints, packageTime * 0.5f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(() =>
        {
            // The box is counted and the lock released only here, so Update can start the next
            // pair while this box waits for the OnAddProcess callback.
            PackageGo.Add(go);
            canPackage = true;
            //进行与推挤
            go.GetComponent<CakeBoxCom>().OnAddProcess(() =>
            {
                // When the box is processed, progress is reset to 0 and broadcast. The box then
                // moves to the first free package slot, and the count is saved and fullness
                // broadcast after the scale tween. If no slot is free, the box stays unparented
                // but remains in PackageGo.
                if (packageProgress != null)
                {
                    StopCoroutine(packageProgress);
                }
                packageProgressCount = 0;
                EvtDispatcher.Trigger(Events.OnCakeEggProgress, packageProgressCount);
                EvtDispatcher.Trigger(Events.OnCakeMilkProgress, packageProgressCount);
                for (int i = 0; i < MaxPackageCount; i++)
                {
                    //检查位置是否有物体
                    if (PackageTrans[i].childCount < 1)
                    {
                        //包装完毕，添加到位置上
                        go.transform.SetParent(PackageTrans[i]);
                        go.transform.DOLocalMove(Vector3.zero, 0.2f);
                        go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                        go.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                        {
                            go.GetComponent<CakeBoxCom>().OnFix();
                            cakeMachiemModel.SetPackageBoxCount(PackageGo.Count);
                            //检查包装是否已满
                            CheckPackageFull();
                        });
                        break;
                    }
                }
            });
        });
    }
    /// <summary>
    /// 蛋糕放到包装机里面
    /// </summary>
    public void AddEggBox(GameObject go)
    {
        if (!isOpenInit)
        {
            OpenInit();
        }
        //检查容器是否已满
        if (!IsEggContainFull())
        {
            for (int i = 0; i < MaxContainCount; i++)
            {
                //检查位置是有物体
                if (EggContainTrans[i].childCount < 1)
                {
                    //添加到UI管理
                    EggContainGo.Add(go);
                    // The default argument saves all three counts before the move tween starts.
                    RefreshContainGo();
                    go.transform.SetParent(EggContainTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.2f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 奶油放到包装机里面
    /// </summary>
    public void AddBaseBox(GameObject go)
    {
        if (!isOpenInit)
        {
            OpenInit();
        }
        //检查容器是否已满
        if (!IsMilkContainFull())
        {
            for (int i = 0; i < MaxContainCount; i++)
            {
                //检查位置是有物体
                if (MilkContainTrans[i].childCount < 1)
                {
                    MilkContainGo.Add(go);
                    RefreshContainGo();
                    go.GetComponent<MilkBoxCom>().OnPackage();
                    go.transform.SetParent(MilkContainTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.2f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ignores boxes not held here. On removal it saves the count and rebroadcasts fullness, which
    /// lets Update resume if the area was full.
    /// </summary>
    public void RemovePackageBox(GameObject go)
    {
        if (PackageGo.Contains(go))
        {
            PackageGo.Remove(go);
            cakeMachiemModel.SetPackageBoxCount(PackageGo.Count);
            CheckPackageFull();
        }
    }

    /// <summary>
    /// Scans from newest to oldest and returns the first box whose GetDirty is false; returns null
    /// when there is none or the list is empty.
    /// </summary>
    public GameObject GetTopCake()
    {
        for (int i = PackageGo.Count - 1; i > -1; i--)
        {
            if (!PackageGo[i].GetComponent<CakeBoxCom>().GetDirty())
            {
                return PackageGo[i];
            }
        }
        return null;
    }

    public bool IsEggContainFull() { return EggContainGo.Count >= MaxContainCount; }
    public bool IsMilkContainFull() { return MilkContainGo.Count >= MaxContainCount; }
    public bool IsPackageFull() { return PackageGo.Count >= MaxPackageCount; }

    /// <summary>
    /// Always updates both gauges; saving the three counts to the model happens only when
    /// refreshCount is true.
    /// </summary>
    public void RefreshContainGo(bool refreshCount = true)
    {
        eggUse.ReFreshUI(EggContainGo.Count, MaxContainCount);
        milkUse.ReFreshUI(MilkContainGo.Count, MaxContainCount);
        if (refreshCount)
        {
            cakeMachiemModel.SetEggBoxCount(EggContainGo.Count);
            cakeMachiemModel.SetBaseBoxCount(MilkContainGo.Count);
            cakeMachiemModel.SetPackageBoxCount(PackageGo.Count);
        }
    }
    void CheckPackageFull()
    {
        EvtDispatcher.Trigger(Events.OnChangeCakeFull, IsPackageFull());
    }
    /// <summary>
    /// The level cap is 3 when the player level is above 5 and 1 otherwise, so below level 6
    /// nothing is offered. At unlock level 28 or more the panel opens with target 3 and sets
    /// canLevelUp to false. From 26 to 27 it opens with target 2 only while CurLevel is 1, and
    /// canLevelUp stays true. For example, at player level 6, unlock level 27 and CurLevel 1, the
    /// target-2 panel opens.
    /// </summary>
    private void OnUnlockLevelUp(object[] args)
    {
        int levelMax = DataStatic.player.GetLevel() > 5 ? 3 : 1;
        if (CurLevel >= levelMax)
        {
            return;
        }
        if (!canLevelUp)
        {
            return;
        }
        if (Mgr.inst.isInitGame)
        {
            int unlockLv = DataStatic.player.GetUnlockLevel();
            if (unlockLv >= 28)
            {
                if (CakeMachiemLvUp != null)
                {
                    CakeMachiemLvUp.SetActive(true);
                    canLevelUp = false;
                    CakeMachiemLvUp.GetComponent<CakeMachiemLevelUpUse>().Open(CurLevel, 3, LevelUp);
                }
            }
            else if (unlockLv >= 26)
            {
                if (CurLevel < 2)
                {
                    if (CakeMachiemLvUp != null)
                    {
                        CakeMachiemLvUp.SetActive(true);
                        CakeMachiemLvUp.GetComponent<CakeMachiemLevelUpUse>().Open(CurLevel, 2, LevelUp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Level 2 sets the capacities to 20 and 30, and level 3 or higher sets them to 25 and 45;
    /// level 1 keeps the 15 and 20 defaults. It then rebroadcasts fullness and refreshes the UI
    /// without saving the counts.
    /// </summary>
    public void LevelUp()
    {
        CurLevel++;
        if (isInit)
        {
            cakeMachiemModel.SetLevel(CurLevel);
        }
        if (CurLevel >= 3)
        {
            MaxContainCount = 25;
            MaxPackageCount = 45;
        }
        else if (CurLevel >= 2)
        {
            MaxContainCount = 20;
            MaxPackageCount = 30;
        }
        CheckPackageFull();
        RefreshContainGo(false);
    }
}
