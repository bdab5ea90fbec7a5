/*
 * Places a counter marker over a world target, showing "count/max" with a progress fill, and
 * scales it up when the player approaches. SetProgress must be called first. It takes the id,
 * changeScale flag and base scale from the info, places the marker, caches the main camera and
 * writes the counter. Events then update it. Need changes and destroy requests act only when their
 * id matches, while enter and exit coroutines ease scaleAddIndex between 0.6 and 1. Progress fills
 * apply to all instances, because that event carries no id.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CakeMachiemMilkNeedCom : MonoBehaviour
{
    CakeMachiemMilkNeedInfo info;
    public GameObject EggBox;
    public CanvasGroup canvasGroup;
    public Text EggText;
    private float scaleIndex = 1f;
    
    private float originScaleIndex = 1f;
    public bool changeScale = true;
    private float maxCameraZoom = 30f;
    private float minCameraZoom = 8f;
    public Vector3 realPos;
    /// <summary>
    /// The initial value makes the marker start at 60% of its base scale, before any player-enter
    /// event.
    /// </summary>
    private float scaleAddIndex = 0.6f;
    private Vector3 cameraPos;
    private float startTime;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish;
    private Camera cameraMain;
    public int id;
    public void Awake()
    {
        // Every listener added here is removed in OnDestroy, so no callback reaches this component
        // after it is gone.
        EvtDispatcher.AddListener(Events.OnChangeCakeMachiemMilkNeed, OnChangeBoxNeed);
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.AddListener(Events.OnCakeMilkProgress, OnCheeseProgress);
    }
    private void OnDestroy() 
    {
        EvtDispatcher.RemoveListener(Events.OnChangeCakeMachiemMilkNeed, OnChangeBoxNeed);
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble,OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter,OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit,OnPlayerExit);
        EvtDispatcher.RemoveListener(Events.OnCakeMilkProgress,OnCheeseProgress);
    }
    
    public Image CheeseProgressImg;

    /// <summary>
    /// Unboxes args[0] as float, which throws if a different numeric type was boxed. fillAmount
    /// itself is clamped to the range 0–1.
    /// </summary>
    private void OnCheeseProgress(object[] args)
    {
        float progress = (float)args[0];

        this.CheeseProgressImg.fillAmount = progress / 1f;
    }
    
    private void OnChangeBoxNeed(object[] args)
    {
        CakeMachiemMilkNeedInfo mInfo = (CakeMachiemMilkNeedInfo)args[0];
        // This event goes to all instances, and the Id comparison limits the update to the one
        // marker it belongs to.
        if (mInfo.Id == id)
        {
            OpenBox(mInfo);
        }
    }
    private void OnDestroyInfluence(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (gameObject)
            {
                // isFinish is raised first because Destroy is deferred to the end of the frame,
                // and an Update still run now must not rescale.
                isFinish = true;
                if (gameObject)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
    
    Coroutine enterCoroutine;
    Coroutine exitCoroutine;
    
    void OnPlayerEnter(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (exitCoroutine != null)
            {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }
    }

    /// <summary>
    /// Stops the grow coroutine before starting the shrink, so the two do not fight over
    /// scaleAddIndex.
    /// </summary>
    void OnPlayerExit(object[] args)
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
    
    
    IEnumerator AddScaleAddIndex()
    {
        while (scaleAddIndex < 1f)
        {
            scaleAddIndex += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Subtracts frame time until the value is 0.6 or lower. For example, 0.62 minus 0.033 ends at
    /// 0.587.
    /// </summary>
    IEnumerator RemoveScaleAddIndex()
    {
        while (scaleAddIndex > .6f)
        {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
    
    public void SetProgress(CakeMachiemMilkNeedInfo minfo)
    {
        this.info = minfo;
        // Copies the id first, because every handler compares against it.
        id = this.info.Id;
        this.changeScale = this.info.ChangeScale;
        this.scaleIndex = this.info.ScaleIndex;
        this.originScaleIndex = scaleIndex;

        SetPosAndDuration(this.info.Target, this.info.Offset);
        
        OpenBox(this.info);
    }
    
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        this.targetTrans = trans;
        this.offset = ost;
        gameObject.SetActive(true);
        ResetPos();

        cameraMain = Camera.main;

        ResetScale();
    }
    
    public void OpenBox(CakeMachiemMilkNeedInfo info)
    {
        // If Egg is false, the call leaves both the box and its text untouched.
        if (info.Egg)
        {
            if (!EggBox.activeSelf)
            {
                EggBox.SetActive(true);
            }
        
            // For example, EggCount 2 and EggMaxCount 4 show "2/4".
            EggText.text =info.EggCount.ToString() +"/"+ info.EggMaxCount.ToString();    
        }
    }

    void Update()
    {
        if (!isFinish)
        {
            if(changeScale) ResetScale();
        }

        // Following stops while realPos is the zero vector, which is also the value of a target
        // sitting exactly at the origin.
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }
    
    void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
        }
    }
    
    void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        
        // Converts the world point to screen space via the main camera, then into the UI camera's
        // world space, so the marker lands over the target.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        
        transform.position = cameraPos;
    }
}
