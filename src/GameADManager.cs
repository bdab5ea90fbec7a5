/*
 * Drives in-game ads. GameADManager gates rewarded and interstitial ads by purchased ad removal,
 * player level, quest progress and a cooldown, logs reward outcomes to analytics, and restores the
 * game time scale afterwards. Below it sit the ad units and a handler that calls Java methods on
 * the Android activity through a persistent receiver component. The handler turns the JSON
 * messages that come back into ready, show, error, reward and close callbacks, and the reward unit
 * turns those into one result per show. Interstitials run in two steps: a request marks an ad as
 * pending and raises OnChangeInterAd, and OnPlayInterstitial later shows it.
 */
using PririTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameADManager : ADManager
{
    private float lastShowRewardVideoTime;
    /// <summary>
    /// Time.time of the last interstitial or reward video; both cooldown checks require more than
    /// AppStatic.Interstitial_frequency seconds since it.
    /// </summary>
    private float lastShowInterstitialTime;
    private float startGameTime;
    /// <summary>
    /// Set when an interstitial is requested and cleared only by RefreshInterCDTime; while it is
    /// set, both request paths refuse, so requests cannot stack.
    /// </summary>
    private bool isPlayingInterAds;
    public GameADManager() : base(new List<string> { Const.BNR_ID }, new List<string> { Const.INT_ID }, new List<string> { Const.RV_ID }) { }
    public void ShowRewardAD(string evtName, string rewardDes, Action<bool> cb)
    {
        // Players who bought ad removal get the reward at once, reported as success, with no ad
        // and no analytics event.
        if (DataStatic.shop != null && DataStatic.shop.HasNoad())
        {
            cb?.Invoke(true);
            return;
        }
        ShowRewardVideoAD(Const.RV_ID, delegate (bool flag)
        {
            AppStatic.ShowEvtName = evtName;
            // Both timers restart after any reward video, so an interstitial cannot follow it
            // until a full interstitial cooldown has passed.
            lastShowRewardVideoTime = Time.time;
            lastShowInterstitialTime = Time.time;
            // The same event name is sent either way. Only getreward differs: yes when the reward
            // was earned and no otherwise, alongside the reward description and the current level.
            if (flag)
            {
                var dic = new Dictionary<string, object>();
                dic.Add("reward", rewardDes);
                dic.Add("getreward", "yes");
                dic.Add("level", DataStatic.player.GetLevel());
                Mgr.analyMgr.Event(evtName, dic);
            }
            else
            {
                var dic = new Dictionary<string, object>();
                dic.Add("reward", rewardDes);
                dic.Add("getreward", "no");
                dic.Add("level", DataStatic.player.GetLevel());
                Mgr.analyMgr.Event(evtName, dic);
            }
            Debug.Log("OnRewardResult:" + flag);
            // The time scale is restored before the caller's callback runs, so the callback sees
            // normal game speed.
            TimeScaleStatic.inst.SetGameTimeScale(AppStatic.GameTimeScale);
            cb?.Invoke(flag);
        },
        delegate
        {
            // The second delegate only restores the time scale and reports nothing to the caller.
            TimeScaleStatic.inst.SetGameTimeScale(AppStatic.GameTimeScale);
        }
        );
        // Right after the show request, the reward video is announced as not ready and the next
        // one is requested to load.
        EvtDispatcher.Trigger(Events.OnRewardVideoReady, false);
        PreloadRewardVideo(Const.RV_ID);
    }

    public void TryShowInterstitialAD()
    {
        if (CanShowInterstitial())
        {
            // When no ad is loaded, the request is dropped and a load starts instead; the caller
            // has to ask again later.
            if (IsInterstitialADReady(Const.INT_ID))
            {
                // Nothing is shown here: the event announces a pending interstitial, and
                // OnPlayInterstitial does the showing.
                EvtDispatcher.Trigger(Events.OnChangeInterAd, true);
                isPlayingInterAds = true;
            }
            else
            {
                PreloadInterstitial();
            }
        }
    }
    public void ForceShowInterstitialAD()
    {
        // Applies the same gates as CanShowInterstitial, with the cooldown checked through
        // CanShowForceInter.
        if (!isPlayingInterAds && AppStatic.Interstitial_Open && DataStatic.shop != null && !DataStatic.shop.HasNoad() && !DataStatic.shop.HasNoInterad() && DataStatic.player.GetLevel() > 2 && DataStatic.player.GetQuestInfo().CurQuestTitle > 7 && CanShowForceInter())
        {
            if (IsInterstitialADReady(Const.INT_ID))
            {
                EvtDispatcher.Trigger(Events.OnChangeInterAd, true);
                isPlayingInterAds = true;
            }
            else
            {
                PreloadInterstitial();
            }
        }
    }
    /// <summary>
    /// Shows the pending interstitial, withdraws the OnChangeInterAd announcement, schedules the
    /// ad-removal offer count, requests the next load and ends the pending state, starting the
    /// cooldown from this show.
    /// </summary>
    public void OnPlayInterstitial()
    {
        if (AppStatic.isCheat)
        {
            Debug.LogError("isPlayingInterAds!!!");
        }
        EvtDispatcher.Trigger(Events.OnChangeInterAd, false);
        LateSetInter();
        ShowInterstitialAD(Const.INT_ID);
        PreloadInterstitial();
        RefreshInterCDTime();
    }
    /// <summary>
    /// Ends the pending state and starts the cooldown from now, so with a frequency of 60 the next
    /// interstitial is allowed after 60 seconds.
    /// </summary>
    public void RefreshInterCDTime()
    {
        if (AppStatic.isCheat)
        {
            Debug.LogError("RefreshInterCDTime!!!");
        }
        isPlayingInterAds = false;
        lastShowInterstitialTime = Time.time;
    }
    private bool CanShowInterstitial()
    {
        // Every gate must hold: nothing pending, interstitials enabled, shop data loaded, neither
        // ad removal bought, level above 2, quest title above 7, and the cooldown passed. With
        // frequency 60 and a last show at 100, the result is false at 160 and true at 160.5,
        // because the comparison is strict.
        return !isPlayingInterAds && AppStatic.Interstitial_Open && DataStatic.shop != null && !DataStatic.shop.HasNoad() && !DataStatic.shop.HasNoInterad() && DataStatic.player.GetLevel() > 2 && DataStatic.player.GetQuestInfo().CurQuestTitle > 7 && Time.time - lastShowInterstitialTime > AppStatic.Interstitial_frequency;
    }
    public void ResetInterTimer()
    {
        lastShowRewardVideoTime = Time.time;
        lastShowInterstitialTime = Time.time;
    }
    public bool CanShowForceInter()
    {
        return Time.time - lastShowInterstitialTime > AppStatic.Interstitial_frequency;
    }
    private void LateSetInter()
    {
        // Two seconds after a show, the count goes up. When it reaches NoInterAd_Show_Gap it
        // returns to 0, and the ad-removal panel opens if payments are enabled and the panel is
        // not already open. With a gap of 3, the third show opens the panel.
        SupportBehavior.inst.AddCbAfter(2.0f, delegate
        {
            AppStatic.CurShowInterAdTimes++;
            if (AppStatic.CurShowInterAdTimes >= AppStatic.NoInterAd_Show_Gap)
            {
                AppStatic.CurShowInterAdTimes = 0;
                if (AppStatic.isOpenPay && Mgr.uiMgr.Get<NoInterADPanel>() == null)
                {
                    Mgr.uiMgr.Add<NoInterADPanel>(true);
                }
            }
        }, true);
    }
    public void PreloadInterstitial()
    {
        PreloadInterstitial(Const.INT_ID);
    }
}
/// <summary>
/// Interstitial unit that keeps one ad loaded for its unit id by preloading after each successful
/// show.
/// </summary>
public class InterstitialADUnit : ADUnit
{
    public InterstitialADUnit(BaseADHandler hdr, string id) : base(hdr, id)
    {
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnShow(string id, bool flag)
    {
        // Only successful shows of this unit reach the base and trigger a preload; failures are
        // ignored here.
        if (id.Equals(unitId))
        {
            if (flag)
            {
                base.OnShow(id, flag);
                Preload();
            }
        }
    }

    public override void Preload()
    {
        // Loading is skipped when the handler already reports a ready ad, so repeated calls start
        // no extra loads.
        if (!handler.IsInterstitialADReady(unitId))
        {
            handler.PreLoadInterstitialAD(unitId);
            base.Preload();
        }
    }

    public override bool IsReady()
    {
        return handler.IsInterstitialADReady(unitId);
    }

    public void Show()
    {
        // When no ad is ready, the call does nothing and reports nothing.
        if (handler.IsInterstitialADReady(unitId))
        {
            handler.ShowInterstitialAD(unitId);
        }
    }
}
/// <summary>
/// Handler that drives ads through Java methods on the current Android activity and raises the base
/// class events from the messages that come back.
/// </summary>
public class OppoADHandler : BaseADHandler
{
    #region single class

