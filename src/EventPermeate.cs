/*
 * Forwards pointer down, up and click events from this UI element to one chosen target underneath
 * it: it raycasts at the pointer and invokes the handler on the target if the target was hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
/// <summary>
/// 界面穿透响应
/// </summary>
public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private GameObject target = null;
    //穿透目标
    public void SetTarget(GameObject t) { target = t; }

    //按下
    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    //抬起
    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    //响应事件穿透
    public void PassEvent<T>(PointerEventData data,ExecuteEvents.EventFunction<T> function)
        where T: IEventSystemHandler
    {
        // Only the first hit that is the target receives the event; if the target is not under the
        // pointer, nothing is forwarded.
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, list);
        for(int i=0;i<list.Count;i++)
        {
            if (target == list[i].gameObject)
            {
                ExecuteEvents.Execute(list[i].gameObject, data, function);
                return;
            }
        }
    }
}
