/*
 * Static facade over the Android local notification implementation; every call forwards to one
 * shared instance.
 */
using UnityEngine;

public class UniLocalNotification
{
    /// <summary>
    /// Null until Initialize runs, so Initialize must precede every other method here or they throw
    /// NullReferenceException.
    /// </summary>
    private static Sanukin39.ILocalNotification notification;

    /// <summary>
    /// プラットフォーム用の初期化処理
    /// </summary>
    public static void Initialize()
    {
        // Always the Android implementation; a second Initialize replaces the instance and
        // initializes the new one.
        notification = new Sanukin39.AndroidLocalNotification();
        notification.Initialize();
    }

    /// <summary>
    /// 通知が有効になっているか
    /// </summary>
    /// <returns></returns>
    public static bool IsLocalNotificationPermitted()
    {
        return notification.IsNotificationPermitted();
    }

    /// <summary>
    /// ローカル通知の設定へ飛ぶ
    /// </summary>
    public static void OpenAppSetting()
    {
        notification.OpenAppSetting();
    }

    /// <summary>
    /// 通知をすべて削除
    /// </summary>
    public static void CancelAll()
    {
        notification.CancelAll();
    }


    /// <summary>
    /// 通知を登録
    /// </summary>
    /// <param name="delayTime"></param>
    /// <param name="message"></param>
    /// <param name="title"></param>
    /// <param name="intentData"></param>
    public static void Register(int delayTime, string message, string title = "", string intentData = "")
    {
        // Parameters pass through unchanged; title and intentData default to empty strings.
        notification.Register(delayTime, message, title, intentData);
    }

    /// <summary>
    /// 最後に実行されたときのデータ取得
    /// </summary>
    /// <returns></returns>
    public static string GetLastNotificationIntent()
    {
        return notification.GetLastNotificationIntent();
    }
}
