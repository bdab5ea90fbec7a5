/*
 * Shows a land unlock countdown as a UI widget that follows a world object on screen. SetProgress
 * reads the land's end time from the current world's land expand model, then places and scales the
 * widget. Update refreshes the time text and fill about once a second and re-projects the position
 * every frame. When the time runs out, or the land-finished event names this land, the widget
 * shrinks to zero over half a second and destroys itself.
 */
using DG.Tweening;
using EventUtils;
using UnityEngine;
using UnityEngine.UI;

public class CountDownContainerCom : MonoBehaviour
{
    /// <summary>
    /// Reference orthographic size: the widget keeps scale 1 when the main camera's size equals
    /// this value.
    /// </summary>
    private float maxCameraZoom = 15;
    private float minCameraZoom = 15;
    
    public Text timeTxt;
    public Image fillImg;
    public Button RewardBtn;
    public GameObject videoIcon;
    public bool changeScale = true;
    public Vector3 realPos;
    private Vector3 cameraPos;
    private float startTime;
    public Transform targetTrans;
    private Vector3 targetVec;
    public Vector3 offset;
    bool isFinish;
    bool isStart;
    
    private Camera cameraMain;
    public int CurLandIndex;
    private float checkGap = 1;
    private float lastCheckTime;

    public void Awake()
    {
        // Runs once at Awake so the video icon matches the current no-ad state before any change
        // event arrives.
        OnNoAdStateChange(null);
        RewardBtn.onClick.AddListener(OnClickReward);
        EvtDispatcher.AddListener(Events.OnShowLandCountDownFinish, OnShowLandCountDownFinish);
        EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnShowLandCountDownFinish, OnShowLandCountDownFinish);
        EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }
    private void OnClickReward()
    {
        Mgr.adMgr.ShowRewardAD("adremoveunlocktimer", "removetenminute", (isWatched) =>
        {
            if (isWatched)
            {
                // A watched ad moves the end time ten minutes earlier, writes it back to the model
                // and updates the local copy, so both the saved data and the next refresh see the
                // shorter countdown.
                var tempEnd = DataStatic.player.GetCurrentWorld().landExpandModel
                    .GetLandCountDownTime(CurLandIndex).AddMinutes(-10);
                DataStatic.player.GetCurrentWorld().landExpandModel.SetLandCountDownTime(CurLandIndex,
                    TimeUtils.GetDateTimeStr(tempEnd));
                endCountDownTime = tempEnd;
            }
        });
    }

    private System.DateTime endCountDownTime;
    
    public void SetProgress(Vector3 offset, Transform target,bool _changeScale,int index)
    {
        CurLandIndex = index;
        endCountDownTime =DataStatic.player.GetCurrentWorld().landExpandModel.GetLandCountDownTime(CurLandIndex);
        changeScale = _changeScale;
        SetPosAndDuration(target,offset);
    }

    public void SetPosAndDuration(Transform _trans, Vector3 ost)
    {
        targetTrans = _trans;
        offset = ost;
        startTime = Time.time;
        isStart = true;
        gameObject.SetActive(true);
        targetVec = targetTrans.position;
        ResetPos();
        cameraMain = Camera.main;
        ResetScale();
    }

    void Update()
    {
        if (isStart && !isFinish && Time.time - lastCheckTime > checkGap)
        {
            lastCheckTime = Time.time;
            RefreshLastSec();
        }
        // realPos stays zero until the first ResetPos, so tracking starts only after
        // SetPosAndDuration.
        if(realPos != Vector3.zero)
        {
            ResetPos();
        }
    }

    void OnShowLandCountDownFinish(object[] args)
    {
        var tempIndex = (int)args[0];
        // isFinish keeps this event and the timer path from both starting the shrink tween.
        if (CurLandIndex == tempIndex && !isFinish)
        {
            isFinish = true;
            if (gameObject)
            {
                transform.DOScale(0, 0.5f).OnComplete(() =>
                {
                    if (gameObject)
                    {
                        Destroy(gameObject);
                    }
                }
                );
            }
        }
    }

    void OnNoAdStateChange(object[] args)
    {
        videoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
    }
    
    void RefreshLastSec()
    {
        timeTxt.text = GetLastCountDownTimeStr();
        // Clamp01 keeps the fill between 0 and 1 even if the remaining time is longer than the
        // land's configured unlock duration.
        fillImg.fillAmount = Mathf.Clamp01(GetPercent());
        if (GetLastSec() <= 0)
        {
            isFinish = true;
            if (gameObject)
            {
                transform.DOScale(0, 0.5f).OnComplete(() =>
                    {
                        if (gameObject)
                        {
                            Destroy(gameObject);
                        }
                    }
                );
            }
        }
    }
    
    string GetLastCountDownTimeStr()
    {
        return TimeUtils.GetTimeStrExact(GetLastSec(), false);
    }

    float GetLastSec()
    {
        return Mathf.Max(0,(float)(endCountDownTime - System.DateTime.Now).TotalSeconds);
    }

    float GetPercent()
    {
        // Remaining share of the land's unlock time: 300 seconds left of 600 gives 0.5.
        return GetLastSec() / AppStatic.LandUnlockTimer[CurLandIndex];
    }

    void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            // Scale shrinks as the camera zooms out: an orthographic size of 30 gives 15 / 30 =
            // 0.5.
            transform.localScale = Vector3.one * (maxCameraZoom / cameraMain.orthographicSize);
        }
    }

    void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
            // Projects the world point through the main camera into screen space, then back into
            // the UI camera's world space, so the widget sits over the target.
            cameraPos = Camera.main.WorldToScreenPoint(realPos);
            cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
            transform.position = cameraPos;
        }
    }
}
