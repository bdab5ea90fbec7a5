/*
 * Pins a UI marker over a world target and shows or hides its root in response to a broadcast
 * event that carries only a bool. SetProgress turns off per-frame rescaling and then calls
 * SetPosAndDuration. That call stores the target and offset, places the marker and caches the main
 * camera. Update repositions the marker each frame while realPos is nonzero. Scale is scaleIndex
 * times scaleAddIndex; the coroutines ease the latter between 0.6 and 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CheeseFullShowCom : MonoBehaviour
{
    public GameObject root;
    private float scaleIndex = 1f;
    
    private float originScaleIndex = 1f;
    public bool changeScale = true;
    private float maxCameraZoom = 30f;
    private float minCameraZoom = 8f;
    public Vector3 realPos;
    /// <summary>
    /// Starts at 1, so the marker is shown at full base scale from the first frame.
    /// </summary>
    private float scaleAddIndex = 1f;
    private float curFill = 1;
    private Vector3 cameraPos;
    private float startTime;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish;

    private Camera cameraMain;
    
    public int id;

    public void Awake()
    {
        EvtDispatcher.AddListener(Events.OnChangeCheeseFull, OnChangeCheeseFull);
    }
    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChangeCheeseFull, OnChangeCheeseFull);
    }

    void OnChangeCheeseFull(object[] args)
    {
        // Every instance reacts, because the event carries no id. The cast throws unless args[0]
        // is a boxed bool.
        var show = (bool)args[0];
        root.SetActive(show);
    }
    private void OnDestroyInfluence(object[] args)
    {
        if ((int)args[0] == id)
        {
            if (gameObject)
            {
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
    /// Stops a pending grow first, so the shrink alone moves scaleAddIndex.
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
    IEnumerator RemoveScaleAddIndex()
    {
        // Lowers the value about 1 per second and stops at or just below 0.6. For example, 1.0
        // needs roughly 0.4 s.
        while (scaleAddIndex > .6f)
        {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
    
    
    public void SetProgress(Transform trans, Vector3 ost)
    {
        // Once changeScale is false, Update never calls ResetScale, so only the single call at the
        // end of SetPosAndDuration sets the scale.
        this.changeScale = false;
        this.originScaleIndex = scaleIndex;

        SetPosAndDuration(trans, ost);
    }
    
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        this.targetTrans = trans;
        this.offset = ost;
        gameObject.SetActive(true);
        // ResetPos reads Camera.main itself, so it can run before cameraMain is assigned two lines
        // below.
        ResetPos();

        cameraMain = Camera.main;

        ResetScale();
    }

    void Update()
    {
        if (!isFinish)
        {
            if(changeScale) ResetScale();
        }

        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }
    
    void ResetScale()
    {
        // Skips until cameraMain has been cached by SetPosAndDuration. With the default values, 1
        // × 1 gives a scale of 1.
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
        
        // The main camera gives screen pixels, and the UI camera turns them back into its own
        // world space, keeping the marker over the target.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        
        transform.position = cameraPos;
    }
}
