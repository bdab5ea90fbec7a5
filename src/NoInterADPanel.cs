/*
 * Shows the purchase panel that removes only interstitial ads. Init builds a NoInterAdOrder for
 * one fixed product id, subscribes to its success callback, wires the buttons, and shows the
 * store's localized price for that same id. On success it records the analytics event, sets the
 * shop flag, closes itself, and broadcasts OnNoAdStateChange with true, so other panels can react.
 * For example, NoADPanel chooses its discounted product when this flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using DG.Tweening;
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class NoInterADPanel : PririTo.UIObject
{
    public NoInterADPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<NoInterADPanelCom>();
        Mgr.uiMgr.AddMask(this);

        // The id here must match the one checked in InitDatas, or the price shown will not belong
        // to the product being bought.
        noAdOrder = new NoInterAdOrder("calbeto.milkinc.nointerads");
        noAdOrder.OnBuySuccessCB += OnBuySuccessCB;
        InitEvts();
        InitDatas();
    }

    private void InitEvts()
    {
        m_panel.BuyBtn.onClick.AddListener(OnClickBuy);
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
    }
    private NoInterAdOrder noAdOrder;
    private void InitDatas()
    {
        // If the store is not ready, an error is logged and the prefab's price text is left as it
        // is.
        if (!IAPListenerCom.inst.isInited)
        {
            Debug.LogError("Pay InitFail!");
            return;
        }
        var products = IAPListenerCom.inst.GetProducts();
        foreach (var product in products)
        {

            if (product.availableToPurchase)
            {
                if (product.definition.id.Equals("calbeto.milkinc.nointerads"))
                {
                    m_panel.PriceTxt.text = product.metadata.localizedPriceString;
                }
            }
        }
    }

    private void OnBuySuccessCB()
    {
        Mgr.analyMgr.Event("buynointerad");
        DataStatic.shop.SetNoInterad(true);
        Mgr.uiMgr.Close<NoInterADPanel>();
        EvtDispatcher.Trigger(Events.OnNoAdStateChange, true);
    }

    private void OnClickBuy()
    {
        OnClickButton();
        IAPListenerCom.inst.Buy(noAdOrder);
    }

    private void OnClickClose()
    {
        OnClickButton();
        Mgr.uiMgr.Close<NoInterADPanel>();
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate();
    }

    /// <summary>
    /// This undoes the AddMask call from Init.
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