    private static OppoMessageReceiverCom receiver;
    private static OppoADHandler m_inst;
    /// <summary>
    /// First access creates a GameObject carrying the handler and the receiver, whose messages go
    /// to OnAndroidMsg; every other method relies on that receiver existing.
    /// </summary>
    public static OppoADHandler inst
    {
        get
        {
            if (m_inst == null)
            {
                var go = new GameObject();
                m_inst = go.AddComponent<OppoADHandler>();
                receiver = go.AddComponent<OppoMessageReceiverCom>();
                receiver.SetCallback(OnAndroidMsg);
            }
            return m_inst;
        }
    }

    #endregion

    /// <summary>
    /// Ready flags are static and kept per ad type, not per unit id.
    /// </summary>
    private static bool isIntReady;
    private static bool isRvReady;
    private static bool isBnrReady;
    const string AD_READY = "onReady";
    const string AD_SHOW = "onShow";
    const string AD_ERROR = "onError";
    const string AD_REWARD_RECEIVE = "onRewardReceive";
    const string AD_CLOSE = "onClose";

    public override void Init(List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb)
    {
        base.Init(bUnits, iUnits, rUnits, initCb);
        SupportBehavior.inst.AddCbAfter(1, initCb, false);
    }

    public override bool IsInited()
    {
        return true;
    }

