/*
 * Shows a radial fill that runs from 0 to 1 over a set duration above a world target, then
 * destroys itself. SetProgress sets the id and scaling flag and calls SetPosAndDuration, which
 * resets the timer and fill, places the marker and caches the main camera. Each frame, Update
 * advances the timer, follows the target and rescales by camera zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleProgressCom : MonoBehaviour
{
    public Image fillImage;
    public bool changeScale = true;
    private float maxCameraZoom = 30f;
    private float minCameraZoom = 8f;
    public Vector3 realPos;
    public float duration;
    private Vector3 cameraPos;
    private float startTime;
    public Transform targetTrans;
    public Vector3 offset;
    private bool isFinish;

    private float Speed = 1;
    private Camera cameraMain;

    public int id;

    public void Awake()
    {
    }
    private void OnDestroy()
    {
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
    
    public void SetProgress(Vector3 offset, Transform target, float dur, bool _changeScale, int i)
    {
        SetID(i);

        this.changeScale = _changeScale;

        SetPosAndDuration(target, offset, dur);
    }

    void SetID(int i)
    {
        this.id = i;
    }
    
    public void SetPosAndDuration(Transform trans, Vector3 ost, float dur)
    {
        this.targetTrans = trans;
        this.offset = ost;
        this.duration = dur;
        // Resetting the timer and fill here lets a reused object restart from empty.
        this.startTime = 0;
        gameObject.SetActive(true);
        ResetPos();

        cameraMain = Camera.main;

        ResetScale();
        fillImage.fillAmount = 0;
    }

    void Update()
    {
        startTime += Time.deltaTime * Speed;

        // A duration of 0 or less ends on the first frame, before any division.
        if (startTime >= duration)
        {
            isFinish = true;

            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // For example, with a duration of 2, after 0.5 s the fill is 0.25.
            fillImage.fillAmount = startTime / duration;
        }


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
        if (gameObject && cameraMain)
        {
            // The scale grows as the camera zooms in: orthographicSize 15 gives 0.5 × 30 / 15 = 1,
            // and size 30 gives 0.5.
            transform.localScale = Vector3.one * 0.5f * (maxCameraZoom / cameraMain.orthographicSize);
        }
    }
    
    void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        
        // Camera.main projects the world point to screen space, and the UI camera maps it back
        // into its own world space.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        
        transform.position = cameraPos;
    }
}
