/*
 * Shows a screen-space bubble that follows a world target and lists how many of each of eight
 * resources are still needed, with a fill bar and an optional icon. SetProgress must be called
 * first: it stores the starting total, id and scale settings, places and activates the bubble, and
 * then fills the slots through OpenBox. After that, dispatcher events whose id matches this
 * bubble's id refresh the slots, destroy the bubble, or start coroutines that grow or shrink it.
 * Each frame, Update reapplies the scale and re-projects the target position into the UI camera's
 * space.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class StatueResourcesShowCom : MonoBehaviour
{
    /// <summary>
    /// Set only by SetProgress; OpenBox and RefreshProgress use their own parameter, not this
    /// field.
    /// </summary>
    BoxNeedInfo info;
    [Header("进度图")]
    public Image ProgressImg;
    [Header("牛奶")]
    public GameObject MilkBox;
    public Text MilkText;
    public GameObject MilkFinishImg;
    [Header("包")]
    public GameObject PackageBox;
    public Text PackageText;
    public GameObject PackageFinishImg;
    [Header("猫粮")]
    public GameObject FeedBox;
    public Text FeedText;
    public GameObject FeedFinishImg;
    [Header("奶酪")]
    public GameObject CheeseBox;
    public Text CheeseText;
    public GameObject CheeseFinishImg;
    [Header("钱")]
    public GameObject MoneyBox;
    public Text MoneyText;
    public GameObject MoneyFinishImg;
    [Header("鸡蛋")]
    public GameObject EggBox;
    public Text EggText;
    public GameObject EggFinishImg;
    [Header("蛋糕")]
    public GameObject CakeBox;
    public Text CakeText;
    public GameObject CakeFinishImg;
    [Header("鱼")]
    public GameObject FishBox;
    public Text FishText;
    public GameObject FishFinishImg;
    /// <summary>
    /// Its children are icons selected by a 1-based MachiemIndex, so index 1 shows child 0.
    /// </summary>
    public GameObject MachiemRoot;

    /// <summary>
    /// Update repositions only once this is non-zero, so a bubble with no target and no preset
    /// point stays where it was placed.
    /// </summary>
    public Vector3 realPos;
    Vector3 cameraPos;
    float scaleIndex = 1f;//缩放倍率
    float originScaleIndex = 1f;//初始缩放倍数
    float startTime;//开始捕捉时间
    public bool changeScale = true;//初始完成后是否强制更新缩放值（当镜头缩放时）
    public Transform targetTrans;
    public Vector3 offset;
    bool isFinish;
    float maxCameraZoom = 30f;
    float minCameraZoom = 8f;
    Camera cameraMain;
    /// <summary>
    /// Compared against the id carried in every dispatcher event; SetProgress overwrites it from
    /// info.Id.
    /// </summary>
    public int id;
    /// <summary>
    /// Each player handler stops the opposite coroutine before starting its own, so grow and shrink
    /// do not fight over scaleAddIndex.
    /// </summary>
    Coroutine enterCoroutine, exitCoroutine;
    /// <summary>
    /// Extra scale multiplier that moves between 0.6 when the player is away and about 1 when the
    /// player is near.
    /// </summary>
    float scaleAddIndex = 0.6f;
    /// <summary>
    /// Denominator for the fill bar, taken from the count passed to SetProgress.
    /// </summary>
    int TotalCount;

    /// <summary>
    /// Listeners added here are removed in OnDestroy; every handler ignores events whose id differs
    /// from this bubble's id.
    /// </summary>
    public void Awake()
    {
        EvtDispatcher.AddListener(Events.OnChangeBoxNeed, OnChangeBoxNeed);
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeBoxNeed, OnChangeBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
    }

    /// <summary>
    /// args[0] must be a BoxNeedInfo. The local variable hides the field, so the field keeps the
    /// value from SetProgress.
    /// </summary>
    void OnChangeBoxNeed(params object[] args)
    {
        BoxNeedInfo info = (BoxNeedInfo)args[0];
        if (info.Id == id)
            OpenBox(info);
    }

    /// <summary>
    /// args[0] must be an int id. isFinish stops Update from rescaling during the rest of the
    /// frame, because Unity destroys the object only at the end of that frame.
    /// </summary>
    void OnDestroyInfluence(params object[] args)
    {
        if ((int)args[0] == id && gameObject)
        {
            isFinish = true;
            if (gameObject)
                Destroy(gameObject);

        }
    }

    void OnPlayerEnter(params object[] args)
    {
        if ((int)args[0] == id)
        {
            if (exitCoroutine != null)
                StopCoroutine(exitCoroutine);
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }
    }

    void OnPlayerExit(params object[] args)
    {
        if ((int)args[0] == id)
        {
            if (enterCoroutine != null)
                StopCoroutine(enterCoroutine);
            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
        }
    }

    /// <summary>
    /// Adds the frame time every frame until the value reaches 1. Starting from 0.6 this takes
    /// about 0.4 seconds, and the last step can pass slightly above 1.
    /// </summary>
    IEnumerator AddScaleAddIndex()
    {
        while (scaleAddIndex < 1)
        {
            scaleAddIndex += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Mirror of the grow coroutine: subtracts frame time until the value is at or below 0.6,
    /// possibly overshooting a little.
    /// </summary>
    IEnumerator RemoveScaleAddIndex()
    {
        while (scaleAddIndex > 0.6f)
        {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The order matters: scale settings are stored before SetPosAndDuration applies them, and the
    /// bubble is active and placed before OpenBox fills the slots and the fill bar. count is the
    /// total needed at the start.
    /// </summary>
    public void SetProgress(int count,BoxNeedInfo minfo)
    {
        TotalCount = count;
        info = minfo;
        id = info.Id;
        changeScale = info.ChangeScale;
        scaleIndex = info.ScaleIndex;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(info.Target, info.Offset);
        OpenBox(info);
    }

    /// <summary>
    /// cameraMain is assigned before ResetScale because ResetScale does nothing while it is unset.
    /// ResetPos reads Camera.main directly, so it can run first.
    /// </summary>
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        cameraMain = Camera.main;
        ResetScale();
    }

    /// <summary>
    /// All eight counts are summed whether or not their slot is shown. Fill is 1 minus remaining
    /// over TotalCount, clamped to 0..1; for example, 5 remaining of 20 gives 0.75.
    /// </summary>
    public void RefreshProgress(BoxNeedInfo info)
    {
        int all = info.BaseCount + info.PackageCount + info.FeedCount + info.CheeseCount + info.MoneyCount 
            + info.EggCount + info.CakeCount + info.FishCount;
        float p = Mathf.Clamp01(1 - ((float)all / (float)TotalCount));
        ProgressImg.fillAmount = p;
    }

    /// <summary>
    /// Each resource follows the same pattern. It is shown when its flag is set and its count is at
    /// least 0: a positive count shows the number, and a count of 0 hides the number and shows the
    /// finish image. Otherwise the box and its finish image are hidden.
    /// </summary>
    public void OpenBox(BoxNeedInfo info)
    {
        if (info.Base && info.BaseCount >= 0)
        {
            // Re-enables the text when the box first appears, because a count of 0 may have hidden
            // it earlier.
            if (!MilkBox.activeSelf)
            {
                MilkText.gameObject.SetActive(true);
                MilkBox.SetActive(true);
            }
            MilkText.text = info.BaseCount.ToString();
            MilkText.gameObject.SetActive(info.BaseCount > 0);
            MilkFinishImg.SetActive(info.BaseCount == 0);
        }
        else
        {
            if (MilkBox.activeSelf)
            {
                MilkFinishImg.SetActive(false);
                MilkBox.SetActive(false);
            }
        }

        if (info.Package && info.PackageCount >= 0)
        {
            if (!PackageBox.activeSelf)
            {
                PackageText.gameObject.SetActive(true);
                PackageBox.SetActive(true);
            }
            PackageText.text = info.PackageCount.ToString();
            PackageText.gameObject.SetActive(info.PackageCount > 0);
            PackageFinishImg.SetActive(info.PackageCount == 0);
        }
        else
        {
            if (PackageBox.activeSelf)
            {
                PackageFinishImg.SetActive(false);
                PackageBox.SetActive(false);
            }
        }

        if (info.Feed && info.FeedCount >= 0)
        {
            if (!FeedBox.activeSelf)
            {
                FeedText.gameObject.SetActive(true);
                FeedBox.SetActive(true);
            }
            FeedText.text = info.FeedCount.ToString();
            FeedText.gameObject.SetActive(info.FeedCount > 0);
            FeedFinishImg.SetActive(info.FeedCount == 0);
        }
        else
        {
            if (FeedBox.activeSelf)
            {
                FeedFinishImg.SetActive(false);
                FeedBox.SetActive(false);
            }
        }

        if (info.Cheese && info.CheeseCount >= 0)
        {
            if (!CheeseBox.activeSelf)
            {
                CheeseText.gameObject.SetActive(true);
                CheeseBox.SetActive(true);
            }
            CheeseText.text = info.CheeseCount.ToString();
            CheeseText.gameObject.SetActive(info.CheeseCount > 0);
            CheeseFinishImg.SetActive(info.CheeseCount == 0);
        }
        else
        {
            if (CheeseBox.activeSelf)
            {
                CheeseFinishImg.SetActive(false);
                CheeseBox.SetActive(false);
            }
        }

        if (info.Money && info.MoneyCount >= 0)
        {
            if (!MoneyBox.activeSelf)
            {
                MoneyText.gameObject.SetActive(true);
                MoneyBox.SetActive(true);
            }
            // Money goes through GetNumStr, while the other counts use plain ToString.
            MoneyText.text = PririTo.StringUtils.GetNumStr(info.MoneyCount);
            MoneyText.gameObject.SetActive(info.MoneyCount > 0);
            MoneyFinishImg.SetActive(info.MoneyCount == 0);
        }
        else
        {
            if (MoneyBox.activeSelf)
            {
                MoneyFinishImg.SetActive(false);
                MoneyBox.SetActive(false);
            }
        }

        if (info.Egg && info.EggCount >= 0)
        {
            if (!EggBox.activeSelf)
            {
                EggText.gameObject.SetActive(true);
                EggBox.SetActive(true);
            }
            EggText.text = info.EggCount.ToString();
            EggText.gameObject.SetActive(info.EggCount > 0);
            EggFinishImg.SetActive(info.EggCount == 0);
        }
        else
        {
            if (EggBox.activeSelf)
            {
                EggFinishImg.SetActive(false);
                EggBox.SetActive(false);
            }
        }

        if (info.Cake && info.CakeCount >= 0)
        {
            if (!CakeBox.activeSelf)
            {
                CakeText.gameObject.SetActive(true);
                CakeBox.SetActive(true);
            }
            CakeText.text = info.CakeCount.ToString();
            CakeText.gameObject.SetActive(info.CakeCount > 0);
            CakeFinishImg.SetActive(info.CakeCount == 0);
        }
        else
        {
            if (CakeBox.activeSelf)
            {
                CakeFinishImg.SetActive(false);
                CakeBox.SetActive(false);
            }
        }

        if (info.Fish && info.FishCount >= 0)
        {
            if (!FishBox.activeSelf)
            {
                FishText.gameObject.SetActive(true);
                FishBox.SetActive(true);
            }
            FishText.text = info.FishCount.ToString();
            FishText.gameObject.SetActive(info.FishCount > 0);
            FishFinishImg.SetActive(info.FishCount == 0);
        }
        else
        {
            if (FishBox.activeSelf)
            {
                FishFinishImg.SetActive(false);
                FishBox.SetActive(false);
            }
        }

        // All icons are hidden first, so at most one is left visible: MachiemIndex 3 turns on
        // child 2, and 0 or less leaves none on.
        MachiemRoot.SetActive(info.HaveMachiem);
        if(info.MachiemIndex > 0)
        {
            CloseAllMachiemIcon();
            MachiemRoot.transform.GetChild(info.MachiemIndex - 1).gameObject.SetActive(true);
        }
        else
        {
            CloseAllMachiemIcon();
        }
        // Updating the offset here lets a later need change move the bubble on the next ResetPos.
        offset = info.Offset;

        RefreshProgress(info);
    }

    void CloseAllMachiemIcon()
    {
        for (int i = 0; i < MachiemRoot.transform.childCount; i++)
        {
            if (MachiemRoot.transform.GetChild(i).gameObject.activeSelf)
                MachiemRoot.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rescaling stops once the bubble is finished or changeScale is false, so the last applied
    /// scale stays.
    /// </summary>
    void Update()
    {
        if (!isFinish && changeScale)
            ResetScale();

        if (realPos != Vector3.zero)
            ResetPos();
    }

    /// <summary>
    /// Final scale is the base scale times the player-proximity multiplier; for example, 1.5 × 0.6
    /// gives 0.9 while the player is away.
    /// </summary>
    void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
        }
    }

    /// <summary>
    /// Projects the target position plus offset to screen pixels with the main camera, then back
    /// into world space with the UI camera, so the bubble sits over the target on the UI canvas.
    /// With no target, the last realPos is reused.
    /// </summary>
    void ResetPos()
    {
        if (targetTrans != null)
            realPos = targetTrans.position + offset;
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
