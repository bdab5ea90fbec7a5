/*
 * Shows both objects only when the unlock level is at least 6 and land 1 is unlocked. The check
 * runs at Start and again on every level-up or land-unlock event, and both listeners are removed
 * on destroy.
 */
using UnityEngine;

public class LimitTimerFlashRoleCom : MonoBehaviour
{
    public GameObject go1;
    public GameObject go2;
    private void Start()
    {
        AddListener();
        go1.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        go2.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
    }
    private void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnFresh);
        EvtDispatcher.AddListener(Events.OnUnlockLand, OnFresh);
    }
    private void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnFresh);
        EvtDispatcher.RemoveListener(Events.OnUnlockLand, OnFresh);
    }
    /// <summary>
    /// Both objects always receive the same value, so they show and hide together.
    /// </summary>
    private void OnFresh(object[] args)
    {
        go1.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
        go2.SetActive(DataStatic.player.GetUnlockLevel() >= 6 && DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1));
    }
    void OnDestroy()
    {
        RemoveListener();
    }
}
