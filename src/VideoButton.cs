/*
 * A Button that shows its Ready or NotReady child group depending on whether a rewarded video can
 * play, and is interactable only when ready. Without a no-ad purchase it takes the ad manager's
 * readiness at Start, preloads the video if needed and then follows the OnRewardVideoReady event;
 * with the purchase it stays in the ready look with the video icons hidden.
 */
using EventUtils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VideoButton : Button
{
    [SerializeField] public GameObject readyGo;

    [SerializeField] public GameObject notReadyGo;

    public Text readyTxt;
    public Text notReadyTxt;
    public string rewardVideoName;
    protected override void Awake()
    {
        // References are looked up by path, so the Ready/Root/Text and NotReady/Root/Text
        // hierarchy has to exist.
        readyGo = transform.Find("Ready").gameObject;
        notReadyGo = transform.Find("NotReady").gameObject;
        readyTxt = transform.Find("Ready/Root/Text").GetComponent<Text>();
        notReadyTxt = transform.Find("NotReady/Root/Text").GetComponent<Text>();
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        if(DataStatic.shop!= null && DataStatic.shop.HasNoad())
        {
            transform.Find("Ready/Root/Icon").gameObject.SetActive(false);
            transform.Find("NotReady/Root/Icon").gameObject.SetActive(false);
            notReadyGo.SetActive(false);
            readyGo.SetActive(true);
        }
        else
        {
            // If the ad manager is missing, neither the listener nor a ready state is set, and
            // both groups keep their scene state.
            if (Mgr.adMgr != null)
            {
                EvtDispatcher.AddListener(Events.OnRewardVideoReady, OnRewardVideoReady);
                var tempReady = Mgr.adMgr.IsRewardADReady(Const.RV_ID);
                SetBtnIsReady(tempReady);
                if (!tempReady)
                {
                    Mgr.adMgr.PreloadRewardVideo(Const.RV_ID);
                }
            }
        }
    }

    public void SetTxt(string txt)
    {
        if (readyTxt != null)
        {
            readyTxt.text = txt;
        }
        if (notReadyTxt != null)
        {
            notReadyTxt.text = txt;
        }
    }
    private void OnRewardVideoReady(object[] args)
    {
        var tempIsReady = (bool)args[0];
        SetBtnIsReady(tempIsReady);
    }
    public void SetBtnIsReady(bool isReady)
    {
        readyGo.SetActive(isReady);
        this.interactable = isReady;
        notReadyGo.SetActive(!isReady);
    }

    protected override void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardVideoReady, OnRewardVideoReady);
        base.OnDestroy();
    }
}
