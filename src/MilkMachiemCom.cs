/*
 * Drives one milk machine. On wake it picks its saved model by MilkMachiemIndex, replays saved
 * level-ups and opened item slots, then rebuilds its storage slots and refills them with the saved
 * box count. Each frame, while at least one item is registered and storage is below capacity, it
 * spawns a box that travels along the export path into the first empty slot, then waits an
 * interval set by how many items can produce. Every change in the box count is written back to
 * info and broadcast as OnChangeBaseFull with the machine index, which its items use to pause
 * their pipes and feeders.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;

// 产奶机
public class MilkMachiemCom : MonoBehaviour
{
    
    public Transform ExportTrans;
    private Transform MilkRoot;
    public Transform firstMilkMachiemItem;


    public int MilkMachiemIndex = 1;    // 产奶机序号

    // 基础设置
    public int CurLevel = 1;    // 当前等级
    public int CurIndex = 1;    // 当前物品序号
    /// <summary>
    /// Item slots can be opened only while CurIndex is below this. LevelUp raises it to 8 (machine
    /// 1) or 6 (machine 2) at level 2, and to 12 at level 3.
    /// </summary>
    private int MaxIndex = 4;   // 最大物品序号
    private float MachiemAnimSpeed = 1;

    // 存储箱子设置
    private int MaxContainCount = 40;   // 可存放箱子的容量
    /// <summary>
    /// Every box owned by the machine, in creation order, including boxes still moving along the
    /// export path, so capacity also counts boxes in flight.
    /// </summary>
    public List<GameObject> MilkGo = new List<GameObject>();
    /// <summary>
    /// Slot transforms under the active PackageRoot, refilled by InitRoot; a slot counts as free
    /// when it has no child.
    /// </summary>
    private List<Transform> MilkTrans = new List<Transform>();


    private bool isInit = false;
    public bool canLevelUp = true;

    /// <summary>
    /// Makes sure the OpenMilk animation loop is started only once.
    /// </summary>
    private bool isPlayMilk = false;

    /// <summary>
    /// canPackage and packageTimer form the spawn cooldown that Update drives.
    /// </summary>
    private bool canPackage = true;
    private float packageTimer = 0;

    /// <summary>
    /// World positions of the ExportTrans children, cached once in Awake; a new box starts at the
    /// first one and follows them in order.
    /// </summary>
    private Vector3[] exitPoints;

    public List<MilkMachiemItemCom> milkMachiemItems = new List<MilkMachiemItemCom>();

    private Animator anim;

    private Transform OpenItemRoot;
    private PipeFlow PipeFlow;

    public PackageMachiemCom packageMachiemCom;

    public GameObject MilkMachiemLvUp;
    public GameObject guideArrowGo;

    public MilkMachiemModel milkMachiemModel;
    public MilkMachiemInfo info;

    GameObject levelUpArrow;
    /// <summary>
    /// Order matters here: the model must be chosen before the LevelUp replay reads info, and
    /// LevelUp runs while isInit is still false, so it neither overwrites info.CurLevel nor plays
    /// the level-up effect.
    /// </summary>
    void Awake()
    {
        

        PipeFlow = GetComponentInChildren<PipeFlow>();

        anim = GetComponentInChildren<Animator>();

        MilkMachiemLvUp = transform.Find("MilkMachiemLevelUpUse").gameObject;

        OpenItemRoot = transform.Find("MilkMachineClass/OpenItemRoot");

        firstMilkMachiemItem = transform.Find("MilkMachineClass/MilkUnitCopy/Milks01");

        if (transform.Find("guidejiantou"))
        {
            guideArrowGo = transform.Find("guidejiantou").gameObject;
            if (DataStatic.player.GetUnlockLevel()>=1)
            {
                if (guideArrowGo.activeSelf)
                {
                    guideArrowGo.SetActive(false);
                }
            }
        }

        if (transform.Find("jiantou"))
        {
            if (DataStatic.player.GetLevel()==3)
            {
                levelUpArrow = transform.Find("jiantou").gameObject;
            }
           
           
        }

        

        packageMachiemCom = FindObjectOfType<PackageMachiemCom>();

        exitPoints = new Vector3[ExportTrans.childCount];
        for (int i = 0; i < ExportTrans.childCount; i++)
        {
            exitPoints[i] = ExportTrans.GetChild(i).position;
        }

        EvtDispatcher.Trigger(Events.OnShowBaseFull, MilkMachiemIndex, transform, new Vector3(2,-4,0));

        AddEvents();
        if (MilkMachiemIndex == 1)
        {
            milkMachiemModel = DataStatic.player.GetCurrentWorld().milkMachiemModel;
            info = milkMachiemModel.GetInfo();
        }
        else if(MilkMachiemIndex == 2)
        {
            milkMachiemModel = DataStatic.player.GetCurrentWorld().secondMilkMachiemModel;
            info = milkMachiemModel.GetInfo();
            // The second machine never starts below level 2.
            if (info.CurLevel<2)
            {
                info.CurLevel = 2;
            }
           
        }

        // Replays saved levels one step at a time; a saved level 3 calls LevelUp twice, going from
        // 1 to 2 to 3 and applying each tier's capacity, slot limit and tint.
        for (int i = 0; i < info.CurLevel - 1; i++)
        {
            LevelUp();
        }

        // Items restored from a save skip the slow cow entrance (see MilkMachiemItemCom.Start).
        if (info.CurIndex > 1)
        {
            firstMilkMachiemItem.GetComponent<MilkMachiemItemCom>().isDirectCreat = true;
        }
        // Re-opens saved item slots one by one. With info.CurIndex 3, children 0 and 1 are
        // activated and told they have loaded, leaving CurIndex at 3.
        for (int i = 0; i < info.CurIndex - 1; i++)
        {
            OpenItemRoot.GetChild(CurIndex-1).gameObject.SetActive(true);
            OpenItemRoot.GetChild(CurIndex - 1).GetComponent<OpenMilkMachiemItemUse>().OnLoadFinish();
            CurIndex += 1;

        }

        // Runs after the level replay so the storage root matches the final level.
        InitRoot();

        // Checks right away whether the current unlock level already allows an upgrade.
        OnUnlockLevelUp(null);
    }
    /// <summary>
    /// Switches to the root named PackageRoot0 plus the level (PackageRoot02 at level 2), hides the
    /// previous root, rebuilds the slot list and recreates the saved boxes inside it.
    /// </summary>
    public void InitRoot()
    {
        if (MilkRoot != null)
        {
            MilkRoot.gameObject.SetActive(false);
        }
        MilkRoot = transform.Find("PackageRoot0" +info.CurLevel);
        MilkRoot.gameObject.SetActive(true);
        MilkTrans.Clear();
        for (int i = 0; i < MilkRoot.childCount; i++)
        {
            MilkTrans.Add(MilkRoot.GetChild(i));
        }

        // Existing boxes are destroyed and recreated so that they sit in the new root's slots.
        for (int i = 0; i < MilkGo.Count; i++)
        {
            Destroy(MilkGo[i]);
        }
        MilkGo.Clear();

        AddLastSaveBox(info.CurContainBaseBoxCount);
    }

    /// <summary>
    /// 添加离线之后的箱子
    /// </summary>
    private void AddLastSaveBox( int count)
    {
        // Each restored box goes into the first empty slot with a 0.1 s tween, and its MilkBoxCom
        // is notified when the scale tween ends.
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate( BaseIncGameController.ins.BaseBox, transform);

            go.SetActive(true);
            MilkGo.Add(go);
            for (int j = 0; j < MaxContainCount; j++)
            {
                if (MilkTrans[j].childCount < 1)
                {
                    go.transform.SetParent(MilkTrans[j]);
                    go.transform.DOLocalMove(Vector3.zero, 0.1f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    go.transform.DOScale(Vector3.one, 0.1f).OnComplete(()=> { go.GetComponent<MilkBoxCom>().OnCreatEnd(this); });
                    break;
                }
            }
        }

        CheckBaseFull();
    }

    void Start()
    {
        Init();
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnGetBaseBox, OnGetBaseBox);
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }

    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnGetBaseBox, OnGetBaseBox);
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    /// <summary>
    /// From here on LevelUp saves its level and broadcasts, and the next item slot is shown.
    /// </summary>
    private void Init()
    {
        isInit = true;

        OpenItem();
    }

    /// <summary>
    /// Spawn cooldown: when it is ready and a box is allowed, a box is spawned and the timer
    /// restarts; otherwise the animator is paused.
    /// </summary>
    void Update()
    {
        if (canPackage)
        {
            if (HaveMachiemItem()&&!IsBaseFull())
            {
                packageTimer = 0;
                canPackage = false;
                AddBaseBox();
                if (!isPlayMilk)
                {
                    isPlayMilk = true;
                    StartCoroutine(OpenMilk());
                }
            }
            else
            {
                // Freezes the machine animation while there is nothing to do; GetCreatMilkTime
                // sets a nonzero speed again during the next wait.
                anim.speed = 0;
            }
        }
        else
        {
            packageTimer += Time.deltaTime;
            // The interval is re-evaluated every frame. Example: three producing items give 2.0 s,
            // halved to 1.0 s when the player level is 2.
            if (packageTimer > GetCreatMilkTime() * (DataStatic.player.GetLevel()==2 ? 0.5f : 1))
            {
                canPackage = true;
            }
        }
    }

    /// <summary>
    /// Endless animation cycle: play, wait 2 s, start the pipe only if storage has room (the pipe
    /// sets the animator back to Idle when it finishes), then stop the pipe after 3 more seconds.
    /// </summary>
    IEnumerator OpenMilk()
    {
        while (true)
        {
            anim.SetTrigger("Play");
            yield return new WaitForSeconds(2);
            if (!IsBaseFull())
            {
                PipeFlow.Flow(()=> { anim.SetTrigger("Idle"); });
            }
            yield return new WaitForSeconds(3);
            PipeFlow.Stop();
        }
    }
    /// <summary>
    /// 添加盒子
    /// </summary>
    private void AddBaseBox()
    {
        // The box joins MilkGo before it lands, so IsBaseFull already counts it and Update cannot
        // overfill storage with boxes still in flight.
        GameObject go = GameObject.Instantiate( BaseIncGameController.ins.BaseBox, transform);
        go.transform.position = exitPoints[0];
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        go.SetActive(true);
        MilkGo.Add(go);
        go.transform.DOPath(exitPoints, 0.8f, PathType.Linear,
            PathMode.Full3D, 10).OnComplete(() => {
            // On arrival the box takes the first slot with no child, tweens into place and
            // notifies its MilkBoxCom.
            for (int i = 0; i < MaxContainCount; i++)
            {
                if (MilkTrans[i].childCount < 1)
                {
                    go.transform.SetParent(MilkTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.2f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f).OnComplete(()=>
                    {
                        go.GetComponent<MilkBoxCom>().OnCreatEnd(this);
                    });
                    break;
                }
            }
            
            // The count and full state are published only after the box lands.
            CheckBaseFull();
        });

    }
    /// <summary>
    /// Returns false when the box is not owned by this machine; otherwise it frees capacity and
    /// republishes the count.
    /// </summary>
    public bool RemoveMilkBox(GameObject go)
    {
        if (MilkGo.Contains(go))
        {
            MilkGo.Remove(go);
            CheckBaseFull();
            return true;
        }
        return false;
    }


    public bool IsBaseFull()
    {
        
        return MilkGo.Count >= MaxContainCount;
    }

    /// <summary>
    /// Keeps the saved box count in step with MilkGo and tells listeners, including this machine's
    /// items, whether storage is full.
    /// </summary>
    private void CheckBaseFull()
    {
        info.CurContainBaseBoxCount = MilkGo.Count;
        EvtDispatcher.Trigger(Events.OnChangeBaseFull, MilkMachiemIndex, IsBaseFull());
    }

    /// <summary>
    /// Hides the guide arrow once a box is collected while the player level is 2.
    /// </summary>
    private void OnGetBaseBox(object[] args)
    {
        if (DataStatic.player.GetLevel()==2)
        {
            if (guideArrowGo)
            {
                if (guideArrowGo.activeSelf)
                {
                    guideArrowGo.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Handles upgrade prompts; it stops acting once the machine reaches level 3 or once canLevelUp
    /// has been cleared.
    /// </summary>
    private void OnUnlockLevelUp(object[] args)
    {
        if (CurLevel>=3)
        {
            return;
        }
        if (!canLevelUp)
        {
            return;
        }
        if (MilkMachiemIndex ==1 )
        {
            int curLevel = DataStatic.player.GetUnlockLevel();
            // Machine 1: from unlock level 13 it offers the upgrade to level 3 and clears
            // canLevelUp so the prompt is not reopened. From 4 it offers level 2 and keeps
            // canLevelUp, so a later unlock can still offer level 3.
            if (curLevel >= 13)
            {
                if (MilkMachiemLvUp)
                {
                    MilkMachiemLvUp.SetActive(true);
                    canLevelUp = false;
                    MilkMachiemLvUp.GetComponent<MilkMachiemLevelUpUse>().Open(CurLevel, 3, LevelUp);
                }
               
            }
            else if (curLevel >= 4 && CurLevel < 2)
            {
                if (levelUpArrow)
                {
                    if (DataStatic.player.GetLevel()==3)
                    {
                        levelUpArrow.SetActive(true);
                    }
                }
                if (MilkMachiemLvUp)
                {
                    MilkMachiemLvUp.SetActive(true);
                   
                    MilkMachiemLvUp.GetComponent<MilkMachiemLevelUpUse>().Open(CurLevel, 2, LevelUp);
                }

            }
        }
        else if(MilkMachiemIndex ==2)
        {

            // Machine 2 upgrades itself without a prompt once unlock level 22 is reached.
            if (DataStatic.player.GetUnlockLevel() >= 22) 
            {

                canLevelUp = false;
                LevelUp();
            }
        }


    }

    private void OnOpenPackageMachiem(object[] args)
    {
        packageMachiemCom = FindObjectOfType<PackageMachiemCom>();
    }

    /// <summary>
    /// Raises the level by one and applies that tier's tint, capacity and slot limit.
    /// </summary>
    public void LevelUp()
    {
        CurLevel += 1;

        if (levelUpArrow != null)
        {
            if (levelUpArrow.activeSelf)
            {
                levelUpArrow.SetActive(false);
            }
        }

        // Skipped during the Awake replay so loaded values are not written back and no effect
        // plays.
        if (isInit)
        {
            info.CurLevel = CurLevel;
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, transform.position, transform.localScale);
        }
        // Level 3 and above share one tier; below level 2 only the counter changes.
        if (CurLevel >= 3)
        {
            transform.Find("naiguan/pCube2971").GetComponent<MeshRenderer>().materials[1].color = new Color(219 / 255f, 116 / 255f, 31f / 255);
            transform.Find("naiguan/polySurface8874").GetComponent<MeshRenderer>().materials[1].color = new Color(219 / 255f, 116 / 255f, 31f / 255);
            transform.Find("pz_channaiji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(219 / 255f, 116 / 255f, 31f / 255);
            transform.Find("pz_channaiji/paizi2").GetComponent<MeshRenderer>().materials[0].color = new Color(219 / 255f, 116 / 255f, 31f / 255);
            MaxContainCount = 90;
            MaxIndex = 12;


            OpenItem();
        }
        else if (CurLevel >= 2)
        {
            transform.Find("naiguan/pCube2971").GetComponent<MeshRenderer>().materials[1].color = new Color(31f / 255, 188 / 255f, 219 / 255f);
            transform.Find("naiguan/polySurface8874").GetComponent<MeshRenderer>().materials[1].color = new Color(31f / 255, 188 / 255f, 219 / 255f);
            transform.Find("pz_channaiji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(31f / 255, 188 / 255f, 219 / 255f);
            transform.Find("pz_channaiji/paizi2").GetComponent<MeshRenderer>().materials[0].color = new Color(31f / 255, 188 / 255f, 219 / 255f);
            MaxContainCount = 60;
            if (MilkMachiemIndex==1)
            {
                MaxIndex = 8;
            }
            else if (MilkMachiemIndex == 2)
            {
                MaxIndex = 6;
            }

            OpenItem();
        }

        // Capacity may have changed, so the full state is published again.
        if (isInit) { CheckBaseFull(); }

        

    }

    /// <summary>
    /// Activates the item slot at CurIndex - 1. With the starting MaxIndex of 4, at most the third
    /// slot can open; calling it again with the same CurIndex just reactivates the same child.
    /// </summary>
    public void OpenItem()
    {
        if (CurIndex < MaxIndex)
        {
            OpenItemRoot.GetChild(CurIndex-1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Advances and saves CurIndex, then shows the next slot.
    /// </summary>
    public void IndexLevelUp()
    {
        
        CurIndex += 1;
        info.CurIndex = CurIndex;
        OpenItem();


    }

    /// <summary>
    /// Ignores duplicates. A new item gets the current full state right away, since it may have
    /// missed earlier broadcasts.
    /// </summary>
    public void AddMachiemItem(MilkMachiemItemCom com)
    {
        if (!milkMachiemItems.Contains(com))
        {
            milkMachiemItems.Add(com);
            com.ChangeMilkMachiemFull(IsBaseFull());
        }
    }

    public bool HaveMachiemItem()
    {
        return milkMachiemItems.Count > 0;
    }

    /// <summary>
    /// Looks up the spawn interval in seconds from the number of producing items. As a side effect
    /// it sets the animator speed to 1 plus 0.1 per item (1.3 for three). Counts above 12 fall back
    /// to 5 s.
    /// </summary>
    public float GetCreatMilkTime()
    {
        int cow = GetCanCreatMilkCow();
        anim.speed = 1 + cow * 0.1f;

        switch (cow)
        {
            case 1:
                return 5;
            case 2:
                return 2.5f;
            case 3:
                return 2.0f;
            case 4:
                return 1.75f;
            case 5:
                return 1.6f;
            case 6:
                return 1.55f;
            case 7:
                return 1.5f;
            case 8:
                return 1.3f;
            case 9:
                return 1.15f;
            case 10:
                return 1;
            case 11:
                return 0.95f;
            case 12:
                return 0.9f;
        }



        return 5;
    }

    /// <summary>
    /// Counts registered items whose feeder still has feed and never returns less than 1, so with
    /// no feed the interval is the 5 s of a single item.
    /// </summary>
    private int GetCanCreatMilkCow()
    {
        int count = 0;
        for (int i = 0; i < milkMachiemItems.Count; i++)
        {
            if (milkMachiemItems[i].CanCreatMilk())
            {
                count += 1;
            }
        }

        count = (count == 0) ? 1 : count;

        return count;
    }

    /// <summary>
    /// True when every box is dirty or there are no boxes.
    /// </summary>
    public bool IsEmpty()
    {
        for (int i = MilkGo.Count - 1; i > -1; i--)
        {
            if (!MilkGo[i].GetComponent<MilkBoxCom>().GetDirty())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the newest box that is not dirty, scanning from the end of MilkGo, or null when
    /// there is none.
    /// </summary>
    public GameObject GetTopMilk()
    {
        for (int i = MilkGo.Count - 1; i > -1; i--)
        {
            if (!MilkGo[i].GetComponent<MilkBoxCom>().GetDirty())
            {
                return MilkGo[i];
            }
        }
        return null;
    }
}
