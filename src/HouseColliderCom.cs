/*
 * Hides door1 when FurnitureRecycle is chosen as work, listening on EvtDispatcher from Awake until
 * OnDestroy removes the handler.
 */
using UnityEngine;

public class HouseColliderCom : MonoBehaviour
{
    public GameObject door1;


    void Awake()
    {
        AddEvents();
    }
    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChooseWork, OnChooseWork);
    }

    private void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChooseWork, OnChooseWork);

    }

    private void OnChooseWork(object[] args)
    {
        // The first event argument must be a WorkItemState; any other work choice leaves the door
        // untouched.
        WorkItemState state = (WorkItemState)args[0];
        if (state == WorkItemState.FurnitureRecycle)
        {
            door1.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

}
