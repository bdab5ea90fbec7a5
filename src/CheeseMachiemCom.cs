/*
 * Runs a cheese-making machine. Base boxes fed in are counted in ContainGo, and Update starts one
 * production cycle while there is input and the output shelf is below capacity. Each cycle
 * presses, sends a new cheese box along the exit path and parks it in the first empty slot under
 * CheeseRoot. Start replays LevelUp to restore the saved level, then rebuilds saved cheese and
 * base boxes before isInit is set, so the restore does not write back to the model. Counts are
 * mirrored into cheeseMachiemModel and use.ReFreshUI, and the yeti object rises with the input
 * fill.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class CheeseMachiemCom : MonoBehaviour
{
    public Transform ExitTrans;
    public Transform CheeseRoot;
    public int CurLevel = 1;
    //奶酪机动画
    private float MachiemAnimSpeed = 1;

    /// <summary>
    /// Input capacity; LevelUp raises it to 25, 30, 40 or 50 and the yeti height is divided by it.
    /// </summary>
    private int MaxContainCount = 20;

    /// <summary>
    /// Output capacity; the slot scans also walk CheeseTrans up to this index, so CheeseRoot is
    /// expected to have at least this many children.
    /// </summary>
    private int MaxCheeseCount = 20;

    private float inCheeseTime = 10;
    /// <summary>
    /// Getter scales the stored base time by the player's machine time index, e.g. base 10 with an
    /// index of 0.5 gives 5 seconds; the setter stores the unscaled base.
    /// </summary>
    private float cheeseTime
    {
        get
        {
            return inCheeseTime * DataStatic.player.GetMachiemTimeIndex();
        }
        set
        {
            inCheeseTime = value;
        }
    }

    /// <summary>
    /// yeti local Y is computed as yetiTransMinY + count / MaxContainCount, so it spans -0.9 when
    /// empty up to 0.1 when full; e.g. 10 of 20 gives -0.4.
    /// </summary>
    float yetiTransMaxY = 0.1f;
    float yetiTransMinY = -0.9f;
    public bool canLevelUp = true;
    /// <summary>
    /// Each entry is the value 1 for one waiting base box; only the count matters, and Remove(1)
    /// takes one away.
    /// </summary>
    public List<int> ContainGo = new List<int>();
    /// <summary>
    /// Finished boxes on the shelf in the order they settled; GetTopCheese searches from the end.
    /// </summary>
    public List<GameObject> CheeseGo = new List<GameObject>();
    /// <summary>
    /// Shelf slots from CheeseRoot; a slot counts as empty when it has no child.
    /// </summary>
    private List<Transform> CheeseTrans = new List<Transform>();

    private int CheeseCount;
    private bool isInit;
    private bool canAdd;
    private Vector3[] enterPoints;
    private Vector3[] exitPoints;
    /// <summary>
    /// Cleared when a cycle starts and set again only when the placed box's scale tween completes,
    /// so cycles never overlap.
    /// </summary>
    private bool canCheese = true;


    private GameObject CheeseMachiemLvUp;

    private CheeseMachiemUse use;
    private CheeseMachiemModel cheeseMachiemModel;
    private GameObject yeti;
    private GameObject zhuan;
    private GameObject jiyaji;
    private DOTweenAnimation zhuanDOTween;
    private CheeseMachiemUse cheeseMachiemUse;

    //进度条相关
    private Coroutine cheeseProgress;
    private float cheeseProgressCount;
    private float change;


    void Start()
    {
        EvtDispatcher.Trigger(Events.OnTurnBlack, transform.name);
        use = FindObjectOfType<CheeseMachiemUse>();
        yeti = transform.Find("nailaoji").Find("yeti").gameObject;
        zhuan = transform.Find("nailaoji").Find("zhuan").gameObject;
        jiyaji = transform.Find("nailaoji").Find("jiyaji").gameObject;
        cheeseMachiemUse = transform.Find("CheeseMachiemUse").GetComponent<CheeseMachiemUse>();
        CheeseMachiemLvUp = transform.Find("CheeseMachiemLvUpUse").gameObject;
        zhuanDOTween = zhuan.GetComponent<DOTweenAnimation>();

        Init();

        EvtDispatcher.Trigger(Events.OnShowCheeseFull, transform, new Vector3(1, -3, 0));

        cheeseMachiemModel = DataStatic.player.GetCurrentWorld().cheeseMachiemModel;
        int savelv = cheeseMachiemModel.GetLevel();
        // CurLevel starts at 1 and each LevelUp adds one, so a saved level of 3 runs two calls;
        // isInit is still false, so the level is not re-saved.
        for (int i = 0; i < savelv - 1; i++)
        {
            LevelUp();
        }

        AddLastSaveCheeseBox(cheeseMachiemModel.GetCheeseBoxCount());
        AddLastSaveBaseBox(cheeseMachiemModel.GetBaseBoxCount());

        // Pushes the UI again after 0.5 s.
        StartCoroutine(LateFresh());
        isInit = true;

        AddEvents();

        // Runs the upgrade check once at start instead of waiting for the event.
        OnUnlockLevelUp(null);
        EvtDispatcher.Trigger(Events.OnOpenCheeseMachiem);
        OpenShipWorker();
    }
    /// <summary>
    /// Activates the sibling ShipWorkerCom worker, walks it through the positions of the Pos
    /// children over 2 s with the run animation, then stops the animation and enables
    /// ShipWorkerUse; at player level 6 it also turns back to zero rotation.
    /// </summary>
    public void OpenShipWorker()
    {
        GameObject ShipWorker = transform.parent.Find("ShipWorkerCom").Find("ShopWom").gameObject;
        GameObject ShipWorkerUse = transform.parent.Find("ShipWorkerCom").Find("ShipWorkerUse").gameObject;
        ShipWorker.SetActive(true);

        GameObject Pos = ShipWorker.transform.Find("Pos").gameObject;
        Vector3[] paths = new Vector3[Pos.transform.childCount];
        for (int i = 0; i < Pos.transform.childCount; i++)
        {
            paths[i] = Pos.transform.GetChild(i).position;
        }
        ShipWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1f);

        ShipWorker.transform.DOPath(paths, 2f).SetLookAt(0).OnComplete(() =>
        {
            if (DataStatic.player.GetLevel() == 6)
            {
                ShipWorker.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
            }
            ShipWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
            ShipWorkerUse.SetActive(true);
        });
    }
    private IEnumerator LateFresh()
    {
        yield return new WaitForSeconds(0.5f);
        RefreshContainGo(false);
    }

    private void AddLastSaveBaseBox(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ContainGo.Add(1);
        }
        RefreshContainGo(false);
    }

    /// <summary>
    /// Restored boxes snap into the first empty slot rather than travelling the exit path, and are
    /// added to CheeseGo at once; OnFix runs when the scale tween ends.
    /// </summary>
    private void AddLastSaveCheeseBox(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(BaseIncGameController.ins.CheeseBox, transform);
            go.SetActive(true);
            CheeseGo.Add(go);
            for (int j = 0; j < MaxCheeseCount; j++)
            {
                if (CheeseTrans[j].childCount < 1)
                {
                    go.transform.SetParent(CheeseTrans[j]);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                    {
                        go.GetComponent<CheeseBoxCom>().OnFix();
                    });
                    break;
                }
            }
        }
        CheckCheeseFull();
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }
    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }
    void OnDestroy()
    {
        RemoveEvents();
    }

    /// <summary>
    /// Must run before the LevelUp replay and restores, which read CheeseTrans and move yeti;
    /// ContainGo is still empty here, so yeti starts at the minimum height.
    /// </summary>
    private void Init()
    {
        exitPoints = new Vector3[ExitTrans.childCount];
        for (int i = 0; i < ExitTrans.childCount; i++)
        {
            exitPoints[i] = ExitTrans.GetChild(i).position;
        }

        for (int i = 0; i < CheeseRoot.childCount; i++)
        {
            CheeseTrans.Add(CheeseRoot.GetChild(i));
        }

        yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
    }

    void Update()
    {
        if (canCheese)
        {
            if (ContainGo.Count > 0)
            {
                if (!IsCheeseFull())
                {
                    canCheese = false;
                    zhuanDOTween.DOPlay();
                    CheeseBox();
                }
            }
        }
    }
    /// <summary>
    /// Starts the progress bar, then presses jiyaji down 0.4 and back up over 0.15 s each before
    /// producing the box.
    /// </summary>
    private void CheeseBox()
    {
        cheeseProgress = StartCoroutine(CheeseProgress());
        jiyaji.transform.DOLocalMoveY(jiyaji.transform.localPosition.y - 0.4f, 0.15f).OnComplete(() =>
        {
            jiyaji.transform.DOLocalMoveY(jiyaji.transform.localPosition.y + 0.4f, 0.15f).OnComplete(() =>
            {
                AddCheeseBox();
                cheeseProgressCount = 0;
            });
        });
    }
    //进度条通知
    private IEnumerator CheeseProgress()
    {
        while (cheeseProgressCount < cheeseTime)
        {
            yield return new WaitForEndOfFrame();
            cheeseProgressCount += Time.deltaTime;
            if (cheeseProgressCount >= cheeseTime)
            {
                cheeseProgressCount = cheeseTime;
            }
            EvtDispatcher.Trigger(Events.OnCheeseProgress, cheeseProgressCount / cheeseTime);
        }
    }

    /// <summary>
    /// The new box waits half of cheeseTime, then travels the exit path in the other half, so with
    /// 10 s it sits 5 s and moves 5 s.
    /// </summary>
    private void AddCheeseBox()
    {
        yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
        GameObject go = Instantiate(BaseIncGameController.ins.CheeseBox, transform);

        go.transform.position = exitPoints[0];
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        go.SetActive(true);

        go.transform.DOPath(exitPoints, cheeseTime * 0.5f, PathType.Linear, PathMode.Full3D).SetDelay(cheeseTime * 0.5f).OnComplete(() =>
        {
            // Consumes one base box only when the box arrives; the turning animation pauses once
            // input runs out.
            ContainGo.Remove(1);
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
            if (ContainGo.Count == 0)
            {
                zhuanDOTween.DOPause();
            }
            // The progress coroutine is stopped, counts are saved and the bar is reset to 0 before
            // the box is placed.
            StopCoroutine(cheeseProgress);
            RefreshContainGo();
            cheeseProgressCount = 0;
            EvtDispatcher.Trigger(Events.OnCheeseProgress, cheeseProgressCount);

            // The box joins CheeseGo only after its placement tween, so IsCheeseFull does not
            // count it while it is still moving.
            for (int i = 0; i < MaxCheeseCount; i++)
            {
                if (CheeseTrans[i].childCount < 1)
                {
                    go.transform.SetParent(CheeseTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.2f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                    {
                        go.GetComponent<CheeseBoxCom>().OnFix();
                        canCheese = true;

                        CheeseGo.Add(go);

                        cheeseMachiemModel.SetCheeseBoxCount(CheeseGo.Count);
                        CheckCheeseFull();
                    });
                    break;
                }
            }
        });
    }

    /// <summary>
    /// Boxes not in CheeseGo are ignored; only the list, saved count and full-state event change
    /// here, and the GameObject itself is left as it is.
    /// </summary>
    public void RemoveCheeseBox(GameObject go)
    {
        if (CheeseGo.Contains(go))
        {
            CheeseGo.Remove(go);
            cheeseMachiemModel.SetCheeseBoxCount(CheeseGo.Count);
            CheckCheeseFull();
        }

    }

    /// <summary>
    /// The incoming object is destroyed in every case; when the input is full the box is simply
    /// lost.
    /// </summary>
    public void AddEggBox(GameObject go)
    {
        Destroy(go);
        if (!IsContainFull())
        {
            ContainGo.Add(1);
            RefreshContainGo();
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
        }
    }


    public bool IsContainFull()
    {
        return ContainGo.Count >= MaxContainCount;
    }

    public bool IsCheeseFull()
    {
        return CheeseGo.Count >= MaxCheeseCount;
    }

    /// <summary>
    /// The UI is always refreshed; restore paths pass false so counts are not written to the model.
    /// </summary>
    public void RefreshContainGo(bool refreshCount = true)
    {
        use.ReFreshUI(ContainGo.Count, MaxContainCount);

        if (refreshCount)
        {
            cheeseMachiemModel.SetBaseBoxCount(ContainGo.Count);
            cheeseMachiemModel.SetCheeseBoxCount(CheeseGo.Count);
        }
    }

    /// <summary>
    /// Returns the newest box that is not dirty, or null when the shelf is empty or every box is
    /// dirty.
    /// </summary>
    public GameObject GetTopCheese()
    {
        for (int i = CheeseGo.Count - 1; i > -1; i--)
        {
            if (!CheeseGo[i].GetComponent<CheeseBoxCom>().GetDirty())
            {
                return CheeseGo[i];
            }
        }
        return null;
    }

    private void CheckCheeseFull()
    {
        EvtDispatcher.Trigger(Events.OnChangeCheeseFull, IsCheeseFull());
    }

    /// <summary>
    /// The cap is 5 above player level 5, otherwise 3. The unlock index picks the target level
    /// offered: 27 or more gives 5, 25 gives 4, 19 gives 3, and 15 gives 2 only while CurLevel is
    /// 1. canLevelUp is cleared for target 5, or target 3 when the cap is 3, which stops further
    /// prompts. E.g. player level 4 with index 20 gives cap 3, offers level 3 and clears
    /// canLevelUp.
    /// </summary>
    private void OnUnlockLevelUp(object[] args)
    {
        int maxLv = DataStatic.player.GetLevel() > 5 ? 5 : 3;

        if (CurLevel >= maxLv) return;
        if (!canLevelUp) return;
        if (Mgr.inst.isInitGame)
        {
            int index = DataStatic.player.GetUnlockLevel();
            if (index >= 27)
            {
                if (CheeseMachiemLvUp)
                {
                    CheeseMachiemLvUp.SetActive(true);
                    canLevelUp = false;
                    CheeseMachiemLvUp.GetComponent<CheeseMachiemLevelUpUse>().Open(CurLevel, 5, LevelUp);
                }
            }
            else if (index >= 25)
            {
                if (CheeseMachiemLvUp)
                {
                    CheeseMachiemLvUp.SetActive(true);
                    CheeseMachiemLvUp.GetComponent<CheeseMachiemLevelUpUse>().Open(CurLevel, 4, LevelUp);
                }
            }
            else if (index >= 19)
            {
                if (CheeseMachiemLvUp)
                {
                    CheeseMachiemLvUp.SetActive(true);
                    if (maxLv < 5)
                    {
                        canLevelUp = false;
                    }

                    CheeseMachiemLvUp.GetComponent<CheeseMachiemLevelUpUse>().Open(CurLevel, 3, LevelUp);
                }
            }
            else if (index >= 15)
            {
                if (CurLevel < 2)
                {
                    if (CheeseMachiemLvUp)
                    {
                        CheeseMachiemLvUp.SetActive(true);
                        CheeseMachiemLvUp.GetComponent<CheeseMachiemLevelUpUse>().Open(CurLevel, 2, LevelUp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Invoked by the upgrade panel and by the Start replay; the level is saved only after
    /// initialisation.
    /// </summary>
    public void LevelUp()
    {
        CurLevel++;
        if (isInit)
        {
            cheeseMachiemModel.SetLevel(CurLevel);
        }

        // Levels 5 and 4 set 50/100 and 40/80 with base time 8; levels 3 and 2 set 30/60 and
        // 25/40. yeti is recomputed because the divisor changes, e.g. 20 boxes goes from 0.1 at
        // capacity 20 to -0.1 at 25.
        if (CurLevel >= 5)
        {
            MaxContainCount = 50;
            MaxCheeseCount = 100;
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
            cheeseTime = 8;
        }
        else if (CurLevel >= 4)
        {
            MaxContainCount = 40;
            MaxCheeseCount = 80;
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);
            cheeseTime = 8;
        }
        else if (CurLevel >= 3)
        {
            MaxContainCount = 30;
            MaxCheeseCount = 60;
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);

        }
        else if (CurLevel >= 2)
        {
            MaxContainCount = 25;
            MaxCheeseCount = 40;
            yeti.transform.localPosition = new Vector3(yeti.transform.localPosition.x, yetiTransMinY + (float)ContainGo.Count / MaxContainCount, yeti.transform.localPosition.z);

        }
        CheckCheeseFull();
        RefreshContainGo(false);
    }
}
