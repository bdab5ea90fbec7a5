/*
 * Runs one packing lane of the factory. AddContainBox queues a carried box under ContainRoot in
 * rows of ten, and Update packs one box at a time, always taking the most recently added. Packing
 * moves the box to exitPoints[0] in 0.5 s, then to exitPoints[1] over packageTime, after which its
 * type is reported to the parent FactoryMachiemCom and the object is destroyed. canPackage blocks
 * the next cycle until that destroy, and a box offered while the lane holds 30 is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FactoryMachiemPathCom : MonoBehaviour
{
    public Transform ExitTrans;
    public Transform ContainRoot;

    private int MaxContainCount = 30;

    private float inPackageTime = 2;
    /// <summary>
    /// Base 2 seconds scaled by the player's machine time index, like the cheese timer.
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
    public List<GameObject> ContainGo = new List<GameObject>();
    /// <summary>
    /// Local positions of ContainRoot children, used as the four columns by AddLastSaveBaseBox.
    /// </summary>
    private List<Vector3> ContainVec = new List<Vector3>();

    private bool isInit;
    private bool canAdd;

    private bool canPackage = true;
    private Vector3[] exitPoints;

    private FactoryMachiemModel factoryMachiemModel;

    //进度条相关
    private Coroutine packageProgress;
    private float packageProgressCount;

    private FactoryMachiemCom factoryMachiemCom;

    private Transform throwTrans;
    void Start()
    {
        // The lane must be a direct child of a FactoryMachiemCom, which receives each packed type.
        factoryMachiemCom = transform.parent.GetComponent<FactoryMachiemCom>();

        throwTrans = transform.Find("TransPoint");

        Init();

        StartCoroutine(LateFresh());
        isInit = true;
        AddEvents();
    }

    private void Init()
    {
        exitPoints = new Vector3[ExitTrans.childCount];
        for (int i = 0; i < ExitTrans.childCount; i++)
        {
            exitPoints[i] = ExitTrans.GetChild(i).position;
        }

        for (int i = 0; i < ContainRoot.childCount; i++)
        {
            ContainVec.Add(ContainRoot.GetChild(i).localPosition);
        }
    }

    /// <summary>
    /// Box n goes to column (n-1)%4 and layer (n-1)/4, raised 0.75 per layer; e.g. the 6th box
    /// lands in column 1, layer 1.
    /// </summary>
    private void AddLastSaveBaseBox(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(BaseIncGameController.ins.BaseBox, transform);
            go.SetActive(true);
            ContainGo.Add(go);
            go.GetComponent<MilkBoxCom>().OnPackage();
            for (int j = 0; j < MaxContainCount; j++)
            {
                int curY = (ContainGo.Count - 1) / 4;
                int curX = (ContainGo.Count - 1) % 4;
                go.transform.SetParent(ContainRoot);
                go.transform.DOLocalMove(ContainVec[curX] + Vector3.up * 0.75f * curY, 0.1f);
            }
        }
        RefreshContainGo(false);
    }
    private IEnumerator LateFresh()
    {
        yield return new WaitForSeconds(0.5f);
        RefreshContainGo(false);
    }

    private void AddEvents()
    {
    }
    private void RemoveEvents()
    {
    }
    void OnDestroy()
    {
        RemoveEvents();
    }

    void Update()
    {
        if (canPackage)
        {
            if (ContainGo.Count > 0)
            {
                canPackage = false;
                // Taking the last entry makes the queue last-in, first-out.
                PackageBox(ContainGo[ContainGo.Count - 1]);
            }
        }
    }

    public void AddContainBox(GameObject go)
    {
        if (!IsContainFull())
        {
            ContainGo.Add(go);

            // Index i maps to row i/10, x = (i%10+1) * -0.25 and y = -0.21 - 0.28 * row; e.g. the
            // 12th box (i = 11) goes to x -0.5, y -0.49.
            tempBoxPosExp = (ContainGo.Count - 1) / 10;
            tempBoxPosXAsixs = (ContainGo.Count - 1 - tempBoxPosExp * 10 + 1) * -0.25f;
            tempBoxPosYAsixs = -0.21f + tempBoxPosExp * -0.28f;

            go.transform.SetParent(ContainRoot);
            go.transform.DOLocalMove(new Vector3(tempBoxPosXAsixs, tempBoxPosYAsixs, 0), 0.2f).OnComplete(() =>
            {
                RefreshContainGo();
            });

            // Orientation and scale depend on the name prefix; names matching none keep their
            // current rotation.
            if (go.name.StartsWith("Egg"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 90f));
                go.transform.localScale = Vector3.one * 0.55f;
            }
            else if (go.name.StartsWith("BaseBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            }
            else if (go.name.StartsWith("PackageBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 180));
            }
            else if (go.name.StartsWith("CheeseBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
            }
            else if (go.name.StartsWith("CakeBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 90f, 0f));
            }
            else if (go.name.StartsWith("FeedBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 90));
                go.transform.localScale = Vector3.one * 0.65f;
            }
            else if (go.name.StartsWith("FishBox"))
            {
                go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
            }
        }
    }

    private void PackageBox(GameObject go)
    {
        // Removing first and relaying out slides the remaining boxes into place.
        ContainGo.Remove(go);
        RefreshContainGo();
        // Unparenting takes the box out of the lane layout, and DOKill stops its pending placement
        // tween so it cannot fight the exit move.
        go.transform.SetParent(null);
        go.transform.DOKill(false);

        go.transform.DOMove(exitPoints[0], 0.5f).OnComplete(() =>
        {
            go.transform.DOMove(exitPoints[1], packageTime).OnComplete(() =>
            {
                // The packed object must carry a BaseBoxCom for its type to be reported.
                OnPackageEnd(go.GetComponent<BaseBoxCom>().GetBoxType());
                Destroy(go);
                canPackage = true;
            });
        });
    }
    //进度条通知
    private IEnumerator PackageProgress()
    {
        while (packageProgressCount < packageTime)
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

    public bool IsContainFull()
    {
        return ContainGo.Count >= MaxContainCount;
    }

    public Transform GetThrowTrans()
    {
        return throwTrans;
    }
    /// <summary>
    /// Snaps every queued box to its row slot at once, using the same formula as AddContainBox.
    /// </summary>
    public void RefreshContainGo(bool refreshCount = true)
    {
        for (int i = 0; i < ContainGo.Count; i++)
        {
            tempBoxPosExp = i / 10;
            tempBoxPosXAsixs = (i - tempBoxPosExp * 10 + 1) * -0.25f;
            tempBoxPosYAsixs = -0.21f + tempBoxPosExp * -0.28f;
            ContainGo[i].transform.localPosition = new Vector3(tempBoxPosXAsixs, tempBoxPosYAsixs, 0);
        }
    }

    public void OnPackageEnd(BoxType type)
    {
        factoryMachiemCom.AddContain((int)type);
    }

    /// <summary>
    /// Scratch values shared by AddContainBox and RefreshContainGo for the slot calculation.
    /// </summary>
    private int tempBoxPosExp;
    private float tempBoxPosXAsixs;
    private float tempBoxPosYAsixs;
}
