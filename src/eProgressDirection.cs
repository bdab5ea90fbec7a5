/// <summary>
/// 进度条变化方向
/// </summary>
public enum eProgressDirection
{
    /// <summary>
    /// Implicit values are 0 to 3; Horizontal_LeftToRight is the default direction.
    /// </summary>
    Horizontal_LeftToRight,//水平方向，向右变化
    Horizontal_RightToLeft,//水平方向，向左变化
    Vertical_TopToBottom,//垂直方向，向下变化
    Vertical_BottomToTop,//垂直方向，向上变化
}
