/*
 * Switches this spot between three TV variants when an OnChooseTV event arrives. Start makes the
 * BoxCollider a trigger and registers the handler, and OnDestroy removes it. The handler puffs
 * smoke, grows the children of the chosen group and hides the other two groups at once.
 */
using DG.Tweening;
using UnityEngine;

public class TVTestCom : MonoBehaviour
{
    public int index = 1;
    public Transform TV1;
    public Transform TV2;
    public Transform TV3;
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
        EvtDispatcher.AddListener(Events.OnChooseTV, OnChooseTV);
    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChooseTV, OnChooseTV);
    }

    void OnChooseTV(params object[] args)
    {
        // args[0] must be a boxed int. index records it even when it is not 1, 2 or 3.
        int ind = (int)args[0];
        index = ind;
        CreatBuildSmoke(transform.position);
        // Values 1 to 3 pick TV1 to TV3. The chosen group's children tween from their current
        // scale to one over a second with an overshoot, while the other groups snap to zero. Any
        // other value changes nothing but index and the smoke.
        switch (ind)
        {
            case 1:
                for (int i = 0; i < TV1.childCount; i++)
                {
                    TV1.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
                }
                for (int i = 0; i < TV2.childCount; i++)
                {
                    TV2.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < TV3.childCount; i++)
                {
                    TV3.GetChild(i).transform.localScale = Vector3.zero;
                }
                break;
            case 2:
                for (int i = 0; i < TV1.childCount; i++)
                {
                    TV1.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < TV2.childCount; i++)
                {
                    TV2.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
                }
                for (int i = 0; i < TV3.childCount; i++)
                {
                    TV3.GetChild(i).transform.localScale = Vector3.zero;
                }
                break;
            case 3:
                for (int i = 0; i < TV1.childCount; i++)
                {
                    TV1.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < TV2.childCount; i++)
                {
                    TV2.GetChild(i).transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < TV3.childCount; i++)
                {
                    TV3.GetChild(i).DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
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
