/*
 * Moves a balloon to its end point over 60 seconds. A click before then releases its first child
 * as a box. Reaching the end raises OnAddDropBalloon and removes the balloon.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropBalloonCom : MonoBehaviour, IClickable
{
    /// <summary>
    /// 气球停下的位置
    /// </summary>
    /// <param name="moveVec"></param>
    public void Init(Vector3 moveVec)
	{
        transform.DOLocalMove(moveVec, 60).OnComplete(() =>
        {
            OnMoveFinish();
        });
    }
    public void OnClick()
    {
        // Killing the move tween keeps its OnComplete from running, so OnMoveFinish does not also
        // raise the event.
        transform.DOKill();

        GameObject ItemObj = transform.GetChild(0).gameObject;
        // The child is detached before Destroy so the box outlives the balloon.
        ItemObj.transform.SetParent(transform.parent);
        ItemObj.GetComponent<DropBalloonBoxItemCom>().Init();
        Destroy(gameObject);
    }
	public void OnMoveFinish()
	{
        EvtDispatcher.Trigger(Events.OnAddDropBalloon);
        Destroy(gameObject);
    }
}
