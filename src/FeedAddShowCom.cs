/*
 * Shows a floating feed-gain label over a world object for a set duration. SetProgress stores the
 * target, offset and duration and places the label over the target through the main and UI
 * cameras. It then tweens Root's local Y to MoveTrans's local Y over the duration, and the object
 * destroys itself when the tween completes. Until then, Update keeps the label over the target and
 * reapplies the scale when changeScale is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class FeedAddShowCom : MonoBehaviour
{
    public GameObject Root;
    public Transform MoveTrans;

    private float scaleIndex = 1;
    private float originScaleIndex = 1;

    public Vector3 realPos = Vector3.zero;
    public float duration = 0;
    private Vector3 cameraPos;
    private float startTime = 0;

    public Transform targetTrans = null;

    public Vector3 offset;
    //敏感区偏移位置

    public bool changeScale = false;

    private bool isFinish;

    private Camera cameraMain;
    private float maxCameraZoom = 30f; // 假设摄像机的最大缩放值是30
    private float minCameraZoom = 8f;  // 假设摄像机的最小缩放值是8

    public int id;

    private float scaleAddIndex = 1f;
    //缩放添加系数

    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;

    public void Awake()
    {
  
    }
    void OnDestroy()
    {
     }

    private void OnDestroyInfluence(object[] args)
    {
        if (id == (int)args[0])
        {
            if (gameObject)
            {
                isFinish = true;
                Destroy(gameObject);
            }
        }
    }

    private float curFill = 1;

    /// <summary>
    /// Takes the offset before the target, the reverse of SetPosAndDuration's parameter order.
    /// </summary>
    public void SetProgress(Vector3 offset,Transform target,float dur)
    {
        originScaleIndex = scaleIndex;
        SetPosAndDuration(target, offset,dur);
    }

    public void SetPosAndDuration(Transform trans, Vector3 ost,float dur)
    {

        targetTrans = trans;
        offset = ost;
        duration = dur;
        startTime = 0;
        gameObject.SetActive(true);
        ResetPos();


        cameraMain = Camera.main;
        ResetScale();

        // The tween's end height is read from MoveTrans once, when the tween starts.
        Root.transform.DOLocalMoveY(MoveTrans.localPosition.y, duration)
            .OnComplete(() =>
            {
                // isFinish stops Update from moving the label before the destroy takes effect; the
                // gameObject check skips destroying an object that is already gone.
                isFinish = true;
                if (gameObject)
                {
                    Destroy(gameObject);
                }

            });
    }

    private void Update()
    {
        // Both scaling and following stop once isFinish is set.
        if (!isFinish)
        {

            if (changeScale)
            {
                ResetScale();
            }
            if (realPos != Vector3.zero)
            {
                ResetPos();
            }
        }
    }

    private void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            // scaleAddIndex stays at 1 here, so the scale equals scaleIndex.
            transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
        }
    }

    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }

        Camera cam = Camera.main;
        cameraPos = cam.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
