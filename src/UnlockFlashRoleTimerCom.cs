/*
 * Drives a floor button that lends role 4 for a limited time. Stepping on it with the Player tag
 * presses the button down and either reselects the role while time remains, or grants 180 more
 * seconds: free the first time, after a watched rewarded ad later. The end time and the use count
 * are kept in the player model. Once a second, Update refreshes the countdown text and the ad
 * icon. When time runs out while role 4 is selected, the player goes back to role 0 and the expiry
 * panel opens once for that grant.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnlockFlashRoleTimerCom : MonoBehaviour
{
    public GameObject role;
    private GameObject buttonBlue;
    private GameObject buttonBlueImg;
    private GameObject pCubeChange;
    private GameObject buttonGray;
    bool buttonCanUp;
    public Text unlockText;
    public Text freeText;
    bool logobool = false;
    public int lookTimes;
    PlayerModel playerModel;
    bool IsNoAd = false;

    /// <summary>
    /// The moment the timed role use ends; it is loaded from and written back to the player model.
    /// </summary>
    DateTime falshEndTime;
    float lastCheckTime = 0f;
    int RoleId = 4;
    /// <summary>
    /// Seconds between RefreshBtns calls made from Update.
    /// </summary>
    float checkGap = 1f;
    /// <summary>
    /// Stops the expiry panel from opening more than once for each grant; OnAddTime sets it back to
    /// true.
    /// </summary>
    bool isCanShowTimerPanel = true;

    void Start()
    {
        playerModel = DataStatic.player;
        buttonBlue = transform.Find("Button_Blue/pCubeBlue").gameObject;
        buttonBlueImg = transform.Find("Button_Blue/pCubeBlueImg").gameObject;
        pCubeChange = transform.Find("Button_Blue/pCubeChange").gameObject;
        buttonGray = transform.Find("Button_Gray/pCubeGray").gameObject;
        lookTimes = playerModel.GetWatchFlashTimes();
        falshEndTime = playerModel.GetPlayerWatchFlashTime();

        // The free label shows only before the first use; after that the countdown label takes its
        // place.
        freeText.gameObject.SetActive(lookTimes == 0);
        unlockText.gameObject.SetActive(lookTimes != 0);
        RefreshBtns();
    }

    void Update()
    {
        // With checkGap at 1, a last check at 10.0 means nothing happens until Time.time passes
        // 11.0.
        if (Time.time - checkGap > lastCheckTime)
        {
            lastCheckTime = Time.time;
            RefreshBtns();
        }
    }

    private void RefreshBtns()
    {
        // The ad icon shows only when a grant would need an ad: after the free use, with no time
        // left, and when the shop reports no ad-free purchase.
        buttonBlueImg.SetActive(lookTimes != 0 && GetLastSec() <= 0f && !DataStatic.shop.HasNoad());

        if (GetLastSec() > 0f)
        {
            unlockText.text = GetLastDoubleRevenueTimeStr();
        }
        else
        {
            // Time has run out but role 4 is still selected, so the player is switched back to
            // role 0 and the expiry panel is added if it is not already open.
            if (DataStatic.player.GetCurRoleIndex() == RoleId)
            {
                DataStatic.player.SetCurRoleIndex(0);
                if (isCanShowTimerPanel && Mgr.uiMgr.Get<RoleUseTimerPanel>() == null)
                {
                    isCanShowTimerPanel = false;
                    Mgr.uiMgr.Add<RoleUseTimerPanel>(true);
                }
            }

            unlockText.text = "";
        }
    }

    private string GetLastDoubleRevenueTimeStr()
    {
        return TimeUtils.GetTimeStrExact(GetLastSec(), false);
    }

    private float GetLastSec()
    {
        // Remaining seconds, clamped at 0 so that a past end time gives 0 rather than a negative
        // value.
        return Mathf.Max(0f, (float)(falshEndTime - DateTime.Now).TotalSeconds);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player")) return;
        buttonCanUp = true;
        // Presses the buttons down by 0.15 units; OnTriggerExit raises them back only if
        // buttonCanUp was set here.
        buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x,
            buttonBlue.transform.position.y - 0.15f, buttonBlue.transform.position.z);
        buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x,
            buttonBlueImg.transform.position.y - 0.15f, buttonBlueImg.transform.position.z);
        buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y -
            0.15f, buttonGray.transform.position.z);

        // With time left, stepping on the button only reselects the role. Otherwise the first
        // grant is free and later grants need a rewarded ad, applied only if it was watched.
        if (GetLastSec() > 0f)
        {
            if (DataStatic.player.GetCurRoleIndex() != RoleId)
            {
                DataStatic.player.SetCurRoleIndex(RoleId);
            }
        }
        else
        {
            if (lookTimes == 0)
            {
                OnAddTime();
            }
            else
            {
                var ps = "lookTimes" + lookTimes.ToString() + "_flashrole";
                Mgr.adMgr.ShowRewardAD("aduseflashrole", ps, (bool isWatched) =>
                {
                    if (isWatched)
                    {
                        OnAddTime();
                    }
                });
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.CompareTag("Player")) return;
        if (buttonCanUp)
        {
            buttonCanUp = false;
            buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x,
                buttonBlue.transform.position.y + 0.15f, buttonBlue.transform.position.z);
            buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x,
                buttonBlueImg.transform.position.y + 0.15f, buttonBlueImg.transform.position.z);
            buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y
                + 0.15f
                , buttonGray.transform.position.z);
        }
    }

    public void OnAddTime()
    {
        // Extends from now if the old end time has passed, else stacks on it: 60 seconds left
        // become 240.
        falshEndTime = falshEndTime < DateTime.Now ? DateTime.Now : falshEndTime;
        falshEndTime = falshEndTime.AddSeconds(180);
        playerModel.SetPlayerWatchFlashTime(falshEndTime);
        // Reads the stored end time and count back from the player model before incrementing, so
        // the local copies match what was saved.
        falshEndTime = playerModel.GetPlayerWatchFlashTime();
        lookTimes = playerModel.GetWatchFlashTimes();
        lookTimes++;
        playerModel.SetFlashTimes(lookTimes);
        freeText.gameObject.SetActive(lookTimes == 0);
        unlockText.gameObject.SetActive(lookTimes != 0);
        RefreshBtns();
        DataStatic.player.SetCurRoleIndex(RoleId);
        // Re-arms the expiry panel for this new grant.
        isCanShowTimerPanel = true;
    }

    public void OnLeave()
    {
        unlockText.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
    }
}
