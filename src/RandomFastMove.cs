/*
 * Runs the bug-squashing round. Each direct child of this object is a group whose first four
 * children mark the corners of that group's roaming area, and every bug under that group receives
 * those four corner positions. All active bugs beneath this object are collected once and then
 * polled from Update. When every bug reports isDeath, the scene-change event fires a single time.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomFastMove : MonoBehaviour
{
    float oneSecCheckGap = 1f;

    List<RandomFastMoveItemCom> allItems = new List<RandomFastMoveItemCom>();

    public List<RandomFastMoveItemCom> items = new List<RandomFastMoveItemCom>();
    bool isInit;
    bool isFinish;

    List<Vector3> workerArea = new List<Vector3>();
    private float lastOneSecCheckTime;

    void Awake()
    {
        AddEvents();
        Init();
    }

    public void Init()
    {
        // Awake already calls Init, so this flag turns any later call into a no-op.
        if (isInit) return;
        isInit = true;
        allItems = new List<RandomFastMoveItemCom>(GetComponentsInChildren<RandomFastMoveItemCom>());
        for (int i = 0; i < transform.childCount; i++)
        {
            workerArea = new List<Vector3>();
            for (int k = 0; k < 4; k++)
            {
                // GetChild throws if a group has fewer than four children, and the first four
                // children must be the corner markers.
                workerArea.Add(transform.GetChild(i).GetChild(k).position);
            }
            items = new List<RandomFastMoveItemCom>(transform.GetChild(i).gameObject.GetComponentsInChildren<RandomFastMoveItemCom>());
            for (int j = 0; j < items.Count; j++)
            {
                items[j].Init(workerArea);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - lastOneSecCheckTime > oneSecCheckGap)
        {
            CheckFinish();
        }
    }

    void CheckFinish()
    {
        if (isFinish) return;
        bool isOver = true;
        for (int i = 0; i < allItems.Count; i++)
        {
            if (!allItems[i].isDeath)
            {
                isOver = false;
                break;
            }
        }
        // If no bugs were found, isOver stays true and the scene changes on the first check.
        if (isOver)
        {
            isFinish = true;
            EvtDispatcher.Trigger(Events.OnNeedChangeScene);
        }
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

    public void AddEvents()
    {
       
    }

    public void RemoveEvents()
    {
        
    }
}
