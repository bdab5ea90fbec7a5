/// <summary>
/// 广告平台类型
/// </summary>
public enum eADPlatformType
{
    /// <summary>
    /// Implicit values start at GP = 0, and Any is last at 4.
    /// </summary>
    GP,
    Unity,
    Facebook,
    Applovin,
    Any,
}
