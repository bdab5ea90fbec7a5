/*
 * Shows the purchase panel that removes ads, shows its price, and grants the purchase once the
 * store reports success. Init picks a product id based on whether the interstitial-only purchase
 * is already owned, then wraps that id in a NoAdOrder and subscribes to its success callback.
 * After that it wires the buttons, fills in the localized price, and reads the bonus bottle and
 * package counts from the current world. On success the player gains role 2 and the no-ads flag,
 * the panel closes, and OnNoAdStateChange is broadcast.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class NoADPanel : PririTo.UIObject
{
    public NoADPanelCom m_panel;
    private NoAdOrder noAdOrder;
    private string curBuyId;
    /// <summary>
    /// These defaults are overwritten at the end of Init by the current world's adRewardModel,
    /// before they are shown or granted.
    /// </summary>
    private int videoBaseBoxCount = 60;
    private int videoPackageBoxCount = 40;
    public override void Init()
    {
        base.Init();

        m_panel = m_go.GetComponent<NoADPanelCom>();
        Mgr.uiMgr.AddMask(this);
        // A player who already owns the interstitial-only removal is offered a different product
        // id. Both the price lookup and the order use curBuyId.
        if (DataStatic.shop.HasNoInterad())
        {
            curBuyId = "calbeto.milkinc.noadsdiscount";
        }
        else
        {
            curBuyId = "calbeto.milkinc.noads";
        }
        // The order must be created and subscribed before any Buy call, because OnBuySuccessCB is
        // only reached through this delegate.
        noAdOrder = new NoAdOrder(curBuyId);
        noAdOrder.OnBuySuccessCB += OnBuySuccessCB;
        
        InitEvts();
        InitDatas();

        var model = DataStatic.player.GetCurrentWorld().adRewardModel;
        videoBaseBoxCount = model.GetVideoBaseBoxCount();
        videoPackageBoxCount = model.GetVideoPackageBoxCount();
        m_panel.ItemCountTxt.text = $"{videoBaseBoxCount} bottles & {videoPackageBoxCount} packages";
    }

    private void InitEvts()
    {
        m_panel.BuyBtn.onClick.AddListener(OnClickBuy);
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
    }

    private void InitDatas()
    {
        // If the store listener has not initialized, the price text keeps its prefab value. The
        // panel still opens.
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
                // Matches only the product that is available for purchase and has the chosen id.
                // If no product matches, the price text stays unchanged.
                if (product.definition.id.Equals(curBuyId))
                {
                    m_panel.PriceTxt.text = product.metadata.localizedPriceString;
                }
            }
        }
    }

    private void OnBuySuccessCB()
    {
        // The bonus resources are granted only from inside this branch, and only if
        // GetCharacterPanel is open. They are granted after the player confirms that panel. A
        // player who already has role 2 receives the no-ads flag but no resources from here.
        if (!DataStatic.player.CotainUnlockRole(2))
        {
            DataStatic.player.AddUnlockRoleList(2);
            if (Mgr.uiMgr.Get<GetCharacterPanel>() != null)
            {
                // Sets the character panel's Z to -700 so that it draws in front of or behind
                // other UI as intended when it shows.
                Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                Mgr.uiMgr.Get<GetCharacterPanel>().SetAfterConfirm(() =>
                {
                    EvtDispatcher.Trigger(Events.OnAddResources, new List<int> { videoBaseBoxCount,videoPackageBoxCount });
                });
            }
        }
        Mgr.analyMgr.Event("buynoad");
        DataStatic.shop.SetNoad(true);
        Mgr.uiMgr.Close<NoADPanel>();
        // This is broadcast with true after the flag is saved and the panel closes, so listeners
        // that re-read shop state see the new value.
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
        Mgr.uiMgr.Close<NoADPanel>();
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate();
    }

    /// <summary>
    /// Removes the mask added in Init before the base close runs. The two calls must stay paired.
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }

    public void setPosZ(float z)
    {
        // Only the world Z of the root changes, while x and y are kept. This moves the panel in
        // depth without shifting it on screen.
        m_panel.root.transform.position = new Vector3(m_panel.root.transform.position.x, m_panel.root.transform.position.y, z);
    }
}