    #region on message

    private static void OnAndroidMsg(OppoADMsg m)
    {
        // Routes by adType bnr, int or rv; messages of any other type are dropped.
        var type = m.adType;
        switch (type)
        {
            case "bnr":
                OnBnrMsg(m.msg);
                break;
            case "int":
                OnIntMsg(m.msg);
                break;
            case "rv":
                OnRvMsg(m.msg);
                break;
        }
    }

    private static void OnBnrMsg(string msg)
    {
        switch (msg)
        {
            case AD_READY:
                // Banner readiness only sets the flag and raises no event.
                isBnrReady = true;
                break;
            case AD_SHOW:
                // The literal ids BNR, INT and RV are what the base trigger methods receive as the
                // unit id.
                inst.TriggerAdShow("BNR", true);
                break;
            case AD_ERROR:
                inst.TriggerAdShow("BNR", false);
                break;
            case AD_CLOSE:
                inst.TriggerAdClose("BNR");
                break;
        }
    }

    private static void OnIntMsg(string msg)
    {
        switch (msg)
        {
            case AD_READY:
                SetINTReadyChange(true);
                break;
            case AD_SHOW:
                inst.TriggerAdShow("INT", true);
                break;
            case AD_ERROR:
                inst.TriggerAdShow("INT", false);
                break;
            case AD_CLOSE:
                inst.TriggerAdClose("INT");
                break;
        }
    }

    private static void OnRvMsg(string msg)
    {
        switch (msg)
        {
            case AD_READY:
                SetRVReadyChange(true);
                break;
            case AD_SHOW:
                inst.TriggerAdShow("RV", true);
                break;
            case AD_ERROR:
                inst.TriggerAdShow("RV", false);
                break;
            // Only reward videos handle onRewardReceive; the other types ignore it.
            case AD_REWARD_RECEIVE:
                inst.TriggerAdReceiveReward("RV", true);
                break;
            case AD_CLOSE:
                inst.TriggerAdClose("RV");
                break;
        }
    }

    #endregion

    private static void SetRVReadyChange(bool isReady)
    {
        // The event fires only on a change, so repeated onReady messages raise OnRewardVideoReady
        // once.
        if (isRvReady != isReady)
        {
            isRvReady = isReady;
            EvtDispatcher.Trigger(Events.OnRewardVideoReady, isReady);
        }
    }

    private static void SetINTReadyChange(bool isReady)
    {
        if (isIntReady != isReady)
        {
            isIntReady = isReady;
            EvtDispatcher.Trigger(Events.OnInterstitialReady, isReady);
        }
    }

    public override bool IsInterstitialADReady(string unitId)
    {
        // A cached true is returned without asking Java. A cached false polls the activity and
        // updates the flag, which a show clears again.
        if (!isIntReady)
        {
            SetINTReadyChange(receiver.IsIntReady());
        }
        return isIntReady;
    }

    public override bool IsRewardADReady(string unitId)
    {
        if (!isRvReady)
        {
            SetRVReadyChange(receiver.IsRvReady());
        }
        return isRvReady;
    }

    public override void ShowBannerAD(eBannerADPosition pos, string unitId)
    {
        receiver.SendMessageToAndroid("ShowBnr", "");
        isBnrReady = false;
    }

    public override void ShowInterstitialAD(string unitId)
    {
        receiver.SendMessageToAndroid("ShowInt", "");
        // Readiness is cleared as soon as the show is sent, raising OnInterstitialReady false, and
        // returns only with the next onReady or a successful poll.
        SetINTReadyChange(false);
    }

    public override void ShowRewardVideoAD(string unitId)
    {
        receiver.SendMessageToAndroid("ShowRv", "");
        SetRVReadyChange(false);
    }

    public override void PreLoadInterstitialAD(string unitId)
    {
        Debug.Log("load int");
        receiver.SendMessageToAndroid("LoadInt", "");
    }

