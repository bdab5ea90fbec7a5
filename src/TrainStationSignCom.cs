/*
 * Switches the station sign's word objects. LOCKED shows until the current world reports the train
 * as unlocked, and train arrival and departure toggle CHECK_IN and DEPARTED.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainStationSignCom : MonoBehaviour
{
    public Text timer;

    GameObject LockedGo;
    GameObject CheckInGo;
    GameObject LeaveGo;
    GameObject OnTimeGo;

    void Awake()
    {
        // Children are found by path under Word; if one is missing, reading gameObject throws
        // here.
        LockedGo = transform.Find("Word/LOCKED").gameObject;
        CheckInGo = transform.Find("Word/CHECK_IN").gameObject;
        LeaveGo = transform.Find("Word/DEPARTED").gameObject;
        OnTimeGo = transform.Find("Word/ON_TIME").gameObject;
        timer.gameObject.SetActive(true);
        Init();
    }

    void Init()
    {
        LockedGo.SetActive(!DataStatic.player.GetCurrentWorld().landExpandModel.GetIsTrainUnlock());
    }

    public void OnTrainMoveIn()
    {
        LockedGo.SetActive(false);
        CheckInGo.SetActive(true);
        LeaveGo.SetActive(false);
    }

    public void OnTrainMoveOut()
    {
        LockedGo.SetActive(false);
        CheckInGo.SetActive(false);
        LeaveGo.SetActive(true);
    }

    public void SetTimer(float t)
    {
        // Times under one second blank the text instead of being formatted, so 0.4 shows nothing
        // while 75 is passed to TimeUtils.
        if (t >= 1)
        {
            timer.text = TimeUtils.GetTimeStrExact(t, false);
        }
        else
        {
            timer.text = "";
        }
    }
}
