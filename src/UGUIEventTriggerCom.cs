/*
 * Forwards the EventSystem's pointer click, down, enter, exit and up events on this UI object to
 * optional parameterless actions. Each handler ignores the event data and calls its action only
 * when one is assigned. Subscribing with += keeps other subscribers, while plain assignment
 * replaces them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's EventSystem only routes these events to the object when a raycast-target graphic or
/// collider on it receives the pointer.
/// </summary>
public class UGUIEventTriggerCom : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public System.Action onPointerDown;
    public System.Action onPointerClick;
    public System.Action onPointerEnter;
    public System.Action onPointerExit;
    public System.Action onPointerUp;

    public void OnPointerClick(PointerEventData d)
    {
        if (onPointerClick != null)
            onPointerClick();
    }

    public void OnPointerDown(PointerEventData d)
    {
        if (onPointerDown != null)
            onPointerDown();
    }

    public void OnPointerEnter(PointerEventData d)
    {
        if (onPointerEnter != null)
            onPointerEnter();
    }

    public void OnPointerExit(PointerEventData d)
    {
        if (onPointerExit != null)
            onPointerExit();
    }

    public void OnPointerUp(PointerEventData d)
    {
        if (onPointerUp != null)
            onPointerUp();
    }
}
