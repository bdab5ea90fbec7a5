/*
 * Runs a packaging machine that turns held boxes into packaged boxes. AddEggBox puts incoming
 * boxes into holding slots. Whenever the machine is idle and the output is not full, Update takes
 * the newest held box and moves it along the enter path. The box is then destroyed, and a new
 * packaged box travels the exit path into the first free output slot. The canPackage flag lets
 * only one box be processed at a time. Level and box counts are saved in packageMachiemModel, and
 * Start rebuilds the machine from them. LevelUp raises capacity and speed, and OnUnlockLevelUp
 * offers upgrades based on the player's unlock progress.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class PackageMachiemCom : MonoBehaviour
{
    public int CurLevel = 1;
    private float MachiemAnimSpeed = 1;
    private int MaxContainCount = 5;
    private int MaxPackageCount = 20;
    /// <summary>
    /// The getter scales the stored base time by the player's machine time index, so a value read
    /// back can differ from the one set: setting 3 with an index of 0.5 reads back as 1.5.
    /// </summary>
    public float packageTime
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
    /// Base duration before the multiplier. Only LevelUp lowers it, down to 1.5 at level 5.
    /// </summary>
    private float inPackageTime = 5f;
    public bool canLevelUp = true;

    public Transform EnterTrans;
    public Transform ExitTrans;
    public Transform ContainRoot;
    Transform PackageRoot;
    bool isInit;
    /// <summary>
    /// Held boxes in arrival order. Update always packages the last element, so the newest box is
    /// processed first.
    /// </summary>
    public List<GameObject> ContainGo = new List<GameObject>();
    public List<GameObject> PackageGo = new List<GameObject>();
    List<Transform> ContainTrans = new List<Transform>();
    List<Transform> PackageTrans = new List<Transform>();
    /// <summary>
    /// Set false when Update starts a box and true again only after that box's packaged result has
    /// settled, which stops overlapping runs.
    /// </summary>
    bool canPackage = true;
    bool canAdd = false;

    /// <summary>
    /// World positions read once in Init from the EnterTrans and ExitTrans children. The path
    /// tweens run through these points.
    /// </summary>
    Vector3[] enterPoints;
    Vector3[] exitPoints;

    GameObject level1Go;
    GameObject level2Go;
    GameObject level3Go;
    GameObject level4Go;
    GameObject level5Go;

    PipeFlow PipeFlow;
    private GameObject PackageMachiemLvUp;

    PackageMachiemUse use;

    PackageMachiemModel packageMachiemModel;
    Coroutine packageProgress;
    float packageProgressCount;

    GameObject GuideArrow;
    GameObject levelUpArrow;
    /// <summary>
    /// The order of steps matters here. Init must fill the slot and path data before InitRoot and
    /// the restore helpers use them. LevelUp is replayed while isInit is still false, so restoring
    /// does not play the effect or save the level again.
    /// </summary>
    void Start()
    {
        EvtDispatcher.Trigger(Events.OnTurnBlack, transform.name);
        PipeFlow = GetComponentInChildren<PipeFlow>();
        use = FindObjectOfType<PackageMachiemUse>();
        PackageMachiemLvUp = transform.Find("PackageMachiemLvUpUse").gameObject;
        level1Go = transform.Find("Machiem1").gameObject;
        level2Go = transform.Find("Machiem2").gameObject;
        level3Go = transform.Find("Machiem3").gameObject;
        if(transform.Find("Machiem4"))
        {
            level4Go = transform.Find("Machiem4").gameObject;
        }
        if (transform.Find("Machiem5"))
        {
            level5Go = transform.Find("Machiem5").gameObject;
        }
        level1Go.SetActive(true);
        if (transform.Find("guidejiantou"))
        {
            GuideArrow = transform.Find("guidejiantou").gameObject;
        }
        if (transform.Find("jiantou"))
        {
            // The level-up arrow is only looked up when the player is at level 3. Otherwise it
            // stays null and is never shown.
            if (DataStatic.player.GetLevel() == 3)
            {
                levelUpArrow = transform.Find("jiantou").gameObject;
            }
        }
        Init();
        EvtDispatcher.Trigger(Events.OnShowPackageFull, transform, new Vector3(1, -3, 0));
        packageMachiemModel = DataStatic.player.GetCurrentWorld().packageMachiemModel;
        // Replays upgrades from level 1. A saved level of 3 calls LevelUp twice, leaving CurLevel
        // at 3 with the level-3 model and capacities.
        for (int i = 0; i < packageMachiemModel.GetLevel() - 1; i++)
        {
            LevelUp();
        }
        InitRoot();
        AddLastSaveBaseBox(packageMachiemModel.GetBaseBoxCount());
        // Refreshes the counter UI again after half a second without rewriting the saved counts.
        StartCoroutine(LateFresh());
        isInit = true;
        AddEvents();
        // Checks right away whether an upgrade should be offered, rather than waiting for the next
        // unlock event.
        OnUnlockLevelUp(null);
        EvtDispatcher.Trigger(Events.OnOpenPackageMachiem);
    }

    //打包机活跃
    public void InitRoot()
    {
        if (PackageRoot != null)
        {
            PackageRoot.gameObject.SetActive(false);
        }
        PackageRoot = transform.Find("PackageRoot0" + packageMachiemModel.GetLevel().ToString());
        PackageRoot.gameObject.SetActive(true);
        PackageTrans.Clear();
        for (int i = 0; i < PackageRoot.childCount; i++)
        {
            PackageTrans.Add(PackageRoot.GetChild(i));
        }
        PackageGo.Clear();
        AddLastSavePackageBox(packageMachiemModel.GetPackageBoxCount());
    }

    /// <summary>
    /// Re-creates saved held boxes. Each box is parented right away, so its slot's childCount is no
    /// longer zero and the next box takes the next empty slot. Passing false to RefreshContainGo
    /// avoids overwriting the saved counts while restoring.
    /// </summary>
    void AddLastSaveBaseBox(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(BaseIncGameController.ins.BaseBox, transform);
            go.SetActive(true);
            ContainGo.Add(go);
            go.GetComponent<MilkBoxCom>().OnPackage();
            for (int j = 0; j < MaxContainCount; j++)
            {
                if (ContainTrans[j].childCount < 1)
                {
                    go.transform.SetParent(ContainTrans[j]);
                    go.transform.DOLocalMove(Vector3.zero, 0.1f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    go.transform.DOScale(Vector3.one, 0.1f);
                    break;
                }
            }
        }
        RefreshContainGo(false);
    }

    IEnumerator LateFresh()
    {
        yield return new WaitForSeconds(0.5f);
        RefreshContainGo(false);
    }

    /// <summary>
    /// Re-creates saved packaged boxes. Each box joins PackageGo before its tween finishes, so
    /// IsPackageFull counts it at once. Its output slot is picked only when the 0.1-second exit
    /// path completes.
    /// </summary>
    void AddLastSavePackageBox(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(BaseIncGameController.ins.PackageBox, transform);
            go.transform.position = exitPoints[0];
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            go.SetActive(true);
            PackageGo.Add(go);
            go.transform.DOPath(exitPoints, 0.1f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                for (int j = 0; j < MaxPackageCount; j++)
                {
                    if (PackageTrans[j].childCount < 1)
                    {
                        go.transform.SetParent(PackageTrans[j]);
                        go.transform.DOLocalMove(Vector3.zero, 0.1f);
                        go.transform.DOLocalRotate(Vector3.zero, 0.1f);
                        go.transform.DOScale(Vector3.one, 0.1f).OnComplete(() =>
                        {
                            go.GetComponent<PackageBoxCom>().OnFix();
                        });
                        break;
                    }
                }
            });
        }
        CheckPackageFull();
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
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
    /// Fills the path arrays and the holding slot list. All later placement and movement depend on
    /// these.
    /// </summary>
    private void Init()
    {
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

        for (int i = 0; i < ContainRoot.childCount; i++)
        {
            ContainTrans.Add(ContainRoot.GetChild(i));
        }
    }



    /// <summary>
    /// Starts a packaging run when idle, when at least one box is held and when the output has
    /// room. When the output is full, held boxes wait until RemovePackageBox frees space.
    /// </summary>
    private void Update()
    {
        if (canPackage && ContainGo.Count > 0 && !IsPackageFull())
        {
            canPackage = false;
            PackageBox(ContainGo[ContainGo.Count - 1]);
        }
    }

    /// <summary>
    /// The box first turns and moves to the first enter point over 0.5 seconds, then follows the
    /// enter path for half of packageTime. The new packaged box spends the other half on the exit
    /// path. At level 1 with an index of 1 that is 2.5 seconds each. The progress coroutine is
    /// restarted on each run so the bar covers the full packageTime.
    /// </summary>
    void PackageBox(GameObject go)
    {
        go.transform.SetParent(null);
        go.transform.DOLocalRotate(new Vector3(0, -24, -60), 0.5f);
        go.transform.DOMove(enterPoints[0], 0.5f).OnComplete(() =>
        {

            // The pipe flow effect is started after a delay and stops itself when its flow
            // callback runs.
            SupportBehavior.inst.AddCbAfter(1, () =>
            {
                PipeFlow.Flow(() =>
                {
                    PipeFlow.Stop();
                });
            });
            packageProgressCount = 0;
            if (packageProgress != null)
            {
                StopCoroutine(packageProgress);
            }
            packageProgress = StartCoroutine(PackageProgress());
            go.transform.DOPath(enterPoints, packageTime * 0.5f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                // The box is removed from ContainGo before the refresh, so the saved held count
                // already leaves it out.
                ContainGo.Remove(go);
                RefreshContainGo();
                Destroy(go);
                AddPackageBox();
            });
        });
    }

    /// <summary>
    /// Sends progress as a fraction of packageTime every frame. The count is clamped so the last
    /// value sent is exactly 1.
    /// </summary>
    IEnumerator PackageProgress()
    {
        while(packageProgressCount < packageTime)
        {
            yield return new WaitForEndOfFrame();
            packageProgressCount += Time.deltaTime;
            if (packageProgressCount >= packageTime)
            {
                packageProgressCount = packageTime;
            }
            EvtDispatcher.Trigger(Events.OnPackageProgress, packageProgressCount / packageTime);
        }
    }

    /// <summary>
    /// Spawns the packaged box at the exit start. When the exit path ends, the progress bar resets
    /// to 0 and the box moves into the first empty output slot. Only after it settles is it counted
    /// in PackageGo, saved and checked against the output limit, and canPackage is reopened.
    /// </summary>
    void AddPackageBox()
    {

        GameObject go = Instantiate(BaseIncGameController.ins.PackageBox, transform);
        go.transform.position = exitPoints[0];
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        go.SetActive(true);

        go.transform.DOPath(exitPoints, packageTime*0.5f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                StopCoroutine(packageProgress);
                packageProgressCount = 0;
                EvtDispatcher.Trigger(Events.OnPackageProgress, packageProgressCount);
                for (int i = 0; i < MaxPackageCount; i++)
                {
                    if (PackageTrans[i].childCount < 1)
                    {
                        go.transform.SetParent(PackageTrans[i]);
                        go.transform.DOLocalMove(Vector3.zero, 0.2f);
                        go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                        go.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                        {
                            go.GetComponent<PackageBoxCom>().OnFix();
                            canPackage = true;
                            PackageGo.Add(go);
                            packageMachiemModel.SetPackageBoxCount(PackageGo.Count);
                            CheckPackageFull();
                        });
                        break;
                    }
                }
            });
    }

    /// <summary>
    /// Does nothing when the holding area is full or no slot is empty, so the caller keeps the box.
    /// Otherwise the box is counted and saved, then moved into the first empty slot over 0.2
    /// seconds.
    /// </summary>
    public void AddEggBox(GameObject go)
    {
        if (!IsContainFull())
        {
            for (int i = 0; i < MaxContainCount; i++)
            {
                if (ContainTrans[i].childCount < 1)
                {
                    ContainGo.Add(go);
                    RefreshContainGo();
                    go.GetComponent<MilkBoxCom>().OnPackage();
                    go.transform.SetParent(ContainTrans[i]);
                    go.transform.DOLocalMove(Vector3.zero, 0.2f);
                    go.transform.DOLocalRotate(Vector3.zero, 0.2f);
                    go.transform.DOScale(Vector3.one, 0.2f);
                    // At player level 2 this also raises the event for putting resources into the
                    // packager.
                    if(DataStatic.player.GetLevel() == 2)
                    {
                        EvtDispatcher.Trigger(Events.OnPutResourcesToPackage);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Boxes that are not tracked are ignored, so removing the same box twice changes nothing.
    /// Removing a box can open room that lets Update start packaging again.
    /// </summary>
    public void RemovePackageBox(GameObject go)
    {
        if (PackageGo.Contains(go))
        {
            PackageGo.Remove(go);
            packageMachiemModel.SetPackageBoxCount(PackageGo.Count);
            CheckPackageFull();
        }
    }
    /// <summary>
    /// Compares against the current level's capacity, which LevelUp raises.
    /// </summary>
    public bool IsContainFull()
    {
        return ContainGo.Count >= MaxContainCount;
    }

    public bool IsPackageFull()
    {
        return PackageGo.Count >= MaxPackageCount;
    }

    /// <summary>
    /// Updates the guide arrow and the counter UI on every call. Counts are written to the model
    /// only when refreshCount is true, which Start's restore paths skip.
    /// </summary>
    public void RefreshContainGo(bool refreshCount = true)
    {
        RefreshGuide();
        use.ReFreshUI(ContainGo.Count, MaxContainCount);
        if (refreshCount)
        {
            packageMachiemModel.SetBaseBoxCount(ContainGo.Count);
            packageMachiemModel.SetPackageBoxCount(PackageGo.Count);
        }
    }

    /// <summary>
    /// Scans from the newest packaged box to the oldest and returns the first one that is not
    /// dirty. Returns null when the list is empty or every box is dirty.
    /// </summary>
    public GameObject GetTopPackage()
    {
        for (int i = PackageGo.Count - 1; i > -1; i--)
        {
            if (!PackageGo[i].GetComponent<PackageBoxCom>().GetDirty())
            {
                return PackageGo[i];
            }
        }
        return null;
    }
    void CheckPackageFull()
    {
        EvtDispatcher.Trigger(Events.OnChangePackageFull, IsPackageFull());
    }

    /// <summary>
    /// The upgrade cap is 5 when the player level is above 5, otherwise 3. The offered level then
    /// depends on the unlock count. With player level 6, unlock 22 and CurLevel 3, the cap is 5 and
    /// level 4 is offered. With player level 4, unlock 15 and CurLevel 2, the cap is 3 and level 3
    /// is offered.
    /// </summary>
    void OnUnlockLevelUp(object[] args)
    {
        int toLevel = DataStatic.player.GetLevel() > 5 ? 5 : 3;
        if (CurLevel >= toLevel || !canLevelUp)
        {
            return;
        }
        if (Mgr.inst.isInitGame)
        {
            int currentQ = DataStatic.player.GetUnlockLevel();
            if (currentQ >= 24)
            {
                if (PackageMachiemLvUp)
                {
                    PackageMachiemLvUp.SetActive(true);
                    canLevelUp = false;
                    // Only this branch clears canLevelUp, so after level 5 is offered no later
                    // event offers anything. The dialog is given LevelUp as its completion
                    // callback.
                    PackageMachiemLvUp.GetComponent<PackageMachiemLevelUpUse>().Open(CurLevel, 5, LevelUp);
                }
            }
            else if (currentQ >= 21)
            {
                if (PackageMachiemLvUp)
                {
                    PackageMachiemLvUp.SetActive(true);
                    PackageMachiemLvUp.GetComponent<PackageMachiemLevelUpUse>().Open(CurLevel, 4, LevelUp);
                }
            }
            else if (currentQ >= 12)
            {
                if (PackageMachiemLvUp)
                {
                    PackageMachiemLvUp.SetActive(true);
                    // Level 3 is offered here only when the cap is 3. With a cap of 5, the dialog
                    // is activated without being opened.
                    if (toLevel < 5)
                    {
                        PackageMachiemLvUp.GetComponent<PackageMachiemLevelUpUse>().Open(CurLevel, 3, LevelUp);
                    }
                }
            }
            else if (currentQ >= 3 && CurLevel < 2)
            {
                if (levelUpArrow && DataStatic.player.GetLevel() == 3)
                {
                    levelUpArrow.SetActive(true);
                }
                if (PackageMachiemLvUp)
                {
                    PackageMachiemLvUp.SetActive(true);
                    PackageMachiemLvUp.GetComponent<PackageMachiemLevelUpUse>().Open(CurLevel, 2, LevelUp);
                }
            }
        }
    }

    /// <summary>
    /// Raises the level by one per call, and CurLevel is always at least 2 after the increment, so
    /// there is no level-1 branch. Each branch shows only that level's model, recolours the sign
    /// materials, and sets the holding and output capacities and the base time: 2 gives 10/40/3, 3
    /// gives 15/60/2.5, 4 gives 20/80/2, and 5 gives 30/100/1.5. Levels 4 and 5 use the level4Go
    /// and level5Go objects, which Start assigns only when those children exist.
    /// </summary>
    public void LevelUp()
    {
        CurLevel++;
        if (levelUpArrow && levelUpArrow.activeSelf)
        {
            levelUpArrow.SetActive(false);
        }
        // The effect and the level save run only after Start has finished, which skips them during
        // the startup replay.
        if (isInit)
        {
            EvtDispatcher.Trigger(Events.OnMachiemLevelUpEffect, transform.position, transform.localScale);
            packageMachiemModel.SetLevel(CurLevel);
        }
        if (CurLevel >= 5)
        {
            if (level1Go.activeSelf)
            {
                level1Go.SetActive(false);
            }
            if (level2Go.activeSelf)
            {
                level2Go.SetActive(false);
            }
            if (level3Go.activeSelf)
            {
                level3Go.SetActive(false);
            }
            if (level4Go.activeSelf)
            {
                level4Go.SetActive(false);
            }
            level5Go.SetActive(true);
            //paizi1
            transform.Find("pz_dabaoji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            transform.Find("pz_dabaoji/jiantou6").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            MaxContainCount = 30;
            MaxPackageCount = 100;
            packageTime = 1.5f;
        }
        else if (CurLevel >= 4)
        {
            if (level1Go.activeSelf)
            {
                level1Go.SetActive(false);
            }
            if (level2Go.activeSelf)
            {
                level2Go.SetActive(false);
            }
            if (level3Go.activeSelf)
            {
                level3Go.SetActive(false);
            }
            level4Go.SetActive(true);
            //paizi1
            transform.Find("pz_dabaoji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            transform.Find("pz_dabaoji/jiantou6").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            MaxContainCount = 20;
            MaxPackageCount = 80;
            packageTime = 2f;
        }
        else if (CurLevel >= 3)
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
            //paizi1
            transform.Find("pz_dabaoji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            transform.Find("pz_dabaoji/jiantou6").GetComponent<MeshRenderer>().materials[0].color = new Color(219f / 255f, 116f / 255f, 31f / 255f);
            MaxContainCount = 15;
            MaxPackageCount = 60;
            packageTime = 2.5f;
        }
        else if (CurLevel >= 2)
        {
            if (level1Go.activeSelf)
            {
                level1Go.SetActive(false);
            }
            level2Go.SetActive(true);
            //paizi1
            transform.Find("pz_dabaoji/paizi1").GetComponent<MeshRenderer>().materials[0].color = new Color(31f / 255f, 188f / 255f, 219f / 255f);
            transform.Find("pz_dabaoji/jiantou6").GetComponent<MeshRenderer>().materials[0].color = new Color(31f / 255f, 188f / 255f, 219f / 255f);
            MaxContainCount = 10;
            MaxPackageCount = 40;
            packageTime = 3f;
        }
        // Capacities have changed, so the full state and the counter UI are sent again.
        CheckPackageFull();
        RefreshContainGo(false);
    }

    /// <summary>
    /// Shows the guide arrow at player level 2 only while nothing is held, pointing the player
    /// toward putting boxes in.
    /// </summary>
    void RefreshGuide()
    {
        if (DataStatic.player.GetLevel() == 2 && GuideArrow)
        {
            GuideArrow.SetActive(ContainGo.Count == 0);
        }
    }
}
