/*
 * Editor handler that needs no ad platform: Init reports completion at once, a reward video grants
 * its reward immediately and then reports a close, and every readiness check returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 这是一个在编辑器下用的广告handler，只做假的EDITOR上的逻辑
/// </summary>
public class EditorADHandler : BaseADHandler
{
    private static EditorADHandler m_inst;

    public static EditorADHandler inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new EditorADHandler();
            }

            return m_inst;
        }
    }

    public override void Init(List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb)
    {
        base.Init(bUnits, iUnits, rUnits, initCb);
        // Runs after base.Init, so the unit lists are already set when the callback fires; a null
        // callback is skipped.
        initCb?.Invoke();
    }

    public override void ShowRewardVideoAD(string unitId)
    {
        // The reward fires before the close, so close listeners already see the reward as granted.
        TriggerAdReceiveReward(unitId, true);
        TriggerAdClose(unitId);
    }

    public override void ShowBannerAD(eBannerADPosition pos, string unitId)
    {


    }


    public override void ShowInterstitialAD(string unitId)
    {
    }

    public override bool IsRewardADReady(string unitId)
    {
        return true;
    }

    public override bool IsInterstitialADReady(string unitId)
    {

        return true;
    }
}
