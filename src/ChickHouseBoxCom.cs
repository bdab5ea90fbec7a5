/*
 * Counts down resource needs for a build spot. Each UseForWork call lowers one need and refreshes
 * the UI, and once all are met, OnFinish enables the chicken house and any linked objects that are
 * set, then hides this object. A listener on OnGetBaseBox shows the jiantou child.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChickHouseBoxCom : UseResourse
{
    public int NeedCount = 1;
    public GameObject ChickenHouse;
    public GameObject WeiShi;
    public GameObject truck;
    public GameObject workTable;
    public GameObject worker;
    private void Start()
    {
        // Needs start at 5 for the first slot and 0 for the other two.
        need.Add(5);
        need.Add(0);
        need.Add(0);
        Offset = new Vector3(0, 1.3f, 0);
        MaxLevel = 0;
        Init();
        AddEvents();
    }
    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnGetBaseBox, OnGetEgg);
    }
    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnGetBaseBox, OnGetEgg);
    }
    private void OnDestroy()
    {
        RemoveEvents();
    }
    public override void Init()
    {
        base.Init();
    }

    public override void UseForWork(int index)
    {
        // Lowers the need for the given slot; IsAllNeedFull decides completion.
        need[index]--;
        FreshUI();
        if (IsAllNeedFull())
        {
            OnFinish();
        }
    }

    public override void OnFinish()
    {
        Debug.Log(BubbleId);
        base.OnFinish();
        ChickenHouse.SetActive(true);
        if (WeiShi)
        {
            WeiShi.SetActive(true);
        }
        if (truck)
        {
            truck.SetActive(true);
        }
        if (worker)
        {
            worker.SetActive(true);
        }
        if (workTable != null)
            workTable.SetActive(true);
        // Hidden after enabling the linked objects, so it takes no further work.
        gameObject.SetActive(false);
    }
    public override void FreshUI()
    {
        base.FreshUI();
    }
    private void OnGetEgg(object[] args)
    {
        // Does nothing if the child is absent.
        if (transform.Find("jiantou"))
        {
            transform.Find("jiantou").gameObject.SetActive(true);
        }
    }
}
