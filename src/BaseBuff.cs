/// <summary>
/// Timed effect record whose Start, Update and End hooks BuffMgr calls on add, every tick and on
/// removal.
/// </summary>
public class BaseBuff
{
    // 持续时间
    public float duration;
    //开始时间
    public float startTime;
    //是否可以累加
    public bool canOverlying;
    //不受timeScale影响
    public bool unTimeScaled;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void End()
    {

    }
}
