/// <summary>
/// 远程配置管理器接口
/// </summary>
public interface IRemoteConfigManager : IMgr
{
    /// <summary>
    /// Four typed getters read a value by string key: string, long, double or bool.
    /// </summary>
    string GetStringValue(string key);

    long GetLongValue(string key);

    double GetDoubleValue(string key);

    bool GetBoolValue(string key);

    bool IsFetched();
}
