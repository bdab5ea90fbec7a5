/*
 * Handles in-app purchases for ad removal. Once the store initialises, it wraps every product
 * whose id contains one of three marker substrings in a PayOrder and hands the list to the base
 * listener for restoring. A successful purchase or restore runs the order's callback, which waits
 * in a coroutine until DataStatic.player exists and then grants the benefit. Full no-ads also
 * unlocks role 2 and closes the no-ads panel, while the interstitial-only order sets its own shop
 * flag. A successful restore broadcasts OnRestoreSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

// xd：购买监听
public class GamePayListenerCom : IAPListenerCom
{
    public override void Start()
    {
        // Both callbacks are already registered when base.Start runs.
        AddInitCallback(OnInitedNRestoreProducts);
        AddRestoreCallback(OnRestoreProducts);
        base.Start();
    }

    //1-创建列表：每一个id
    private void OnInitedNRestoreProducts(bool success, string errorStr)
    {
        if (success)
        {
            List<PayOrder> orders = new List<PayOrder>();
            foreach (var product in GetProducts())
            {
                //xd:当id包含noad时创建一个对象
                if (product.definition.id.IndexOf("noad") >= 0)
                {
                    NoAdOrder tNoADOrder = new NoAdOrder(product.definition.id);
                    tNoADOrder.OnBuySuccessCB += delegate ()
                    {
                        StartCoroutine(WaitPlayerInit(OnBuyNoAdSuccessCB));
                    };
                    orders.Add(tNoADOrder);
                }

                if (product.definition.id.IndexOf("adsdiscount") >= 0)
                {
                    NoAdOrder tNoADOrder = new NoAdOrder(product.definition.id);
                    tNoADOrder.OnBuySuccessCB += delegate ()
                    {
                        StartCoroutine(WaitPlayerInit(OnBuyNoAdSuccessCB));
                    };
                    orders.Add(tNoADOrder);
                }

                //xd:当id包含nointerad时创建一个对象
                if (product.definition.id.IndexOf("nointerad") >= 0)
                {
                    NoInterAdOrder tNoInterAdOrder = new NoInterAdOrder(product.definition.id);
                    tNoInterAdOrder.OnBuySuccessCB += delegate ()
                    {
                        StartCoroutine(WaitPlayerInit(OnBuyNoInterAdSuccessCB));
                    };
                    orders.Add(tNoInterAdOrder);
                }
            }

            AddRestoreOrders(orders);
        }
    }

    private void OnRestoreProducts(bool success, string errorStr)
    {
        if (success)
        {
            EvtDispatcher.Trigger(Events.OnRestoreSuccess);
        }
    }

    public static CultureInfo GetCultureInfoFromISOCurrencyCode(string code)
    {

        // look through all cultures for one that uses the same ISO currency
        foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            // Returns the first specific culture, in enumeration order, whose region uses the
            // given currency; for example, EUR matches whichever euro culture comes first. Returns
            // null when nothing matches.
            if (new RegionInfo(ci.LCID).ISOCurrencySymbol == code)
            {
                return ci;
            }
        }
        return null;
    }

    //xd：IEnumerator 异步迭代构造一个可枚举对象
    public IEnumerator WaitPlayerInit(Action action)
    {
        // Polls once a second, so a purchase that completes before the player data loads is
        // applied up to a second after the data appears.
        while (DataStatic.player == null)
        {
            yield return new WaitForSeconds(1);
        }
        //player不为空执行回调：OnBuyNoAdSuccessCB  OnBuyNoInterAdSuccessCB
        action();
    }

    //2-购买某个对象list调用
    void OnBuyNoAdSuccessCB()
    {
        if (!DataStatic.player.CotainUnlockRole(2))
        {
            DataStatic.player.AddUnlockRoleList(2);
            if (Mgr.uiMgr.Get<GetCharacterPanel>() != null)
            {
                Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                // The resource grant waits until the character panel is confirmed. If the panel is
                // not open, no resources are sent.
                Mgr.uiMgr.Get<GetCharacterPanel>().SetAfterConfirm(() =>
                {
                    List<int> tList = new List<int>();
                    tList.Add(60);
                    tList.Add(40);
                    EvtDispatcher.Trigger(Events.OnAddResources, tList);
                });
            }
        }
        // These steps run on every call, even when role 2 was already unlocked, so a repeated
        // restore only re-applies the flag and the event.
        DataStatic.shop.SetNoad(true);
        Mgr.uiMgr.Close<NoADPanel>(true);
        EvtDispatcher.Trigger(Events.OnNoAdStateChange, true);
    }
    void OnBuyNoInterAdSuccessCB()
    {
        DataStatic.shop.SetNoInterad(true);
        EvtDispatcher.Trigger(Events.OnNoAdStateChange, true);
    }
}


public class NoAdOrder : PayOrder
{
    public Action OnBuySuccessCB;
    public NoAdOrder(string id) : base(id) { }
    public override void OnBuySuccess(bool isRestore = false)
    {
        if (OnBuySuccessCB != null)
            OnBuySuccessCB();
    }
    public override void OnBuyFail(bool isRestore = false)
    {
        // Passes only the default argument on, so the isRestore value received here does not reach
        // the base method.
        base.OnBuyFail();
    }
}

public class NoInterAdOrder : PayOrder
{
    public Action OnBuySuccessCB;
    public NoInterAdOrder(string id) : base(id) { }
    public override void OnBuySuccess(bool isRestore = false)
    {
        if (OnBuySuccessCB != null)
            OnBuySuccessCB();
    }
    public override void OnBuyFail(bool isRestore = false)
    {
        base.OnBuyFail();
    }
}
