/// <summary>
/// 可点击接口
/// </summary>
public interface IClickable
{
    /// <summary>
    /// Implementers put their click response in OnClick, which takes no arguments.
    /// </summary>
    void OnClick();
}
