/*
 * Keeps a small UI marker pinned over a world object and shows a fill bar driven by progress
 * events. SetProgress copies the id and scale settings from the info object and places the marker.
 * After that, Update re-projects the target position every frame and applies the current scale.
 * Dispatcher events are matched by id: one destroys the marker, and player enter and exit events
 * start coroutines. Those coroutines ramp the shared scaleAddIndex between 0.6 and 1, so the
 * marker grows while the player is inside and shrinks after the player leaves.
 */
using PririTo;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class FishTimeShowCom : MonoBehaviour
{
    private FishTimeShowInfo info;
    public Vector3 realPos;
    private Vector3 cameraPos;
    private float startTime;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish;
    private Camera cameraMain;
    public int id;
    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;
    public Image FishProgressImg;
    public bool isPlayer;

    public void Awake()
    {
        // Each listener added here is removed in OnDestroy, so the dispatcher keeps no handler
        // bound to a destroyed marker.
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.AddListener(Events.OnFishProgress, OnFishProgress);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.RemoveListener(Events.OnFishProgress, OnFishProgress);
    }

    private void OnFishProgress(object[] args)
    {
        // args[0] must be a boxed float and args[1] a boxed bool; unboxing a different type, such
        // as a double, throws InvalidCastException.
        float progress = (float)args[0];
        // The flag picks the player or non-player marker, so one event can drive two bars
        // separately.
        if ((bool)args[1] == isPlayer)
        {
            FishProgressImg.fillAmount = progress / 1;
        }
    }

    private void OnDestroyInfluence(object[] args)
    {

        if ((int)args[0] == id)
        {
            if (gameObject)
            {
                // Destroy only takes effect later in the frame, so isFinish stops ResetScale in
                // the meantime.
                isFinish = true;
                if (gameObject)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    private void OnPlayerEnter(object[] args)
    {
        if ((int)args[0] == id)
        {
            // The running shrink is stopped first, so the two ramps do not pull scaleAddIndex in
            // opposite directions.
            if (exitCoroutine != null)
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

    private System.Collections.IEnumerator AddScaleAddIndex()
    {
        // The index rises by elapsed seconds per frame, so growing from 0.6 to 1 takes about 0.4
        // s. The last step can overshoot, for example 0.98 plus 0.033 gives 1.013.
        while (scaleAddIndex < 1){
            scaleAddIndex += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    private System.Collections.IEnumerator RemoveScaleAddIndex()
    {
        // This mirrors the grow ramp and stops once the index is at or below the 0.6 floor it
        // started from.
        while (scaleAddIndex > 0.6f)
        {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetProgress(FishTimeShowInfo minfo)
    {
        info = minfo;
        id = info.Id;
        // The scale fields are set before SetPosAndDuration because that call ends with
        // ResetScale, which reads scaleIndex.
        changeScale = info.ChangeScale;
        scaleIndex = info.ScaleIndex;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(info.Target, info.Offset);
        OpenBox(info);
    }

    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        // cameraMain must be cached before ResetScale, which does nothing while it is null.
        cameraMain = Camera.main;
        ResetScale();
    }

    public void OpenBox(FishTimeShowInfo info)
    {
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
        // A marker whose realPos is still exactly zero is not moved, for example one set up with a
        // null target and no preset realPos.
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }

    private void ResetScale()
    {
        if (gameObject && cameraMain)
        {
            // For example, scaleIndex 1.5 gives 1.5 × 0.6 = 0.9 at rest and 1.5 once the enter
            // ramp reaches 1.
            transform.localScale = Vector3.one * scaleIndex  * scaleAddIndex;
        }
    }

    private void ResetPos()
    {
        if (targetTrans != null)
        {
            // With no target, the last realPos is kept, so the marker stays over a fixed world
            // point.
            realPos = targetTrans.position + offset;
        }
        // WorldToScreenPoint puts pixels in x and y and the distance from the main camera in z.
        // The UI camera then uses that z as its own depth, so the marker sits as far in front of
        // the UI camera as the target is in front of the main camera.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }

    private float scaleIndex = 1f;
    private float originScaleIndex = 1f;
    public bool changeScale = true;
    private float maxCameraZoom = 30f;
    private float minCameraZoom = 8f;
    /// <summary>
    /// This starts at 0.6, the same floor the shrink ramp returns to, so markers begin at the
    /// shrunk size.
    /// </summary>
    private float scaleAddIndex = 0.6f;
}
