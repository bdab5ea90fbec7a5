/*
 * Switches this spot between three table variants when an OnChooseTable event arrives. Start makes
 * the BoxCollider a trigger and registers the handler, and OnDestroy removes it. The handler puffs
 * smoke, grows the children of the chosen group and hides the other two groups at once.
 */
using DG.Tweening;
using UnityEngine;

public class TableTestCom : MonoBehaviour
{
    public int index = 1;
    public Transform Table1;
    public Transform Table2;
    public Transform Table3;
    public BoxCollider triggerCollider;
    void Start()
    {
        // The collider on this object replaces any one assigned in the inspector, and it is always
        // made a trigger.
        triggerCollider = GetComponent<BoxCollider>();
        triggerCollider.isTrigger = true;
        AddEvents();
    }
    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChooseTable, OnChooseTable);
    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChooseTable, OnChooseTable);
    }

    void OnChooseTable(params object[] args)
    {
        // args[0] must be a boxed int. index records it even when it is not 1, 2 or 3.
        int ind = (int)args[0];
        index = ind;
        CreatBuildSmoke(transform.position);
        // Values 1 to 3 pick Table1 to Table3. The chosen group's children tween from their
        // current scale to one over a second with an overshoot, while the other groups snap to
        // zero. Any other value changes nothing but index and the smoke.
        switch (ind)
        {
            case 1:
                for (int i = 0; i < Table1.childCount; i++)
                {
                    Table1.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
                }
                for (int i = 0; i < Table2.childCount; i++)
                {
                    Table2.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < Table3.childCount; i++)
                {
                    Table3.GetChild(i).transform.localScale = Vector3.zero;
                }
                break;
            case 2:
                for (int i = 0; i < Table1.childCount; i++)
                {
                    Table1.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < Table2.childCount; i++)
                {
                    Table2.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
                }
                for (int i = 0; i < Table3.childCount; i++)
                {
                    Table3.GetChild(i).transform.localScale = Vector3.zero;
                }
                break;
            case 3:
                for (int i = 0; i < Table1.childCount; i++)
                {
                    Table1.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < Table2.childCount; i++)
                {
                    Table2.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < Table3.childCount; i++)
                {
                    Table3.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
                }
                break;
        }
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    public void CreatBuildSmoke(Vector3 pos)
    {
        // The smoke appears one unit above pos at three times its scale, and only once the game is
        // initialised.
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("BuildSmoke1", new Vector3(pos.x, pos.y + 1, pos.z), true, 2f).transform.localScale = Vector3.one * 3;

        }
    }
}
