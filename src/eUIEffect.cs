/// <summary>
/// UI特效
/// </summary>
public enum eUIEffect
{
    /// <summary>
    /// Values 0 to 3 are entry tweens and 4 to 7 their exit counterparts, so each Out equals its In
    /// plus 4.
    /// </summary>
    TweenAlphaIn = 0,//Alpha渐变进入
    TweenHorizontalIn = 1,//水平位移进入
    TweenVerticalIn = 2,//垂直位移进入
    TweenScaleIn = 3,//缩放进入
    TweenAlphaOut = 4,//Alpha渐变退出
    TweenHorizontalOut = 5,//水平位移退出
    TweenVecticalOut = 6,//垂直位移退出
    TweenScaleOut = 7,//缩放退出
}
