/// <summary>
/// 管理器基础接口
/// </summary>
public interface IMgr
{
    /// <summary>
    /// 初始化
    /// </summary>
    void Init();

    /// <summary>
    /// 是否已初始化
    /// </summary>
    bool IsInited();

    /// <summary>
    /// 是否可以跳过
    /// </summary>
    bool CanSkip();

    /// <summary>
    /// 释放
    /// </summary>
    void Dispose();
}
