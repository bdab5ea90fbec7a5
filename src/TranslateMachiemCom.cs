/*
 * Moves milk boxes through a translate machine. AddGoods takes a box, tweens it to the path start
 * and hands it, together with the package machine, to the box's own component, while cotains keeps
 * the boxes in order with indices that match their positions. The level is restored from world
 * data at Start and raised through a level-up panel once unlock-level thresholds are reached.
 * Levelling up shortens translateTime, which sets box speed as path length divided by time, and
 * ChangeOpen pauses or resumes the animation and every contained box.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/*原料翻译器*/
public class TranslateMachiemCom : MonoBehaviour
{
    public bool isOpen = true;// 开关
    Animation anim;
    float animSpeed = 2;
    public int CurLevel = 1;// 当前等级

    int MaxContainCount = 9; // 最大容纳数量
    public List<GameObject> cotains = new List<GameObject>();
    [HideInInspector]
    public float translateTime = 5;
    public bool canLevelUp = true;
    private bool isInit = false;

    Transform MoveTransRoot; // 存放位移路线节点
    Transform MoveStartTrans; // 位置起点

    public Transform MoveEndTrans; // 位置终点

    public Vector3[] MilkMoveTrans;

    GameObject MachiemLvUp;

    public float moveDistance; // 起终点距离

    PackageMachiemCom packageMachiem; // 包装机组件

    TranslateMachiemModel translateMachiemModel;// 翻译机数据层
    private void Start()
    {
        MachiemLvUp = transform.Find("TranslateMachiemLevelUpUse").gameObject;
        MoveTransRoot = transform.Find("MoveTrans");
        MoveStartTrans = MoveTransRoot.GetChild(0);
        MoveEndTrans = MoveTransRoot.GetChild(MoveTransRoot.childCount-1);
        MilkMoveTrans = new Vector3[MoveTransRoot.childCount];
        for (int i = 0; i < MoveTransRoot.childCount; i++)
        {
            MilkMoveTrans[i] = MoveTransRoot.GetChild(i).localPosition;
        }
        // This is the start's local x minus the end's, so it is positive when the path runs toward
        // negative x.
        moveDistance = MoveStartTrans.localPosition.x - MoveEndTrans.localPosition.x;
        anim = GetComponentInChildren<Animation>();
        anim["Idle"].speed = animSpeed;
        anim.Play("Idle");
        packageMachiem = FindObjectOfType<PackageMachiemCom>();
        translateMachiemModel = DataStatic.player.GetCurrentWorld().translateMachiemModel;
        // The saved level is replayed by calling LevelUp level - 1 times before isInit is set, so
        // nothing is saved again. A saved level of 3 gives two calls, ending at CurLevel 3 with
        // translateTime 2.5.
        for (int i = 0; i < translateMachiemModel.GetLevel()-1; i++)
        {
            LevelUp();
        }
        isInit = true;
        AddEvents();
        // Calling this once here shows the panel for thresholds already reached, without waiting
        // for the event.
        OnUnlockLevelUp(null);
    }

    //给翻译机添加牛奶盒
    public void AddGoods(GameObject go)
    {
        cotains.Add(go);
        go.transform.SetParent(MoveTransRoot);
        // Renumbering after every add and remove keeps each index equal to the box's position: A,
        // B, C hold 0, 1, 2, and after A leaves, B holds 0 and C holds 1.
        RefreshCotainsIndex();
        go.transform.DOLocalMove(MoveStartTrans.localPosition, 0.2f);
        go.transform.DOLocalRotate(Vector3.zero, 0.2f);
        go.transform.DOScale(Vector3.one * 1.1f, 0.2f).OnComplete(() =>
        {
            go.GetComponent<MilkBoxCom>().AddToTranslate(this, packageMachiem);            
        });
    }
    void RefreshCotainsIndex()
    {
        for (int i = 0; i < cotains.Count; i++)
        {
            cotains[i].GetComponent<MilkBoxCom>().index = (i);
        }
    }

    //完成翻译，进入出口
    public void OnBaseBoxMoveEnd(GameObject go)
    {        
        if (cotains.Contains(go))
        {
            cotains.Remove(go);
            RefreshCotainsIndex();
        }
    }

    //盒子是否已满  不超过9箱
    public bool IsFull()
    {
        // Full means exactly nine boxes.
        return cotains.Count == 9;
    }
    //改变翻译机开关
    public void ChangeOpen(bool index)
    {
        isOpen = index;
        if (isOpen)
        {
            anim["Idle"].speed = animSpeed;
            for (int i = 0; i < cotains.Count; i++)
            {
                cotains[i].GetComponent<MilkBoxCom>().ChangeMove(isOpen);
            }
        }
        else
        {
            anim["Idle"].speed = 0;
            for (int i = 0; i < cotains.Count; i++)
            {
                cotains[i].GetComponent<MilkBoxCom>().ChangeMove(isOpen);
            }
        }
    }

    void OnUnlockLevelUp(object[] args)
    {
        // The panel opens only below level 3, while canLevelUp is set and the game is initialized.
        // An unlock level of 9999 or more offers level 3 and clears canLevelUp; from 12 at level 1
        // it offers level 2, with LevelUp as the callback.
        if (CurLevel<3 && canLevelUp)
        {
            if (Mgr.inst.isInitGame)
            {
                var num = DataStatic.player.GetUnlockLevel();
                if (num >= 9999)
                {
                    if (MachiemLvUp)
                    {
                        MachiemLvUp.SetActive(true);
                        canLevelUp = false;
                        MachiemLvUp.GetComponent<TranslateMachiemLevelUpUse>().Open(CurLevel, 3, LevelUp);

                    }
                }
                else if (num >= 12 && CurLevel < 2)
                {
                    if (MachiemLvUp)
                    {
                        MachiemLvUp.SetActive(true);
                        MachiemLvUp.GetComponent<TranslateMachiemLevelUpUse>().Open(CurLevel, 2, LevelUp);
                    }
                }
            }
                
        }
    }
    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }
    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnOpenPackageMachiem, OnOpenPackageMachiem);
    }
    private void OnDestroy()
    {
        RemoveEvents();
    }
    private void Update()
    {
   
    }
    void OnOpenPackageMachiem(object[] args)
    {
        // The package machine is looked up again so boxes added afterwards get the one now active.
        packageMachiem = FindObjectOfType<PackageMachiemCom>();
    }
    /// <summary>
    /// 翻译机升级
    /// </summary>
    public void LevelUp()
    {
        CurLevel++;
        // The level is saved only after Start has finished replaying.
        if (isInit)
        {
            translateMachiemModel.SetLevel(CurLevel);            
        }
        // Level 2 tints the first material blue; levels 2 and above set translateTime to 2.5.
        if (CurLevel>=3)
        {
            translateTime = 2.5f;
        }
        else if (CurLevel >= 2)
        {
            anim.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].color = Color.blue;
            translateTime = 2.5f;
        }
    }
    public float GetMoveSpeed()
    {
        // With the default 5 seconds, a distance of 5 gives 1 unit per second; after a level-up to
        // 2.5 seconds it gives 2.
        return moveDistance / translateTime;
    }
}
