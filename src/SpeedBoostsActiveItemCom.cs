/*
 * Shows the time left on one active speed boost and hides itself when that time runs out. Init
 * finds the time text and adds OnUpdate to SupportBehavior's late-update list, and OnDestroy
 * removes it again. While the object is active, OnUpdate refreshes the text about once a second.
 * When no time remains, it deactivates the object and raises OnSpeedBoostsChange so the panel can
 * re-sort and re-total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeedBoostsActiveItemCom : MonoBehaviour
{
    public SpeedBoostsType type = SpeedBoostsType.Bronze;
    public Text timeTxt;
    private float oneSecCheckGap = 1;

    public float lastOneSecCheckTime;
    
    private int cutTypeEfficiency = 0;
    
    private DateTime speedBoostsEndTime;
    
    public void Init()
    {
        timeTxt = transform.Find("Top/TimeTxt").GetComponent<Text>();
        InitData();
        AddEvts();
    }
    
    private void InitData()
    {
    }
    
    private void AddEvts()
    {
        SupportBehavior.inst.m_onLateUpdate.Add(OnUpdate);
    }
    
    private void RemoveEvts()
    {
        if (SupportBehavior.inst)
        {
            SupportBehavior.inst.m_onLateUpdate.Remove(OnUpdate);
        }
    }
    
    private void OnUpdate()
    {
        if (GetActive())
        {
            // The check uses a strict greater-than, so the text updates only after more than one
            // second of game time since the last check. The panel copies lastOneSecCheckTime from
            // this item, which is why the field is public.
            if (Time.time - lastOneSecCheckTime > oneSecCheckGap)
            {
                lastOneSecCheckTime = Time.time;
                RefreshLastSec();
                gameObject.SetActive(GetLastSec() != 0);
                
                if (GetLastSec() == 0)
                {
                    EvtDispatcher.Trigger(Events.OnSpeedBoostsChange);
                }
            }
        }
        
        
    }
    
    private void RefreshLastSec()
    {
        timeTxt.text = GetTimeStr();
    }

    /// <summary>
    /// OnUpdate does nothing while the object is inactive, so the item can only become visible
    /// again through this method, when GetLastSec is above zero.
    /// </summary>
    public void ChangeState()
    {
        InitData();
        RefreshLastSec();
        gameObject.SetActive(GetLastSec() != 0);
    }
    
    public int GetSpeedEfficiency()
    {
        if (!gameObject.activeSelf)
        {
            return 0;
        }
        else
        {
            return cutTypeEfficiency;
        }
    }
    
    public string GetTimeStr()
    {
        return TimeUtils.GetBoostsTimeStrExact(GetLastSec());
    }

    public float GetLastSec()
    {
        // The result is clamped to zero, so an end time already in the past gives 0 rather than a
        // negative. For example, an end time 90.5 seconds ahead gives 90.5.
        return Mathf.Max(0, (float)(speedBoostsEndTime - DateTime.Now).TotalSeconds);
    }

    public bool GetActive()
    {
        // The first test relies on Unity's overloaded bool, which is false for a destroyed object,
        // so a late update after destruction returns false instead of touching the dead object.
        return gameObject && gameObject.activeSelf;
    }
    
    private void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }
    
    private void OnDestroy()
    {
        RemoveEvts();
    }
}
