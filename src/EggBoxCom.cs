/*
 * Egg box component that collects its children as slots and parents each added egg into the next
 * free one, tweening it to the slot's origin in 0.2 seconds. childCount is the next slot index,
 * and IsFull caps it at four.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 蛋盒
/// </summary>
public class EggBoxCom : BaseBoxCom
{
    public int childCount=0;
    
    private bool isInit = false;
    private List<Transform> trans = new List<Transform>();

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true;

        for (int i = 0; i < transform.childCount; i++)
        {
            trans.Add(transform.GetChild(i));
        }
        
        if (GetComponent<BoxCollider>() != null)
        {
            // With a BoxCollider the count starts at 4, so IsFull is already true and AddChild
            // adds nothing.
            childCount = 1+3;
        }
    }

    public void AddChild(GameObject go)
    {
        if (!isInit)
        {
            Init();
        }

        if (!IsFull())
        {
            go.transform.SetParent(trans[childCount]);
            go.transform.DOLocalMove(Vector3.zero, 0.2f);
            go.transform.DOLocalRotate(Vector3.zero, 0.2f);
            go.transform.DOScale(Vector3.one, 0.2f);
            childCount++;
        }
    }

    public bool IsFull()
    {
        return childCount >= 4;
    }

    public override BoxType GetBoxType()
    {
        return BoxType.Egg;
    }
}
