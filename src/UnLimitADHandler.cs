/*
 * Provides a persistent ad handler that reports every reward and interstitial ad as ready, while
 * its preload and show methods return without acting. The inst property creates it on first access
 * on a new GameObject that is kept across scene loads. Init hands the unit lists to the base class
 * and then calls the callback at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UnLimitADHandler : BaseADHandler
{
    private static UnLimitADHandler m_inst;



    public static UnLimitADHandler inst
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so a
            // destroyed handler is replaced by a new one.
            if (m_inst == null)
            {
                var go = new GameObject("UnLimitADHandler");
                m_inst = go.AddComponent<UnLimitADHandler>();
                DontDestroyOnLoad(m_inst.gameObject);
            }
            return m_inst;
        }
    }

    private string unitId;
    private bool isInit;

    public override void Init(List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb)
    {
        base.Init(bUnits, iUnits, rUnits, initCb);
        // The callback runs before isInit is set, so code inside it still sees the handler as not
        // initialised.
        initCb?.Invoke();
        isInit = true;
    }

    public override void PreLoadRewardVideoAD(string unitId)
    {
    }

    public override bool IsRewardADReady(string unitId)
    {
        return true;
    }

    private bool onRewardBool;

    public override void ShowRewardVideoAD(string evtname)
    {
       
    }

    private bool onRewardedVideoAdPlayClosedBool;

    public override void PreLoadInterstitialAD(string unitId)
    {
    }

    public override bool IsInterstitialADReady(string unitId)
    {
        return true;
    }

    private bool onRewardedVideoAdLoadedBool;

    public override void ShowInterstitialAD(string unitId)
    {
    }
   
    private bool onInterstitialAdCloseBool;
}
