/*
 * Floating reward box that sits on the UI layer over a world object and shows egg, package and
 * feed counts. SetProgress sets the id, scale, target and counts, and after that Update re-applies
 * the scale and re-projects the target position every frame. The video icons are hidden whenever
 * the shop reports no-ads, and an OnDestroyBubble event carrying this id destroys the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoBoxShowCom : MonoBehaviour
{
    public GameObject EggBox;
    public Text EggText;
    public GameObject PackageBox;
    public Text PackageText;
    public GameObject FeedBox;
    public Text FeedText;

    public GameObject EggVideoIcon;
    public GameObject PackageVideoIcon;
    public GameObject FeedVideoIcon;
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
        // Called once directly so the icons match the current no-ads state before any change event
        // arrives; the argument is not read.
        OnNoAdStateChange(null);
        EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
    }

    void OnDestroyInfluence(object[] args)
    {
        // args[0] must be a boxed int, or the cast throws. isFinish stops Update from re-applying
        // the scale until Destroy takes effect at the end of the frame.
        if((int)args[0] == id && gameObject)
        {
            isFinish = true;
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnNoAdStateChange(object[] args)
    {
        EggVideoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
        PackageVideoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
        FeedVideoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
    }

    public void SetProgress(int Id, Transform trans, Vector3 ost, int eggCount, int packageCount, int feedCount, float scale)
    {
        id = Id;
        changeScale = true;
        scaleIndex = scale;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(trans, ost);
        OpenBox(eggCount, packageCount, feedCount);
    }

    public void SetPosAndDuration(Transform trans,Vector3 ost)
    {
        targetTrans = trans;
        this.offset = ost;
        this.gameObject.SetActive(true);
        ResetPos();
        cameraMain = Camera.main;
        ResetScale();
    }
    
    public void OpenBox(int eggCount,int packageCount,int feedCount)
    {
        // A count of zero or less leaves that box in whatever active state it already had.
        if (eggCount > 0)
        {
            EggBox.SetActive(true);
            EggText.text = "+"+ eggCount;
        }
        if (packageCount > 0)
        {
            PackageBox.SetActive(true);
            PackageText.text = "+" + packageCount;
        }
        if (feedCount > 0)
        {
            FeedBox.SetActive(true);
            FeedText.text = "+" + feedCount;
        }
        // Only the first active box, checked in egg, package, feed order, gets its "Video" child
        // shown. For example, counts of 0, 3 and 2 give "+3" on the package box and "+2" on the
        // feed box, with the video marker on the package box.
        if (EggBox.activeSelf)
        {
            EggBox.transform.Find("Video").gameObject.SetActive(true);
        }
        else if (PackageBox.activeSelf)
        {
            PackageBox.transform.Find("Video").gameObject.SetActive(true);
        }
        else if (FeedBox.activeSelf)
        {
            FeedBox.transform.Find("Video").gameObject.SetActive(true);
        }


    }

    void Update()
    {
        if (!isFinish && changeScale)
        {
            ResetScale();
        }
        // realPos stays zero until ResetPos has run with a target, so the box does not track
        // anything before SetPosAndDuration.
        if (realPos != Vector3.zero )
        {
            ResetPos();
        }
    }

    private void ResetScale()
    {
        // cameraMain is only set in SetPosAndDuration, so no scale is applied before then.
        if (gameObject && cameraMain)
        {
            transform.localScale = Vector3.one * scaleIndex;
        }
    }

    private void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        // The screen point from the main camera, including its depth in z, is turned back into
        // world space by the UI camera, which places the box over the target on screen. If the
        // target has been destroyed, realPos keeps its last value.
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        this.transform.position = cameraPos;
    }

}
