/*
 * Hides its game object the first time an OnGetBaseBox event fires and then stops listening;
 * destroying the object also removes the listener.
 */
using UnityEngine;

public class StartGuideArrowCom : MonoBehaviour
{
    void Awake()
    {
        AddEvents();
    }

    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnGetBaseBox, OnGetEgg);
    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnGetBaseBox, OnGetEgg);
    }

    void OnGetEgg(object[] args)
    {
        gameObject.SetActive(false);

        RemoveEvents();
    }

    void OnDestroy()
    {
        RemoveEvents();
    }
}