    public override void PreLoadRewardVideoAD(string unitId)
    {
        Debug.Log("load rv");
        receiver.SendMessageToAndroid("LoadRv", "");
    }
}

/// <summary>
/// Shape of a message from Android; LitJson fills adType and msg by field name.
/// </summary>
public class OppoADMsg
{
    public string adType;
    public string msg;
}
public class OppoMessageReceiverCom : MonoBehaviour
{
    public const string GO_NAME = "OppoReceiver";

    public Action<OppoADMsg> callback;

    void Awake()
    {
        // The object survives scene loads and carries a fixed name, so one receiver serves the
        // whole session.
        DontDestroyOnLoad(gameObject);
        gameObject.name = GO_NAME;
    }

    public void SetCallback(Action<OppoADMsg> cb)
    {
        callback = cb;
    }

    public void SendMessageToAndroid(string fun, string msg = "")
    {
        // Calls the Java method named fun on the current Unity activity with one string argument;
        // the activity must define a method with that name and signature.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            androidObj.Call(fun, msg);
        }
    }

    public bool IsIntReady()
    {
        Debug.Log("Call java int isready");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            return androidObj.Call<bool>("IsIntReady");
        }
    }

    public bool IsRvReady()
    {
        Debug.Log("Call java rv isready");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            return androidObj.Call<bool>("IsRvReady");
        }
    }

    public void ReceiveMessage(string str)
    {
        // Parses the JSON text into a message and passes it to the callback, if one is set.
        OppoADMsg msg = LitJson.JsonMapper.ToObject<OppoADMsg>(str);
        callback?.Invoke(msg);
    }
}
/// <summary>
/// Reward video unit that holds the caller's callbacks for one show and reports one reward result
/// per show.
/// </summary>
public class RewardVideoADUnit : ADUnit
{
    public Action<bool> onReceiveRewardCb;
    public Action onCloseCb;
    public RewardVideoADUnit(BaseADHandler hdr, string id) : base(hdr, id)
    {
        // Subscribes to the handler's reward and close events for the unit's lifetime; Dispose
        // removes both.
        handler.AddRewardReceivedCb(OnRewardReceive);
        handler.AddRewardVideoCloseCb(OnADClose);
    }

    public override void Dispose()
    {
        base.Dispose();
        handler.RemoveRewardReceivedCb(OnRewardReceive);
        handler.RemoveCloseCb(OnADClose);
    }

    private void OnRewardReceive(string id, bool flag)
    {
        if (id.Equals(unitId))
        {
            // The callback is cleared after use, so the close that follows does not report a
            // second result.
            if (onReceiveRewardCb != null)
            {
                onReceiveRewardCb.Invoke(flag);
                onReceiveRewardCb = null;
            }
            Doload();
        }
    }

    private void OnADClose(string id)
    {
        if (id.Equals(unitId))
        {
            // A close while the callback is still set means no reward arrived, so false is
            // reported.
            if (onReceiveRewardCb != null)
            {
                onReceiveRewardCb.Invoke(false);
                onReceiveRewardCb = null;
            }
            if (onCloseCb != null)
            {
                onCloseCb.Invoke();
                onCloseCb = null;
            }
            // Both reward and close start a new load, because the handler marked the ad as not
            // ready when it was shown.
            Doload();
        }
    }

    protected override void OnLoaded(string id, bool flag)
    {
        if (unitId.Equals(id))
        {
            if (flag)
                EvtDispatcher.Trigger(Events.OnRewardVideoReady, true);
        }
    }

    protected override void OnShow(string id, bool flag)
    {
        if (id.Equals(unitId))
        {
            // A failed show calls the close callback but keeps both callbacks stored.
            if (!flag)
            {
                onCloseCb?.Invoke();
            }
        }
    }

    public override void Preload()
    {
        if (!handler.IsRewardADReady(unitId))
        {
            Doload();
        }
    }

    /// <summary>
    /// Loads without checking readiness, unlike Preload.
    /// </summary>
    private void Doload()
    {
        base.Preload();
        handler.PreLoadRewardVideoAD(unitId);
    }

    public override bool IsReady()
    {
        if (!handler.IsRewardADReady(unitId))
        {
            return false;
        }
        return true;
    }

    public void Show(Action<bool> onReceiveRewardCb, Action onCloseCb)
    {
        // When no ad is ready, the result is false and the close callback runs at once, so both
        // callbacks must be non-null.
        if (IsReady())
        {
            this.onCloseCb = onCloseCb;
            this.onReceiveRewardCb = onReceiveRewardCb;
            handler.ShowRewardVideoAD(unitId);
        }
        else
        {
            onReceiveRewardCb.Invoke(false);
            onCloseCb.Invoke();
        }
    }
}
