/// <summary>
/// 教学类型
/// </summary>
public enum eTutorialType
{
    /// <summary>
    /// Implicit values are 0 and 1; ShowInfoToContinue is the default.
    /// </summary>
    ShowInfoToContinue,//显示教学面板，然后点击教学面板区域，进入下一步教学
    MaskClickToContinue,//显示一个有镂空区域的遮罩，用户必须点击镂空区域的某处，才可以进入下一步教学
}
