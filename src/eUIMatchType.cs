/// <summary>
/// UI匹配类型
/// </summary>
public enum eUIMatchType
{
    /// <summary>
    /// Dock is 0 and therefore the default, not the member named Default (1).
    /// </summary>
    Dock = 0,//贴边
    Default = 1,//默认的锚点位置
}
