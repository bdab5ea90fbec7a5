/// <summary>
/// 任务记录事件
/// </summary>
public enum eRecord
{
    /// <summary>
    /// None = 0 is the only member, so it is also the default.
    /// </summary>
    None = 0 //无任务
}
