/// <summary>
/// 通知管理器接口
/// </summary>
public interface INotificationManager : IMgr
{
    void DelayInit();

    /// <summary>
    /// Takes an intent string alongside the title and text, plus a whole-number seconds value.
    /// </summary>
    void CreateMessage(string intent, string title, string msg, int sec);

    string GetLastNotificationIntent();

    void CleanMessage();
}
