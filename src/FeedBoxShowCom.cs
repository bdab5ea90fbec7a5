/*
 * Shows a feed-level bar over a world box, configured from a BoxNeedInfo and keyed by its id.
 * SetProgress copies the id, scaling flag, base scale, target and offset, then places the bar.
 * Update keeps the bar over the target through the main and UI cameras. OnChangeFeedBoxNeed events
 * for this id set the fill and its colour, whether the bar shows at all, and the two warning
 * icons. OnAddFeedBox can raise the warning icon on any bar whose fill is low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class FeedBoxShowCom : MonoBehaviour
{
    public GameObject Root;
    public Image fillBg;
    public Image dangerIcon;
    public Image dangerMaxIcon;

    private BoxNeedInfo info;

    private float scaleIndex = 1;
    private float originScaleIndex = 1;

    public bool changeScale = true;
    //是否固定大小

    private float maxCameraZoom = 30f; // 假设摄像机的最大缩放值是30
    private float minCameraZoom = 8f;  // 假设摄像机的最小缩放值是8

    private float scaleAddIndex = 0.6f;
    //缩放添加系数

    private float curFill = 1;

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
        EvtDispatcher.AddListener(Events.OnAddFeedBox, OnAddFeedBox);
        EvtDispatcher.AddListener(Events.OnChangeFeedBoxNeed, OnChangeFeedBoxNeed);
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
    }
    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnAddFeedBox, OnAddFeedBox);
        EvtDispatcher.RemoveListener(Events.OnChangeFeedBoxNeed, OnChangeFeedBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
    }

    /// <summary>
    /// There is no id check here: every bar with a fill at or below 0.7 shows its warning icon when
    /// any box is added.
    /// </summary>
    private void OnAddFeedBox(object[] args)
    {
        if(curFill <= 0.7f)
        {
            dangerIcon.gameObject.SetActive(true);
        }
    }
    private void OnChangeFeedBoxNeed(object[] args)
    {
        // This is read before the id check, so every OnChangeFeedBoxNeed event must carry at least
        // three args: args[1] must be a boxed float (a boxed double fails the cast) and args[2] a
        // bool.
        bool isOk = (bool)args[2];
        if (this.id == (int)args[0])
        {
            float fill = (float)(args[1]);
            curFill = fill;
            // && binds tighter than ||, so the bar hides at a fill of 1 or more when isOk, or 0.75
            // or more when not; for example, a fill of 0.8 hides it when isOk is false but shows
            // it when isOk is true.
            if (curFill >= 1 && isOk || curFill >= 0.75 && !isOk)
            {
                Root.gameObject.SetActive(false);
            }
            else
            {
                Root.gameObject.SetActive(true);
            }
            // Fill can fall below 0 or exceed 1, so it is clamped for display while the raw value
            // still drives the icons.
            fillBg.fillAmount = Mathf.Clamp01(curFill);
            fillBg.color = curFill > 0.2f ? new Color(56f / 255, 146f / 255, 1) : Color.red;
            // Between 0.2 and 0.7 the warning icon keeps its previous state, which OnAddFeedBox
            // may have turned on.
            if (curFill > 0.7f)
            {
                dangerIcon.gameObject.SetActive(false);
            }
            else if(curFill <= 0.2f)
            {
                dangerIcon.gameObject.SetActive(true);
            }
            // The max-danger icon shows only once the fill reaches 0 or less.
            dangerMaxIcon.gameObject.SetActive(curFill <= 0);
        }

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


    //player进入
    private void OnPlayerEnter(object[] args)
    {
        if (this.id == (int)args[0])
        {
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
        // Steps by deltaTime with no clamp, so from 0.6 it takes about 0.4 seconds and can end
        // slightly above 1; the shrink loop can likewise end slightly below 0.6.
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
    /// info.Id becomes the id every handler matches against, so this must run before the box's
    /// events arrive.
    /// </summary>
    public void SetProgress(BoxNeedInfo minfo)
    {
        info = minfo;
        id = info.Id;
        changeScale = info.ChangeScale;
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
        // Following sits outside the isFinish check and depends only on realPos being non-zero.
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
        cameraPos = cam.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
