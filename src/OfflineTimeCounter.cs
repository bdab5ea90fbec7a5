/*
 * Ties offline-time handling to the app lifecycle on one persistent GameObject created by Init. On
 * Start, and again whenever the app regains focus, it asks the player record for offline minutes.
 * On losing focus or quitting, it records the leave time.
 */
using UnityEngine;

public class OfflineTimeCounter : MonoBehaviour
{
    static OfflineTimeCounter inst;
    bool needShowSignup = false;


    public static void Init()
    {
        // A repeated Init does nothing while the instance exists.
        if(inst == null)
        {
            var go = new GameObject("OfflineTimeCounter");
            inst = go.AddComponent<OfflineTimeCounter>();
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        HandleOfflineReward();
    }

    void OnUpdate()
    {
    }

    //处理离线奖励逻辑
    void HandleOfflineReward()
    {
        DataStatic.playerRecord.GetOfflineMins();
    }

    // Unity回调，游戏切换到后台和切换回前台
    void OnApplicationFocus(bool focus)
    {
        if (focus) 
        {
            HandleOfflineReward();
        }
        else
        {
            // Losing focus covers the app moving to the background, so the leave time is saved
            // before the app may be closed.
            DataStatic.playerRecord.RecordLastLeaveGame();
        }
    }

    void OnApplicationQuit()
    {
        DataStatic.playerRecord.RecordLastLeaveGame();
        gameObject.SetActive(false);
    }
}
