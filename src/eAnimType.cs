/// <summary>
/// 动画状态
/// </summary>
public enum eAnimType
{
    /// <summary>
    /// Values run consecutively from None = 0 to StopFish = 17, so inserting a state renumbers
    /// later ones.
    /// </summary>
    None = 0,
    Idle,
    run,
    Throw,
    RightHook,
    PickUp,
    PutDown,
    ShovelCeramic,
    Smash,
    PryFloor,
    Brush,
    Weeding,
    Spray,
    CarryOn,
    CarryOff,
    PaoGan,
    ShouGan,
    StopFish,
}
