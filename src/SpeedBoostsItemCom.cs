/*
 * Wires the Use button of one boost row. Init finds the count text and button and adds OnClickUse
 * as a click listener, which OnDestroy removes. A click plays the tap vibration and sound, then
 * calls InitData. The panel calls ChangeState and GetActive on each row when counts change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpeedBoostsItemCom : MonoBehaviour
{
    public SpeedBoostsType type = SpeedBoostsType.Bronze;
    public Text CountTxt;

    public Button UseBtn;
    
    private int addSpeedBoostsTime;
    
    private DateTime speedBoostsEndTime;
    
    public void Init()
    {
        CountTxt = transform.Find("CountBg/CountTxt").GetComponent<Text>();
        UseBtn = transform.Find("UseBtn").GetComponent<Button>();
        InitData();
        AddEvts();
    }
    
    private void InitData()
    {
    }
    
    private void AddEvts()
    {
        UseBtn.onClick.AddListener(OnClickUse);
    }
    
    private void RemoveEvts()
    {
        UseBtn.onClick.RemoveListener(OnClickUse);
    }
    
    private void OnClickUse()
    {        
        OnClickButton();
        
        InitData();
    }

    public void ChangeState()
    {  
    }

    /// <summary>
    /// activeSelf ignores the parents' state, so a row counts as active even while its container is
    /// hidden.
    /// </summary>
    public bool GetActive()
    {
        return gameObject.activeSelf;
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
