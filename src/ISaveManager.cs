/// <summary>
/// 存档管理器接口
/// </summary>
public interface ISaveManager : IMgr
{
    /// <summary>
    /// Save&lt;T&gt; has no BaseSaveInfo constraint, unlike InitData&lt;T&gt; and Load&lt;T&gt;,
    /// which also require a parameterless constructor.
    /// </summary>
    void InitData<T>() where T : BaseSaveInfo, new();

    void Save<T>(T data);

    T Load<T>() where T : BaseSaveInfo, new();

    string GetPath<T>();

    bool IsExist<T>();
}
