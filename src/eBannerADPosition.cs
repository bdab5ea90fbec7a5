/// <summary>
/// Chooses the screen edge for a banner passed to IADManager.ShowBannerAD.
/// </summary>
public enum eBannerADPosition
{
    Top,//顶层
    Bottom,//底层
}
