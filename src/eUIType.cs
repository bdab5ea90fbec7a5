/// <summary>
/// UI控件类型
/// </summary>
public enum eUIType
{
    /// <summary>
    /// NGUI is 0 and the default; UGUI is 1.
    /// </summary>
    NGUI,
    UGUI,
}
