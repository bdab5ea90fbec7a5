/*
 * Places a finish marker over a world box in the UI layer, configured from a BoxNeedInfo.
 * SetProgress copies the id, scaling flag, base scale, target and offset, then positions and
 * scales the marker. Update re-projects the target through the main and UI cameras each frame. An
 * OnDestroyBubble event carrying the same id destroys the marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class FinishBoxShowCom : MonoBehaviour
{
    private BoxNeedInfo info;

    private float scaleIndex = 1;
    private float originScaleIndex = 1;

    public bool changeScale = true;
    //是否固定大小

    private float maxCameraZoom = 30f; // 假设摄像机的最大缩放值是30
    private float minCameraZoom = 8f;  // 假设摄像机的最小缩放值是8

    /// <summary>
    /// The grow and shrink coroutines keep this between about 0.6 and 1; the marker starts at 60%
    /// of scaleIndex.
    /// </summary>
    private float scaleAddIndex = 0.6f;
    //缩放添加系数


    public Vector3 realPos = Vector3.zero;
    private Vector3 cameraPos;
    private float startTime = 0;

    public Transform targetTrans = null;

    public Vector3 offset;
    //敏感区偏移位置

    private bool isFinish;

    private Camera cameraMain;


    public int id;

    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;

    public void Awake()
    {
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
    }
    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
    }

    private void OnDestroyInfluence(object[] args)
    {
        // args[0] must be a boxed int; it is compared with the id set in SetProgress.
        if (id == (int)args[0])
        {
            if (gameObject)
            {
                // isFinish stops rescaling but not repositioning, which Update gates only on
                // realPos.
                isFinish = true;
                Destroy(gameObject);
            }
        }
    }


    //player进入
    private void OnPlayerEnter(object[] args)
    {
        if (this.id == (int)args[0])
        {
            // Stopping the opposite coroutine keeps the two loops from changing scaleAddIndex in
            // opposite directions.
            if (exitCoroutine != null)
            {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }
    }

    //player退出
    private void OnPlayerExit(object[] args)
    {
        if (this.id == (int)args[0])
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }
            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
        }
    }

    //缩放添加系数
    private IEnumerator AddScaleAddIndex()
    {
        // Adds deltaTime per frame with no clamp, so from 0.6 it reaches 1 in about 0.4 seconds
        // and may stop slightly past it.
        while (scaleAddIndex < 1)
        {
            scaleAddIndex += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator RemoveScaleAddIndex()
    {
        while (scaleAddIndex > 0.6f)
        {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }



    public void SetProgress(BoxNeedInfo minfo)
    {
        info = minfo;
        id = info.Id;
        changeScale = info.ChangeScale;
        // For example, with info.ScaleIndex 1.5 the marker starts at 1.5 × 0.6 = 0.9 scale.
        scaleIndex = info.ScaleIndex;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(info.Target, info.Offset);
    }

    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;

        gameObject.SetActive(true);
        ResetPos();

        cameraMain = Camera.main;
        ResetScale();
    }

    private void Update()
    {
        if (!isFinish)
        {
            if (changeScale)
            {
                ResetScale();
            }
        }
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }

    private void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            transform.localScale = Vector3.one * scaleIndex* scaleAddIndex;
        }

    }

    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }

        Camera cam = Camera.main;
        // WorldToScreenPoint keeps the main camera's depth in z, and the UI camera's
        // ScreenToWorldPoint uses it as the distance, so the marker lands over the target as seen
        // on screen.
        cameraPos = cam.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
