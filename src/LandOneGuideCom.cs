/*
 * Shows this object only when the player level is 3, the unlock level is at least 5 and land 1 is
 * still locked. The same check runs at Start and on every OnUnlockLevelUp event, and the listener
 * is removed on destroy.
 */
using DG.Tweening;
using UnityEngine;

public class LandOneGuideCom : MonoBehaviour
{
    void Start()
    {
        if (DataStatic.player.GetLevel() == 3 && DataStatic.player.GetUnlockLevel() >= 5)
        {
            if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
        AddEvts();
    }
    /// <summary>
    /// Repeats the Start check. Because it listens only to level-up events, unlocking land 1 hides
    /// the object only at the next such event.
    /// </summary>
    void OnUnlockLevelUp(object[] args)
    {
        if (DataStatic.player.GetLevel() == 3 && DataStatic.player.GetUnlockLevel() >= 5)
        {
            if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(1))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    private void AddEvts()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }

    private void RemoveEvts()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }

    private void OnDestroy()
    {
        RemoveEvts();
    }
}
