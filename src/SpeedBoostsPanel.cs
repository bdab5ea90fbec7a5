/*
 * Drives the speed boost panel. It keeps one list of the four boost rows and one of the four
 * active timers, and refreshes them whenever OnSpeedBoostsCountsChange or OnSpeedBoostsChange
 * fire. Each refresh updates the items, enables scrolling only when more than three are active,
 * and calls RefreashState. RefreashState totals the active efficiency and picks the timer with the
 * most time left. OnUpdate then shows that timer's countdown once a second until it reaches zero.
 */
using System;
using System.Collections.Generic;
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpeedBoostsPanel : UIObject
{
    public SpeedBoostsPanelCom m_panel;
    
    private float oneSecCheckGap = 1;

    private List<SpeedBoostsItemCom> boostsItems;
    private List<SpeedBoostsActiveItemCom> activeItems;


    /// <summary>
    /// This is the active item with the most remaining time, or null when none has any left.
    /// OnUpdate reads only this item for the header countdown.
    /// </summary>
    private SpeedBoostsActiveItemCom curLongTimeItem;
    
    /// <summary>
    /// These are the scroll positions captured in InitData before any refresh. Each list snaps back
    /// to its stored position when its scrolling is switched off.
    /// </summary>
    private float horizontalRectNormalPosition;
    private float verticalRectNormalPosition;
    
    private float lastOneSecCheckTime;
    
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<SpeedBoostsPanelCom>();
        InitData();
        InitEvts();
        Mgr.uiMgr.AddMask(this);
    }

    /// <summary>
    /// Both lists start in Epic, Gold, Silver, Bronze order. OnSpeedBoostsChange later re-sorts the
    /// active list in place, so its order afterwards follows remaining time.
    /// </summary>
    private void InitData()
    {
        boostsItems = new List<SpeedBoostsItemCom>();
        boostsItems.Add(m_panel.EpicItem);
        boostsItems.Add(m_panel.GoldItem);
        boostsItems.Add(m_panel.SilverItem);
        boostsItems.Add(m_panel.BronzeItem);
        
        activeItems = new List<SpeedBoostsActiveItemCom>();
        activeItems.Add(m_panel.EpicActiveItem);
        activeItems.Add(m_panel.GoldActiveItem);
        activeItems.Add(m_panel.SilverActiveItem);
        activeItems.Add(m_panel.BronzeActiveItem);

        horizontalRectNormalPosition = m_panel.BoosterHorizontalRect.horizontalNormalizedPosition;
        verticalRectNormalPosition = m_panel.ItemVerticalRect.verticalNormalizedPosition;
        
        m_panel.BoosterCountTxt.text = "";
        m_panel.BoosterTimeTxt.text = "";
        
        // Calls both handlers once, so the panel shows the current state without waiting for an
        // event. Each handler ends in RefreashState.
        OnSpeedBoostsCountsChange();
        OnSpeedBoostsChange();
    }
    
    public void InitEvts()
    {
        EvtDispatcher.AddListener(Events.OnSpeedBoostsCountsChange,OnSpeedBoostsCountsChange);
        EvtDispatcher.AddListener(Events.OnSpeedBoostsChange, OnSpeedBoostsChange);
        m_panel.CloseBtn.onClick.AddListener(OnClickCloseBtn);
        // OnUpdate is registered with SupportBehavior's per-frame list. DisposeEvts must remove
        // it, or it keeps running after the panel closes.
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    private void DisposeEvts()
    {
        EvtDispatcher.RemoveListener(Events.OnSpeedBoostsCountsChange, OnSpeedBoostsCountsChange);
        EvtDispatcher.RemoveListener(Events.OnSpeedBoostsChange, OnSpeedBoostsChange);
        m_panel.CloseBtn.onClick.RemoveListener(OnClickCloseBtn);
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
    }

    private void OnUpdate()
    {
        // Runs about once a second while a longest item is tracked. When that item reaches zero,
        // both header texts are cleared and tracking stops until the next RefreashState.
        if (curLongTimeItem != null && Time.time - lastOneSecCheckTime > oneSecCheckGap)
        {
            lastOneSecCheckTime = Time.time;

            if (curLongTimeItem.GetLastSec() != 0)
            {
                m_panel.BoosterTimeTxt.text = curLongTimeItem.GetTimeStr();
            }
            else
            {
                m_panel.BoosterCountTxt.text = "";
                m_panel.BoosterTimeTxt.text = "";
                curLongTimeItem = null;
            }
        }
    }

    /// <summary>
    /// Sums GetSpeedEfficiency over all active items, which gives 0 for inactive ones. A total of 0
    /// leaves the count text blank instead of showing 0.
    /// </summary>
    private void RefreashState()
    {
        int count = 0;
        
        for (int i = 0; i < activeItems.Count; i++)
        {
            count += activeItems[i].GetSpeedEfficiency();
        }

        if (count != 0)
        {
            m_panel.BoosterCountTxt.text = count.ToString();
        }
        else
        {
            m_panel.BoosterCountTxt.text = "";
        }
        
        // Takes the first item as the starting pick, then replaces it only with an item that has
        // strictly more time left, so ties keep the earlier item. For remaining times 0, 120, 45,
        // 0 the second item wins. When an item takes over, the panel's one-second timer adopts
        // that item's last check time. If the winner has 0 left, nothing is tracked.
        for (int i = 0; i < activeItems.Count; i++)
        {
            if (i == 0)
            {
                curLongTimeItem = activeItems[i];
            }
            else if (activeItems[i].GetLastSec() > curLongTimeItem.GetLastSec())
            {
                curLongTimeItem = activeItems[i];
                lastOneSecCheckTime = curLongTimeItem.lastOneSecCheckTime;
            }
        }

        if (curLongTimeItem.GetLastSec() == 0)
        {
            curLongTimeItem = null;
        }
    }

    private void OnSpeedBoostsCountsChange(object[] args = null)
    {
        int count = 0;

        for (int i = 0; i < boostsItems.Count; i++)
        {
            boostsItems[i].ChangeState();

            if (boostsItems[i].GetActive())
            {
                count++;
            }
        }
        
        // More than three active rows turn vertical scrolling on. Three or fewer turn it off and
        // restore the stored start position. For example, four active rows give a scrolling list.
        if (count > 3)
        {
            m_panel.ItemVerticalRect.vertical = true;
        }
        else
        {
            m_panel.ItemVerticalRect.vertical = false;
            m_panel.ItemVerticalRect.verticalNormalizedPosition = verticalRectNormalPosition;
        }
        
        RefreashState();
    }

    private void OnSpeedBoostsChange(object[] args = null)
    {
        int count = 0;

        for (int i = 0; i < activeItems.Count; i++)
        {
            activeItems[i].ChangeState();

            if (activeItems[i].GetActive())
            {
                count++;
            }
        }
        
        // Sorts ascending by remaining time and copies the list order into sibling indices. Items
        // with 0 left therefore sit first in the layout and the longest-running timer sits last.
        // List.Sort is not stable, so items with equal time may swap places.
        activeItems.Sort(CompIslandId);

        for (int i = 0; i < activeItems.Count; i++)
        {
            activeItems[i].transform.SetSiblingIndex(i);
        }
        
        if (count > 3)
        {
            m_panel.BoosterHorizontalRect.horizontal = true;
        }
        else
        {
            m_panel.BoosterHorizontalRect.horizontal = false;
            m_panel.BoosterHorizontalRect.horizontalNormalizedPosition = horizontalRectNormalPosition;
        }
        
        RefreashState();
    }
    
    
    /// <summary>
    /// Compares only by GetLastSec and returns 0 for equal times.
    /// </summary>
    private int CompIslandId(SpeedBoostsActiveItemCom a, SpeedBoostsActiveItemCom b)
    {
        if (a.GetLastSec().CompareTo(b.GetLastSec()) != 0)
        {
            return a.GetLastSec().CompareTo(b.GetLastSec());
        }
        
        return 0;
    }
    
    /// <summary>
    /// Forces vertical scrolling on and sets the normalized position to 0, which for a ScrollRect
    /// is the bottom of the content.
    /// </summary>
    public void TutorialChange()
    {
        m_panel.ItemVerticalRect.vertical = true;
        m_panel.ItemVerticalRect.verticalNormalizedPosition = 0;
    }
    
    private void OnClickCloseBtn()
    {
        OnClickButton();
        Mgr.uiMgr.Close<SpeedBoostsPanel>(true, false);
    }
    
    private void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }
    
    /// <summary>
    /// Undoes Init in reverse: it removes the mask, then the listeners and the update hook, and
    /// only then runs the base close.
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        DisposeEvts();
        base.Close();
    }
}
