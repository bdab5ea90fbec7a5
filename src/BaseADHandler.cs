/*
 * Base class for ad platform handlers. Init copies the unit id lists, and listeners such as ADUnit
 * join and leave four callback lists. The Trigger methods call every listener in order with the
 * unit id and a flag. The show, preload and close methods are overridable hooks that do nothing
 * here, the readiness checks throw, and IsInited always returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 这是一个广告处理基类，当下所有的广告平台应当都需要实现这个抽象
/// </summary>
public class BaseADHandler : MonoBehaviour
{
    public List<Action<string, bool>> adShowCbs = new List<Action<string, bool>>();

    public List<Action<string, bool>> adLoadedCbs = new List<Action<string, bool>>();

    public List<Action<string, bool>> adRewardReceiveCbs = new List<Action<string, bool>>();

    public List<Action<string>> videoAdCloseCbs = new List<Action<string>>();

    public List<string> bannerUnits;

    public List<string> interstitialUnits;

    public List<string> rewardUnits;

    public List<ADUnit> ads;
    /// <summary>
    /// Stored by Init; the base class never calls it, so a subclass decides when initialization is
    /// reported.
    /// </summary>
    public Action onInitCb;
    public bool isInited = false;

    public virtual void Init(List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb)
    {
        // Copies the lists, so later changes to the caller's lists do not reach the handler; a
        // null list throws.
        bannerUnits = new List<string>(bUnits);
        interstitialUnits = new List<string>(iUnits);
        rewardUnits = new List<string>(rUnits);
        onInitCb = initCb;
    }

    public virtual void AddShownCb(Action<string, bool> cb)
    {
        // Contains uses delegate equality, so the same method on the same object is added only
        // once.
        if (!adShowCbs.Contains(cb))
            adShowCbs.Add(cb);
    }

    public virtual void AddLoadedCb(Action<string, bool> cb)
    {
        if (!adLoadedCbs.Contains(cb))
            adLoadedCbs.Add(cb);
    }

    public virtual void AddRewardReceivedCb(Action<string, bool> cb)
    {
        if (!adRewardReceiveCbs.Contains(cb))
            adRewardReceiveCbs.Add(cb);
    }

    public virtual void AddRewardVideoCloseCb(Action<string> cb)
    {
        if (!videoAdCloseCbs.Contains(cb))
            videoAdCloseCbs.Add(cb);
    }

    public virtual void RemoveShownCb(Action<string, bool> cb)
    {
        adShowCbs.Remove(cb);
    }


    public virtual void RemoveLoadedCb(Action<string, bool> cb)
    {
        adLoadedCbs.Remove(cb);
    }

    public virtual void RemoveRewardReceivedCb(Action<string, bool> cb)
    {
        adRewardReceiveCbs.Remove(cb);
    }

    public virtual void RemoveCloseCb(Action<string> cb)
    {
        videoAdCloseCbs.Remove(cb);
    }

    public virtual void TriggerAdLoad(string unitId, bool flag)
    {

        // Indexes the live list and rereads Count on each step, so a callback that changes the
        // list during the loop changes which listeners this pass reaches.
        for (int i = 0; i < adLoadedCbs.Count; i++)
        {
            adLoadedCbs[i](unitId, flag);
        }
    }

    public virtual void TriggerAdShow(string unitId, bool flag)
    {

        for (int i = 0; i < adShowCbs.Count; i++)
        {
            adShowCbs[i](unitId, flag);
        }
    }

    public virtual void TriggerAdClose(string unitId)
    {

        for (int i = 0; i < videoAdCloseCbs.Count; i++)
        {
            videoAdCloseCbs[i](unitId);
        }
    }

    public virtual void TriggerAdReceiveReward(string unitId, bool flag)
    {
        for (int i = 0; i < adRewardReceiveCbs.Count; i++)
        {
            adRewardReceiveCbs[i](unitId, flag);
        }
    }

    public virtual bool IsInited()
    {
        return true;
    }

    public virtual void PreLoadRewardVideoAD(string unitId)
    {

    }

    public virtual void PreLoadInterstitialAD(string unitId)
    {

    }

    public virtual void CloseBannerAD(string unitId)
    {

    }

    public virtual void ShowRewardVideoAD(string unitId)
    {

    }

    public virtual void ShowBannerAD(eBannerADPosition pos, string unitId)
    {
        //平台方去实现这些广告方法
    }

    public virtual void ShowInterstitialAD(string unitId)
    {

    }

    /// <summary>
    /// Throws unless a subclass overrides it.
    /// </summary>
    public virtual bool IsRewardADReady(string unitId)
    {
        throw new System.Exception("Not Impl!");
    }

    public virtual bool IsInterstitialADReady(string unitId)
    {
        throw new System.Exception("Not Impl!");
    }

    public virtual void Dispose()
    {

    }
}
