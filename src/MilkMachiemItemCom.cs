/*
 * Runs one item slot of a milk machine. On start it spawns a cow that walks in, and when the cow
 * arrives the slot adds a feeder, registers with its parent machine and loops its own pipe
 * animation. Its feed data comes from the machine's saved info, indexed by the number in the
 * object's name. It follows the machine's full state through OnChangeBaseFull broadcasts so that
 * the pipe and feeder pause while storage is full.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;


// 产奶机单个容器
public class MilkMachiemItemCom : MonoBehaviour
{
    private Transform Table;
    [HideInInspector]
    public Transform caoliao;

    private bool canCreatMilk;

    private CowCom cow;

    public PipeFlow PipeFlow;


    public FeederUse feedUse;
    public bool isDirectCreat;
    public bool isMilkMachiemFull;

    private MilkFeedInfo info;


    /// <summary>
    /// Cached slot index; -1 means the name has not been parsed yet.
    /// </summary>
    private int index = -1;
    public MilkMachiemCom com;
    void Start()
    {

        if (!GetFeedInfo().isUnlock)
        {
            GetFeedInfo().isUnlock = true;
        }

        PipeFlow = GetComponentInChildren<PipeFlow>();

        Table = transform.Find("Taizi");
        caoliao = Table.GetChild(0);

        // The cow walks in and calls OnCowMoveEnd when it reaches CowMoveTrans.
        GameObject go = GameObject.Instantiate(BaseIncGameController.ins.Cow);
        cow = go.GetComponent<CowCom>();

        
        Mgr.audioMgr.PlayCow();
        
        cow.EnterTrans = transform.Find("CowMoveTrans");
        
        cow.SetMoveEndAction(OnCowMoveEnd);

        // Slots restored from a save get a shorter walk.
        if (isDirectCreat)
        {
            cow.moveTime = 0.5f;
        }

        go.SetActive(true);

        EvtDispatcher.AddListener(Events.OnChangeBaseFull, OnChangePackageFull);

    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeBaseFull, OnChangePackageFull);
    }

    /// <summary>
    /// 奶牛到达时添加喂食机
    /// </summary>
    public void OnCowMoveEnd()
    {
        cow.transform.SetParent(transform);
        // The feeder is created only once Mgr.inst.isInitGame is set. CanCreatMilk relies on
        // feedUse, and the machine queries it only for items registered through AddMachiemItem
        // below.
        if (Mgr.inst.isInitGame)
        {
            GameObject go = GameObject.Instantiate( Mgr.assetMgr.LoadFromResource<GameObject>( eAssetType.Prefab, "FeedMachiem"));
            go.transform.SetParent(Table);
            go.transform.localPosition = new Vector3(0, 0f, -2.32f);
            go.transform.localEulerAngles = Vector3.zero;
            feedUse = go.GetComponent<FeederUse>();
            feedUse.upperFeeder = caoliao;
            feedUse.AddFeedInfo(GetFeedInfo());

            go.SetActive(true);


            cow.AddFeeder(feedUse);
        }

        cow.canPlayAnim = true;

        // The owning MilkMachiemCom sits three levels up the hierarchy.
        if (com==null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        
        com.AddMachiemItem(this);

        if (PipeFlow)
        {
            StartCoroutine(OpenMilk());
        }
        
        

    }

    /// <summary>
    /// Pipe loop: each cycle flows only while the machine has room and the feed info has content,
    /// then stops after FlowTime plus 0.5 s.
    /// </summary>
    IEnumerator OpenMilk()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (!isMilkMachiemFull && GetFeedInfo().Content>0)
            {
                PipeFlow.Flow(()=> { });
            }
            yield return new WaitForSeconds(PipeFlow.FlowTime+0.5f );
            PipeFlow.Stop();

        }

    }

    private void OnChangePackageFull(object [] args)
    {
        
        if (com == null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        // The broadcast arguments are the machine index and the full flag; broadcasts for other
        // machines are ignored.
        if (com.MilkMachiemIndex == (int)args[0])
        {
            isMilkMachiemFull = (bool)args[1];
            if (feedUse)
            {
                feedUse.ChangeMilkMachiemFull(isMilkMachiemFull);
            }
            
        }
    }
    public void ChangeMilkMachiemFull(bool index)
    {
        isMilkMachiemFull = index;
        if (feedUse)
        {
            feedUse.ChangeMilkMachiemFull(index);
        }

    }

    /// <summary>
    /// 是否可以产奶
    /// </summary>
    /// <returns></returns>
    public bool CanCreatMilk()
    {
        return !feedUse.IsNoneFeed();
    }

    public int GetIndex()
    {
        if (index != -1)
        {
            return index;
        }
        // Drops the first five characters of the name and parses the rest, so Milks01 gives 0.
        string indexString = gameObject.name.Remove(0, 5);
        index= Convert.ToInt32(indexString)-1;
        return index;
    }

    public MilkFeedInfo GetFeedInfo()
    {
        if (info != null)
        {
            return info;
        }
        if (com == null)
        {
            com = transform.parent.parent.parent.GetComponent<MilkMachiemCom>();
        }
        // Saved feed data for this slot, looked up once through GetIndex and then cached.
        info = com.info.milkFeedInfos[GetIndex()];

        return info;
    }

}
