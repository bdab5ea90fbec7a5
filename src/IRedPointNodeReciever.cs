/// <summary>
/// 红点接收者接口
/// </summary>
public interface IRedPointNodeReciever
{
    /// <summary>
    /// Receives a single flag; true and false switch the red state.
    /// </summary>
    void SetRed(bool isRed);
}
