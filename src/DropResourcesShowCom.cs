/*
 * Floats a resource marker over a world object in the UI layer and reacts to dispatcher events
 * keyed by a bubble id. SetProgress sets the id, picks which resource child to show and places the
 * marker. After that, Update re-projects the target's position through the main and UI cameras and
 * applies the scale. Events whose args[0] matches the id update the count, swap the icon for the
 * number, grow or shrink the marker as the player enters or leaves, or destroy it. The enter and
 * exit coroutines share scaleAddIndex, so each one stops the other before it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropResourcesShowCom : MonoBehaviour
{

    /// <summary>
    /// Base scale factor, multiplied by scaleAddIndex in ResetScale.
    /// </summary>
    private float scaleIndex = 1;
    private float originScaleIndex = 1;

    public bool changeScale = true;
    //是否固定大小

    private float scaleSpeed = 5;
    private float maxCameraZoom = 30f; // 假设摄像机的最大缩放值是30
    private float minCameraZoom = 8f;  // 假设摄像机的最小缩放值是8

    public Transform ResourcesTip;
    public Transform ResourcesTrans;
    public CanvasGroup iconCanvasGroup;
    public CanvasGroup numCanvasGroup;

    /// <summary>
    /// Extra scale factor that the enter and exit coroutines keep between 0.6 and 1; because it
    /// starts at 0.6, the marker begins at 60% of scaleIndex.
    /// </summary>
    private float scaleAddIndex = 0.6f;
    //缩放添加系数

    public Text CountText;


    /// <summary>
    /// World point the marker tracks; Update skips repositioning while this equals Vector3.zero, so
    /// a target plus offset landing exactly on the origin is not followed.
    /// </summary>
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

    private BasePlayerCtrl playerCtrl;

    /// <summary>
    /// Starts with the icon visible and the number hidden; OnDestroy removes these listeners so the
    /// dispatcher does not call into a destroyed object.
    /// </summary>
    public void Awake()
    {
        playerCtrl = FindObjectOfType<BasePlayerCtrl>();

        iconCanvasGroup.alpha = 1;
        numCanvasGroup.alpha = 0;

        EvtDispatcher.AddListener(Events.OnRefreshDropResourcs, OnRefreshDropResourcs);
        EvtDispatcher.AddListener(Events.OnGetDropResourcs, OnGetDropResourcs);
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
    }
    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnRefreshDropResourcs, OnRefreshDropResourcs);
        EvtDispatcher.RemoveListener(Events.OnGetDropResourcs, OnGetDropResourcs);
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
    }
    /// <summary>
    /// args[0] is the bubble id to match and args[1] is a boxed int shown as the count; events for
    /// other ids are ignored.
    /// </summary>
    private void OnRefreshDropResourcs(object[] args)
    {
        if (this.id == (int)args[0])
        {
            int id = ((int)args[1]);
            CountText.text = id.ToString();
        }
    }

    private void OnGetDropResourcs(object[] args)
    {
        if (this.id == (int)args[0])
        {
            // Once the resource is collected, the icon is hidden and the count takes its place.
            iconCanvasGroup.alpha = 0;
            numCanvasGroup.alpha = 1;

            int id = ((int)args[1]);
            CountText.text = id.ToString();
        }
    }

    private void OnDestroyInfluence(object[] args)
    {
        if (id == (int)args[0])
        {
            if (gameObject)
            {
                // Setting isFinish first stops Update from rescaling while the destroy is pending.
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
            // Stopping the opposite coroutine keeps two loops from pushing scaleAddIndex in
            // opposite directions at once.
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
        // Rises at scaleSpeed (5) per second and clamps at 1; from 0.6 at about 60 fps each step
        // adds roughly 0.083, so it reaches 1 in about five frames.
        while (scaleAddIndex < 1)
        {
            scaleAddIndex += Time.deltaTime * scaleSpeed;
            if (scaleAddIndex > 1)
            {
                scaleAddIndex = 1;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator RemoveScaleAddIndex()
    {
        // Mirror of the grow loop: falls at the same rate and clamps at the 0.6 floor.
        while (scaleAddIndex > 0.6f)
        {
            scaleAddIndex -= Time.deltaTime * scaleSpeed;
            if (scaleAddIndex < 0.6f)
            {
                scaleAddIndex = 0.6f;
            }
            yield return new WaitForEndOfFrame();
        }
    }



    /// <summary>
    /// Sets the id that every event handler compares against and re-enables scaling, then places
    /// the marker and picks its resource type.
    /// </summary>
    public void SetProgress(Transform trans, Vector3 ost, int bubbleId, int type)
    {
        id = bubbleId;
        changeScale = true;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans, ost);

        SetType(type);
    }

    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;

        // The object is activated before the first placement; cameraMain is assigned before
        // ResetScale because ResetScale does nothing while it is unset.
        gameObject.SetActive(true);
        ResetPos();

        cameraMain = Camera.main;
        ResetScale();
    }

    /// <summary>
    /// type is used as a child index under both ResourcesTip and ResourcesTrans, so it must be in
    /// range for both; other children are hidden only under ResourcesTip.
    /// </summary>
    private void SetType(int type)
    {
        for (int i = 0;i < ResourcesTip.childCount; i++)
        {
            ResourcesTip.GetChild(i).gameObject.SetActive(false);
        }
        ResourcesTip.GetChild(type).gameObject.SetActive(true);
        ResourcesTrans.GetChild(type).gameObject.SetActive(true);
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
            // With scaleIndex 1 and scaleAddIndex 0.6 the marker is drawn at 0.6 scale; after the
            // player enters, it reaches 1.
            transform.localScale = Vector3.one * scaleIndex* scaleAddIndex;
        }

    }

    /// <summary>
    /// If targetTrans is null, the last realPos is reused.
    /// </summary>
    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }

        Camera cam = Camera.main;
        // The screen point's z keeps the depth from the main camera, and the UI camera uses it as
        // the distance when converting back, so the marker lands over the world target as seen on
        // screen.
        cameraPos = cam.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
