/*
 * A screen-space marker pinned to a world position. Each frame it converts that position through
 * the main camera to screen coordinates, then through the UI camera back to world coordinates. The
 * OnChangePackageFull event shows or hides its root. SetPosAndDuration attaches the marker to a
 * target Transform plus an offset, activates it, and caches the main camera. Its scale is
 * scaleIndex times scaleAddIndex. The enter and exit coroutines move scaleAddIndex toward 1 or
 * down to 0.6 at one unit per second of scaled time. SetProgress is the variant that freezes the
 * scale.
 */
using UnityEngine;
using System.Collections.Generic;
using ExcelConfig;
using UnityEngine.UI;
using System.Collections;

public class PackageFullShowCom : MonoBehaviour {
    public GameObject root;
    private float scaleIndex = 1;
    private float originScaleIndex = 1;
    public bool changeScale = true;
    private BoxNeedInfo info;
    public Vector3 realPos;
    private Vector3 cameraPos;
    private float maxCameraZoom = 30;
    private float minCameraZoom = 8;
    private float startTime;
    private float scaleAddIndex = 1;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish = false;
    private float curFill = 1;
    private Camera cameraMain;
    public int id;
    public void Awake()
    {
        EvtDispatcher.AddListener(Events.OnChangePackageFull, OnChangePackageFull);
    }
    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChangePackageFull, OnChangePackageFull);
    }
    private void OnChangePackageFull(object[] args)
    {
        // Only root is toggled, so this component keeps running Update and following its target
        // while the marker is hidden.
        root.SetActive((bool)args[0]);
    }
    private void OnDestroyInfluence(object[] args)
    {
        // Marks the marker finished so Update stops rescaling, then destroys it. This only happens
        // when the event's first argument equals this marker's id.
        if((int)args[0] == id && gameObject)
        {
            isFinish = true;
            if(gameObject)
                Destroy(gameObject);
        }        
    }    

    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;
    private void OnPlayerEnter(object[] args)
    {
        if ((int)args[0] == id)
        {
            // Stops a running shrink before the grow starts, so the two coroutines never change
            // scaleAddIndex at the same time.
            if(exitCoroutine !=null)
            {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }
    }

    private void OnPlayerExit(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }
            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
        }
    }

    private IEnumerator AddScaleAddIndex()
    {
        // Stops once the value reaches at least 1, so it can slightly overshoot. For example, 0.99
        // plus a deltaTime of 0.02 gives 1.01. Growing from 0.6 takes about 0.4 seconds.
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
    /// <summary>
    /// Freezes the current scale by turning changeScale off, then places the marker. Update stops
    /// calling ResetScale after this, so coroutine changes to scaleAddIndex no longer show.
    /// </summary>
    public void SetProgress(Transform trans,Vector3 ost)
    {
        //容器满了设置不再更改大小，避免被遮挡
        changeScale = false;
        //继承上一个size，衔接更顺滑
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans,ost);
    }
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        cameraMain = Camera.main;
        // Because cameraMain is set just before this call, ResetScale takes effect from here on.
        // Before the first SetPosAndDuration call, ResetScale does nothing.
        ResetScale();
    }
    private void Update()
    {
        if(!isFinish)
        {
            if (changeScale)
            {
                ResetScale();
            }
        }
        //更新位置
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }
    private void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
        }
    }
    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        // The world point is projected to screen pixels through Camera.main and then unprojected
        // through the UI camera. This keeps the marker over the target as the main camera moves.
        // The depth from the first projection is carried into the second.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
