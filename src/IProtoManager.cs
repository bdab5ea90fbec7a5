/// <summary>
/// 配置数据管理器接口
/// </summary>
public interface IProtoManager : IMgr
{
    /// <summary>
    /// GetData and GetEmfData each return one configuration object and take no arguments.
    /// </summary>
    DataSources GetData();

    EmfData GetEmfData();
}
