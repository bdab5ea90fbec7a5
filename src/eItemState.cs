/// <summary>
/// 物品状态
/// </summary>
public enum eItemState
{
    /// <summary>
    /// Implicit values are 0 to 4, and InWareroom is the zero default.
    /// </summary>
    InWareroom,//仓库中
    InWaitToTransport,//等待搬运中
    InTransporting,//搬运中
    InWorking,//工作中
    InPosition,//正规位置上
}
