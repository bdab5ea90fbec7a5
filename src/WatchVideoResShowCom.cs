/*
 * Floating badge over an ad bubble that shows the current world's base-box and package-box counts.
 * It hides itself through its CanvasGroup when both counts are empty. SetProgress binds it to a
 * target transform and a bubble id, and after that Update re-projects the target into UI space and
 * applies the scale each frame. OnPlayerEnter and OnPlayerExit events carrying the matching id run
 * coroutines that ease scaleAddIndex between 0.6 and 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoResShowCom : MonoBehaviour
{
    public CanvasGroup RootCanvas;
    public Text MilkCountText;
    public Text PackageCountText;
    
    public Vector3 realPos;
    private Vector3 cameraPos;
    private float startTime;
    private float scaleIndex = 1f;
    private float originScaleIndex = 1f;
    public bool changeScale = true;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish;
    private Camera cameraMain;
    private float maxCameraZoom = 30f;
    private float minCameraZoom = 8f;
    public int id;
    
    public void Awake()
    {
        playerCtrl = FindObjectOfType<BasePlayerCtrl>();
        EvtDispatcher.AddListener(Events.OnRefreshVideoResourcs, OnRefreshVideoResourcs);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        // The model must be fetched before RefreshResources reads it. Later refreshes come only
        // from OnRefreshVideoResourcs events for this id.
        adRewardModel = DataStatic.player.GetCurrentWorld().adRewardModel;
        RefreshResources();
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnRefreshVideoResourcs, OnRefreshVideoResourcs);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
    }

    void OnRefreshVideoResourcs(object[] args)
    {
        // id is 0 until SetProgress runs, so before then only events carrying 0 refresh this
        // badge.
        if ((int) args[0] == id)
        {
            RefreshResources();
        }
    }

    private void RefreshResources()
    {
        MilkCountText.text = adRewardModel.GetBaseBoxCount().ToString();
        PackageCountText.text = adRewardModel.GetPackageBoxCount().ToString();
        if (adRewardModel.GetBaseBoxCount() <= 0 && adRewardModel.GetPackageBoxCount() <= 0)
        {
            // Alpha is switched only from exactly 1 to 0 or from 0 to 1. Counts of 0 and 2 keep
            // the badge visible, while counts of 0 and 0 hide it.
            if (RootCanvas.alpha == 1)
            {
                RootCanvas.alpha = 0;
            }
        }
        else
        {
            if (RootCanvas.alpha == 0)
            {
                RootCanvas.alpha = 1;
            }
        }
    }

    void OnDestroyInfluence(object[] args)
    {
        if((int)args[0] == id && gameObject)
        {
            isFinish = true;
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 广告气泡周围太阳Sacle动态变化的实际插值参数
    /// </summary>
    private float scaleSpeed = 5f;
    /// <summary>
    /// Current size multiplier: 0.6 at rest, rising to 1 after an OnPlayerEnter for this id.
    /// </summary>
    private float scaleAddIndex = 0.6f;
    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;
    private BasePlayerCtrl playerCtrl;
    private ADRewardModel adRewardModel;

    void OnPlayerEnter(object[] args)
    {
        if ((int) args[0] == id)
        {
            if (exitCoroutine != null)
            {
                // Stopping the exit coroutine first keeps the two coroutines from pulling
                // scaleAddIndex in opposite directions.
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine =StartCoroutine(AddScaleAddIndex());
        }
    }

    /// <summary>
    /// Scale动态增加一定时间
    /// </summary>
    /// <returns></returns>
    IEnumerator AddScaleAddIndex()
    {
        // Grows by deltaTime times scaleSpeed each frame and clamps at 1. At 60 frames per second
        // that is about 0.083 per frame, so 0.6 reaches 1 in 5 frames.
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
    void OnPlayerExit(object[] args)
    {
        if ((int) args[0] == id)
        {
            if (enterCoroutine != null)
            {
                StopCoroutine(enterCoroutine);
            }
            exitCoroutine =StartCoroutine(RemoveScaleAddIndex());
        }
    }

    /// <summary>
    /// Scale动态减少到一定值停止
    /// </summary>
    /// <returns></returns>
    IEnumerator RemoveScaleAddIndex()
    {
        // Mirrors the growth loop and clamps at the rest value of 0.6.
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
    /// 设置进度条动画
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="ost"></param>
    /// <param name="bubbleId"></param>
    public void SetProgress(Transform trans, Vector3 ost, int bubbleId)
    {
        id = bubbleId;
        changeScale = true;
        // scaleIndex is never changed in this class, so it stays 1, and the badge scale is 0.6 at
        // rest and 1 at full growth.
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans, ost);
    }



    /// <summary>
    /// 设置跟随的目标与偏移
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="ost"></param>
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        this.offset = ost;
        ResetPos();
        cameraMain = Camera.main;
        ResetScale();
    }

    void Update()
    {
        if (!isFinish && changeScale)
        {
            ResetScale();
        }
        if (realPos != Vector3.zero )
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
        // Projects the target through the main camera into screen space and back through the UI
        // camera, so the badge sits over the target. A destroyed target leaves realPos at its last
        // value.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        this.transform.position = cameraPos;
    }
}
