/// <summary>
/// 安装来源
/// </summary>
public enum eInstallRef
{
    /// <summary>
    /// None is -1, so an unassigned field defaults to GP, not None.
    /// </summary>
    None = -1,
    GP = 0,
    AD = 1,
}
